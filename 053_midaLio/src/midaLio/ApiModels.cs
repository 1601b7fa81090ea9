/*
 * Holds data shapes passed between JSON, DNS and HTTP code. The JSON classes map camelCase keys to
 * properties through Newtonsoft.Json attributes. PtrRecord is a DNS pointer record built on
 * ResourceRecord. TransportRequest is a mutable holder for path, verb, body and callback.
 * NanoleafLocalTransport fills it in and hands it to a pool thread.
 */
using System;
using Newtonsoft.Json;

namespace midaLio
{
    internal sealed class DeviceNameInfo
    {
        /// <summary>
        /// Holds both the list of default names and the current name, as read from the JSON keys.
        /// </summary>
        [JsonProperty("defaultNames")]
        public string[] DefaultNames { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    internal sealed class DeviceIdentity
    {
        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }
    }

    /// <summary>
    /// A PTR record with a TTL of 4500 seconds: the record it points at, or the target name read from a
    /// packet (empty at first).
    /// </summary>
    internal sealed class PtrRecord : ResourceRecord
    {
        public ResourceRecord TargetRecord;
        public byte[] TargetName;

        public PtrRecord(byte[] name, ResourceRecord targetRecord) : base(name)
        {
            base.Type = DnsRecordType.RR_PTR;
            this.Ttl = 4500;
            this.TargetRecord = targetRecord;
            this.TargetName = new byte[0];
        }
    }

    internal sealed class SyncResponse
    {
        /// <summary>
        /// The Devices array is null when the devices key is absent from the JSON.
        /// </summary>
        [JsonProperty("agentUserId")]
        public string AgentUserId { get; set; }


        [JsonProperty("devices")]
        public HueDevice[] Devices { get; set; }
    }

    /// <summary>
    /// SendRequestAsync reads all four fields when its queued work runs. Setting them after the
    /// request is queued can race with that read. A null callback means the response body is
    /// discarded.
    /// </summary>
    internal sealed class TransportRequest
    {
        private string path;

        private HttpVerb verb;

        private string body;

        private Action<string> callback;

        public string GetPath()
        {
            return this.path;
        }


        public void SetPath(string path)
        {
            this.path = path;
        }


        public HttpVerb GetVerb()
        {
            return this.verb;
        }


        public void SetVerb(HttpVerb verb)
        {
            this.verb = verb;
        }

        public string GetBody()
        {
            return this.body;
        }


        public void SetBody(string body)
        {
            this.body = body;
        }

        public Action<string> GetCallback()
        {
            return this.callback;
        }


        public void SetCallback(Action<string> callback)
        {
            this.callback = callback;
        }
    }
}
