/*
 * Checks whether a string parses as a JSON object or array, printing any parse error to the
 * Crestron console and returning false instead of throwing.
 */
using System;
using Newtonsoft.Json.Linq;
using Crestron.SimplSharp;
using Newtonsoft.Json;

namespace PrireVo.JSON
{
    class JSONValidator
    {
        public static bool IsValidJson(string strInput)
        {
            if (string.IsNullOrWhiteSpace(strInput)) { return false; }
            strInput = strInput.Trim();
            // Only text that starts and ends with braces or with brackets reaches the parser, so a
            // bare number or quoted string such as 42 returns false here.
            if ((strInput.StartsWith("{") && strInput.EndsWith("}")) || //For object
                (strInput.StartsWith("[") && strInput.EndsWith("]"))) //For array
            {
                try
                {
                    // The parsed token is discarded; only whether parsing throws matters.
                    var obj = JToken.Parse(strInput);
                    return true;
                }
                catch (JsonReaderException jex)
                {
                    CrestronConsole.PrintLine(jex.Message);
                    return false;
                }
                catch (Exception ex)
                {
                    CrestronConsole.PrintLine(ex.ToString());
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
