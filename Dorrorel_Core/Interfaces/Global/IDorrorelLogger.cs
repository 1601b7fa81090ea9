using Serilog;

namespace Dorrorel_Core.Interfaces.Global
{
    /// <summary>A class that logs through a logger its owner hands in.</summary>
    public interface IDorrorelLogger
    {
        ILogger ClassLogger { get; set; }
    }
}
