// Stand-in for Crestron.SimplSharp.Net.Http.RequestType, the HTTP method of a request.
namespace Crestron.SimplSharp.Net.Http
{
    public enum RequestType { Get = 0, Post = 1, Put = 2, Delete = 3, Head = 4, Patch = 5 }
}
