/*
 * Talks to a device's JSON endpoint over HTTP with a user name and password, and keeps the last
 * decoded reply in Pdu. GetInfo fetches the state with a GET. OutputAction, SetNewName and
 * OutputResetCounter each build a small JSON body, POST it to the same url and replace Pdu with
 * the reply. Every successful decode raises OnDataRecieved with the new Outputs array. The getters
 * read the cached Pdu and send nothing, so one of those four methods has to succeed first; until
 * then Pdu is null and the getters throw.
 */
using System;
using Crestron.SimplSharp;
using System.Text;
using Crestron.SimplSharp.Net.Http;
using Newtonsoft.Json;
using Crestron.SimplSharp.Net;

namespace NetIO
{
    public class NetIODriver
    {
        /// <summary>
        /// Created by every constructor; CheckClient rebuilds it from the stored username and
        /// password if it is ever null.
        /// </summary>
        HttpClient client;
        string url;
        string username;
        string password;
        /// <summary>
        /// Null until a fetch or post decodes. Each successful decode replaces it as a whole, so
        /// the getters see only the latest reply.
        /// </summary>
        public PDU Pdu;
        /// <summary>
        /// Invoked synchronously on the caller's thread inside the network methods' inner try, so
        /// an exception thrown by a handler is caught there and printed.
        /// </summary>
        public event EventHandler<OutputsEventArgs> OnDataRecieved;
        public NetIODriver()
        {
            client = new HttpClient();
        }
        /// <summary>
        /// Chains to the default constructor first, so client exists before the credentials are
        /// copied onto it.
        /// </summary>
        public NetIODriver(string username,string password,string url):this()
        {
            this.url = url;
            this.username = username;
            this.password = password;
            client.UserName = this.username;
            client.Password = this.password;
        }
        /// <summary>
        /// Makes the same assignments as the three-argument constructor, for instances built with
        /// the default one; it sends no request.
        /// </summary>
        public void Initialize(string username,string password,string url)
        {
            this.url = url;
            this.username = username;
            this.password = password;
            client.UserName = this.username;
            client.Password = this.password;
        }
        public void GetInfo()
        {
            try
            {
                CheckClient();
                // A request failure jumps to the outer catch, and Pdu keeps its previous value.
                var response = client.Get(url);
                // The inner try separates decoding and event errors from request errors, so each
                // gets its own message and none escapes to the caller.
                try
                {
                    // If DeserializeObject throws, Pdu keeps the old snapshot and no event is
                    // raised.
                    Pdu = JsonConvert.DeserializeObject<PDU>(response);
                    RasieOnDataRecieved(Pdu.Outputs);
                }
                catch(Exception ex)
                {
                    // The ?? keeps a null message from reaching PrintLine.
                    CrestronConsole.PrintLine(ex.Message??"");
                }
            }
            catch (Exception ex)
            {
                CrestronConsole.PrintLine("Error occurred: " + ex.Message);
            }
        }
        public void OutputAction(int output, int action)
        {
            try
            {
                CheckClient();
                // The ID is compared with >, so IDs up to and including NumOutputs pass: with 8
                // outputs, ID 8 is sent and ID 9 is refused. This reads Pdu, so calling before any
                // successful decode throws into the outer catch.
                if (output > Pdu.Agent.NumOutputs)
                {
                    CrestronConsole.PrintLine(string.Format("Output {0} is out of bound", output));
                    return;
                }
                // In string.Format, doubled braces are literal braces, and in the verbatim string
                // doubled quotes are quotes. Output 3 with action 1 therefore gives
                // {"Outputs":[{"ID":3,"Action":1}]}, apart from whitespace.
                string json = string.Format(@"{{
                ""Outputs"": [
                {{  ""ID"": {0},
                    ""Action"": {1}
                }} 
                ] }}", output, action);
                var jsonbyte=Encoding.UTF8.GetBytes(json);
                // The POST reply carries the full device state, which replaces Pdu just as in
                // GetInfo.
                var response=client.Post(url,jsonbyte);
                try
                {
                    Pdu = JsonConvert.DeserializeObject<PDU>(response);
                    RasieOnDataRecieved(Pdu.Outputs);
                }
                catch(Exception ex)
                {
                    CrestronConsole.PrintLine("Response parsing error"+ex.Message);
                }
            }
            catch(Exception ex)
            {
                CrestronConsole.PrintLine("Client posting error: "+ex.Message);
            }


        }
        public void SetNewName(int output, string newName)
        {
            try
            {
                CheckClient();
                // Same ID bound and same Pdu precondition as OutputAction.
                if (output > Pdu.Agent.NumOutputs)
                {
                    CrestronConsole.PrintLine(string.Format("Output {0} is out of bound", output));
                    return;
                }
                // The name goes through SerializeObject, so it arrives quoted and escaped: Lamp
                // becomes "Lamp", and an embedded quote becomes \". Action is always sent as 5
                // alongside it.
                string json = string.Format(@"{{
                ""Outputs"": [
                {{  ""ID"": {0},
                    ""Name"": {1},
                    ""Action"": 5
                }} 
                ] }}", output, JsonConvert.SerializeObject(newName));
                var jsonbyte = Encoding.UTF8.GetBytes(json);
                var response = client.Post(url, jsonbyte);
                try
                {
                    Pdu = JsonConvert.DeserializeObject<PDU>(response);
                    RasieOnDataRecieved(Pdu.Outputs);
                }
                catch (Exception ex)
                {
                    CrestronConsole.PrintLine("Response parsing error"+ex.Message);
                }
            }
            catch (Exception ex)
            {
                CrestronConsole.PrintLine("Client posting error: "+ex.Message);
            }


        }
        public void OutputResetCounter(int output)
        {
            try
            {
                CheckClient();
                if (output > Pdu.Agent.NumOutputs)
                {
                    CrestronConsole.PrintLine(string.Format("Output {0} is out of bound", output));
                    return;
                }
                // Sends only the ID and resetEnergyCounter set to true, with no Action field.
                string json = string.Format(@"{{
                ""Outputs"": [
                {{  ""ID"": {0},
                    ""resetEnergyCounter"": true
                }} 
                ] }}", output);
                var jsonbyte = Encoding.UTF8.GetBytes(json);
                var response = client.Post(url, jsonbyte);
                try
                {
                    Pdu = JsonConvert.DeserializeObject<PDU>(response);
                    RasieOnDataRecieved(Pdu.Outputs);
                }
                catch (Exception ex)
                {
                    CrestronConsole.PrintLine("Response parsing error" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                CrestronConsole.PrintLine("Client posting error: " + ex.Message);
            }


        }
        /// <summary>
        /// Runs at the start of each network method, before client is used.
        /// </summary>
        void CheckClient()
        {
            if(client==null)
            {
                client = new HttpClient();
                client.UserName = username;
                client.Password = password;
            }
        }
        public string GetDeviceModel()
        {
            return Pdu.Agent.Model;
        }

        public string GetDeviceName()
        {
            return Pdu.Agent.DeviceName;
        }

        public string GetDeviceMAC()
        {
            return Pdu.Agent.Mac;
        }

        public string GetDeviceSN()
        {
            return Pdu.Agent.SerialNumber;
        }

        public string GetDeviceJSONVer()
        {
            return Pdu.Agent.JsonVer;
        }

        public string GetDeviceTime()
        {
            return Pdu.Agent.Time;
        }

        /// <summary>
        /// Uptime is a long and is turned into decimal text here; the other Agent getters pass
        /// strings through unchanged.
        /// </summary>
        public string GetDeviceUptime()
        {
            return Pdu.Agent.Uptime.ToString();
        }

        public string GetDeviceVersion()
        {
            return Pdu.Agent.Version;
        }

        public string GetDeviceOemID()
        {
            return Pdu.Agent.OemId;
        }

        public string GetDeviceVendorID()
        {
            return Pdu.Agent.VendorId;
        }

        /// <summary>
        /// NumOutputs and NumInputs are ushort and come back as decimal text, e.g. 8 becomes "8".
        /// </summary>
        public string GetDeviceNumOutputs()
        {
            return Pdu.Agent.NumOutputs.ToString();
        }

        public string GetDeviceNumInputs()
        {
            return Pdu.Agent.NumInputs.ToString();
        }
        public string GetGlobalVoltage()
        {
            return Pdu.GlobalMeasure.Voltage;
        }

        
        /// <summary>
        /// TotalCurrent is a ushort and goes through ToString. Voltage, Frequency and TotalEnergy
        /// are already strings.
        /// </summary>
        public string GetGlobalCurrent()
        {
            return Pdu.GlobalMeasure.TotalCurrent.ToString();
        }



        public string GetGlobalFrequency()
        {
            return Pdu.GlobalMeasure.Frequency;
        }


        public string GetGlobalEnergy()
        {
            return Pdu.GlobalMeasure.TotalEnergy;
        }

        /// <summary>
        /// Port is a zero-based array position, not the device ID the POST methods send. With 8
        /// outputs, ports 0 to 7 are read and port 8 returns an empty string.
        /// </summary>
        public string GetOutputName(int port)
        {
            if (port >= Pdu.Agent.NumOutputs)
            {
                return "";
            }
            return Pdu.Outputs[port].Name;
        }

        /// <summary>
        /// An out-of-range port returns 0, the same value a real State of 0 gives.
        /// </summary>
        public ushort GetOutputState(int port)
        {
            if (port >= Pdu.Agent.NumOutputs)
            {
                return 0;
            }
            return Pdu.Outputs[port].State;
        }

        public string GetOutputCurrent(int port)
        {
            if (port >= Pdu.Agent.NumOutputs)
            {
                return "";
            }
            return Pdu.Outputs[port].Current.ToString();
        }

        public string GetOutputLoad(int port)
        {
            if (port >= Pdu.Agent.NumOutputs)
            {
                return "";
            }
            return Pdu.Outputs[port].Load.ToString();
        }

        /// <summary>
        /// Input getters bound the position by NumInputs in the same way and return empty text or 0
        /// when it is out of range.
        /// </summary>
        public string GetInputName(int port)
        {
            if (port >= Pdu.Agent.NumInputs)
            {
                return "";
            }
            return Pdu.Inputs[port].Name;
        }

        public int GetInputCount(int port)
        {
            if (port >= Pdu.Agent.NumInputs)
            {
                return 0;
            }
            return Pdu.Inputs[port].S0Counter;
        }

        public ushort GetInputTempC(int port)
        {
            if (port >= Pdu.Agent.NumInputs)
            {
                return 0;
            }
            return Pdu.Inputs[port].TempertureC;
        }

        public ushort GetInputTempF(int port)
        {
            if (port >= Pdu.Agent.NumInputs)
            {
                return 0;
            }
            return Pdu.Inputs[port].TemperatureF;
        }

        /// <summary>
        /// The null-conditional Invoke does nothing when there are no subscribers.
        /// </summary>
        public void RasieOnDataRecieved(Output []outputs)
        {
            OnDataRecieved?.Invoke(this,new OutputsEventArgs(outputs));
        }
    }
}
