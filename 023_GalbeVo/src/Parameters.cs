/*
 * Stores configuration as group names mapped to sorted maps of parameter names to values, kept in
 * key order and converted to and from JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalbeVo;

public class Parameters : SortedDictionary<string, SortedDictionary<string, string>>
{
    public override string ToString()
    {
        return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

    public static Parameters FromString(string json)
    {
        return JsonConvert.DeserializeObject<Parameters>(json) ?? new Parameters();
    }

    public static string ContentType => "application/json";
}
