/*
 * Runs the configuration manager inside the host against a temporary app root and talks to its
 * page over HTTP. The root is handed over through CRESTRON_APP_ROOT before the manager is created,
 * and the saved JSON in the slot folder is what UpdateFromFile restores. A change through the
 * page, whether one field in the query string or an uploaded JSON, prints a ValueEvent line in the
 * host and lands in the same file. The authentication switch and the environment variable are
 * process-wide, so both are reset in finally blocks.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronAuthentication;
using SimplHost;
using Xunit;

namespace Tests.GalbeVo
{
    /// <summary>023's configuration page, driven as the host drives it: one server per program, so one test.</summary>
    public class ConfigurationPageTests
    {
        [Fact]
        public void RestoresSavedValuesServesThePageAndSavesChanges()
        {
            var root = Path.Combine(Path.GetTempPath(), "cfg-" + Guid.NewGuid().ToString("N"));
            // The slot folder name is built from the application number padded to two digits and
            // the program tag, under user.
            var dir = Path.Combine(root, "user", $"Slot{InitialParametersClass.ApplicationNumber:00}-{InitialParametersClass.ProgramIDTag}");
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, "system_configuration.json");
            // Saved by the previous start.
            File.WriteAllText(file, "{\"Room\":{\"Name\":\"Lobby\"}}");
            // Binding port 0 and stopping at once yields a free port for Start.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("CRESTRON_APP_ROOT", root);
            try
            {
                var host = new Host(null);
                host.Execute("new c GalbeVo.SimplConfigurationManagerDriver");
                host.Execute("c.RegisterParameter(Room, Name, Hall)");
                host.Execute("c.RegisterParameter(Room, Projector, 10.0.0.5)");
                host.Execute($"c.Start({port})");
                // The test waits for the ServerStarted line before UpdateFromFile or any request.
                Assert.NotNull(host.WaitFor("c.ServerStarted:", 10000));
                host.Execute("c.UpdateFromFile()");
                Assert.NotNull(host.WaitFor("c.ValueEvent: FieldUpdatedEventArgs {Label=Name, Value=Lobby, Group=Room}"));

                using var http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/config/") };
                Assert.Contains("Projector", http.GetStringAsync("").Result);
                // A field is set by groupId, textFieldId and textFieldValue in the query string;
                // the body is empty.
                var post = http.PostAsync("?groupId=Room&textFieldId=Name&textFieldValue=Foyer", new StringContent("")).Result;
                Assert.Equal(HttpStatusCode.OK, post.StatusCode);
                Assert.NotNull(host.WaitFor("{Label=Name, Value=Foyer, Group=Room}"));
                Assert.Contains("\"Foyer\"", http.GetStringAsync("?admin=download").Result);
                // An upload names only the fields it changes: here Projector changes while Name
                // keeps Foyer, as the saved file shows below.
                var upload = http.PostAsync("?admin=upload", new StringContent("{\"Room\":{\"Projector\":\"10.0.0.6\"}}")).Result;
                Assert.Equal(HttpStatusCode.OK, upload.StatusCode);
                Assert.NotNull(host.WaitFor("{Label=Projector, Value=10.0.0.6, Group=Room}"));
                // A body that is not JSON gets 422, and the saved file still holds the earlier
                // values.
                Assert.Equal(422, (int)http.PostAsync("?admin=upload", new StringContent("not json{")).Result.StatusCode);
                var saved = File.ReadAllText(file);
                Assert.Contains("\"Foyer\"", saved);
                Assert.Contains("\"10.0.0.6\"", saved);
                // A value beyond Latin-1 is stored as it is and must download unchanged.
                http.PostAsync("?groupId=Room&textFieldId=Name&textFieldValue=%D0%97%D0%B0%D0%BB", new StringContent("")).Wait();
                Assert.Contains("\"\u0417\u0430\u043b\"", http.GetStringAsync("?admin=download").Result);
                // While the processor's authentication is on, a change needs a user with configuration rights
                // (the stand-in has none); the page still opens.
                Authentication.Enabled = true;
                try
                {
                    // With authentication on, a field change and an upload with Basic credentials
                    // both get 401, while a plain GET of the page still works.
                    Assert.Equal(HttpStatusCode.Unauthorized, http.PostAsync("?groupId=Room&textFieldId=Name&textFieldValue=Hall", new StringContent("")).Result.StatusCode);
                    var login = new HttpRequestMessage(HttpMethod.Post, "?admin=upload") { Content = new StringContent("{\"Room\":{\"Name\":\"Hall\"}}") };
                    login.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes("admin:admin")));
                    Assert.Equal(HttpStatusCode.Unauthorized, http.SendAsync(login).Result.StatusCode);
                    Assert.Contains("Projector", http.GetStringAsync("").Result);
                }
                finally { Authentication.Enabled = false; }
                // After the refused changes, the name is still the last accepted value.
                Assert.Contains("\"\u0417\u0430\u043b\"", http.GetStringAsync("?admin=download").Result);
            }
            finally { Environment.SetEnvironmentVariable("CRESTRON_APP_ROOT", null); Directory.Delete(root, true); }
        }
    }
}
