// Stand-in for Crestron.SimplSharp.Net.Http.HttpClient (the processor's blocking HTTP client), handed on to
// System.Net.Http with basic authentication from UserName/Password. A reply that is not a success throws.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Crestron.SimplSharp.Net.Http
{
    public class HttpClient
    {
        static readonly System.Net.Http.HttpClient Client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string UserName { get; set; }
        public string Password { get; set; }

        public string Get(string url) { return Send(new HttpRequestMessage(HttpMethod.Get, url)); }

        public string Post(string url, byte[] data)
        {
            return Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(data) });
        }

        string Send(HttpRequestMessage request)
        {
            if (!string.IsNullOrEmpty(UserName))
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes(UserName + ":" + Password)));
            using (var response = Client.Send(request))
            {
                response.EnsureSuccessStatusCode();
                using (var reader = new System.IO.StreamReader(response.Content.ReadAsStream()))
                    return reader.ReadToEnd();
            }
        }
    }
}
