namespace TalraTix;

/// <summary>
/// A record written as one CSV line: its fields name the columns, GetObjects gives the values in the same order.
/// </summary>
public abstract class CsvRec : ICsvRec
{
    public class Field
    {
        public readonly string Name;
        public Field(string name) { Name = name; }
        public override string ToString() => Name;
    }

    public abstract Field[] Fields { get; }
    public abstract object[] GetObjects();

    /// <summary>
    /// Values joined by ','; a ',' inside a value would split the column, so it is replaced by ' '.
    /// </summary>
    public static string GetCsv(ICsvRec rec) =>
        string.Join(",", ((CsvRec)rec).GetObjects().Select(o => (o?.ToString() ?? "").Replace(',', ' ')));
}
