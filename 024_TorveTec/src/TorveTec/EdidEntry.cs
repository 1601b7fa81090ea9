/*
 * Holds one EDID name paired with its category label.
 */
namespace TorveTec;

internal class EdidEntry
{
    /// <summary>
    /// Empty default marks a failed lookup.
    /// </summary>
    internal string Name { get; set; } = "";
    internal string Type { get; set; } = "";
}
