using Xunit;

namespace Tests.Sennheiser
{
    /// <summary>The bar and ceiling stand-ins listen on 127.0.0.1:443, the port the code names: one test at a time.</summary>
    [CollectionDefinition("port 443")]
    public class Port443 { }
}
