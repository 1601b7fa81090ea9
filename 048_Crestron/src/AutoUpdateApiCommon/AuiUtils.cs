using System;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Collections.Generic;
using Crestron.SimplSharp.Net;
using System.IO;

namespace Crestron.AutoUpdateApiCommon
{
    /// <summary>
    /// Parsing and validation helpers shared by the interface and engine code.
    /// </summary>
    public static class AuiUtils
    {
        /// <summary>
        /// Parses "[day] HH:MM". The return code is 0 for ok, 1 for an unknown day name, 2 for
        /// hours or minutes out of range, and 3 when no match is found or the hours or minutes field is
        /// empty. A later check overwrites an earlier code, so error 2 or 3 hides error 1.
        /// </summary>
        public static uint ParseAuDateTime(string CmdToParse, out int Hours, out int Minutes, out DayOfWeek dayOfWeek, out bool StringContainsDay)
        {
            Hours = 0;
            Minutes = 0;
            dayOfWeek = DayOfWeek.Sunday;
            uint err = 0;
            StringContainsDay = false;
            // Both digit groups allow zero digits, so ":" alone matches. The pattern is anchored
            // only at the start, so trailing text is ignored.
            Match match = Regex.Match(CmdToParse, @"^(?<day>[a-zA-Z]{0,}) ??(?<HH>\d{0,2}):(?<SS>\d{0,2})");
            if (match.Success)
            {
                if (match.Groups["day"].Value.Length > 0)
                {
                    Dictionary<string, DayOfWeek> DayOfWeekTable = new Dictionary<string, DayOfWeek>()
                        {
                            { "sunday", DayOfWeek.Sunday     },
                            { "monday", DayOfWeek.Monday     },
                            { "tuesday", DayOfWeek.Tuesday   },
                            { "wednesday", DayOfWeek.Wednesday},
                            { "thursday", DayOfWeek.Thursday  },
                            { "friday", DayOfWeek.Friday     },
                            { "saturday", DayOfWeek.Saturday}
                        };
                    // Day names are matched in full and without regard to case; an abbreviation
                    // such as "mon" gives error 1.
                    StringContainsDay = DayOfWeekTable.TryGetValue(match.Groups["day"].Value.ToLower(), out dayOfWeek);
                    if (StringContainsDay == false)
                    {
                        err = 1;   //The input string match is not zero length and it cannot be converted to a day of week.
                    }
                }
                // An empty hours or minutes field, for example in "Monday :30", is not a time.
                if (!int.TryParse(match.Groups["HH"].Value, out Hours) || !int.TryParse(match.Groups["SS"].Value, out Minutes))
                {
                    err = 3;   //The hours or minutes field is empty.
                }
                else if ((Hours > 23) || (Minutes > 59))
                {
                    err = 2;   //The Converted hours or minutes are out of range.
                }

            }
            else
            {
                err = 3;  //A regular expression match of the input command failed.
            }
            return err;
        }

        /// <summary>
        /// Parses "HH:MM N", where N is the interval. The return code is 0 for ok, 1 for out of
        /// range or a missing or zero interval, and 2 when no match is found. For example, "02:30
        /// 6" gives 2, 30 and 6.
        /// </summary>
        public static uint ParseAuCloudAutoupdateTime(string CmdToParse, out int Hours, out int Minutes, out int Interval)
        {
            Hours = 0;
            Minutes = 0;
            Interval = 0;
            uint err = 0;
            // Each group is at most two digits, so the interval is capped at 99. Extra digits end
            // the match and are not reported as an error.
            Match match = Regex.Match(CmdToParse, @"^(?<TIMEHH>\d{0,2}):(?<TIMEMM>\d{0,2})(?:\s*)(?<INTERVAL>\d{0,2})");
            if (match.Success)
            {
                // Here an empty field stays 0 rather than throwing. That means ":15 4" parses as
                // 00:15 with an interval of 4.
                if (string.IsNullOrEmpty(match.Groups["TIMEHH"].Value) == false)
                {
                    Hours = Convert.ToInt32(match.Groups["TIMEHH"].Value);
                }
                if (string.IsNullOrEmpty(match.Groups["TIMEMM"].Value) == false)
                {
                    Minutes = Convert.ToInt32(match.Groups["TIMEMM"].Value);
                }
                if (string.IsNullOrEmpty(match.Groups["INTERVAL"].Value) == false)
                {
                    Interval = Convert.ToInt32(match.Groups["INTERVAL"].Value);
                }
                if ((Hours > 23) || (Minutes > 59) || (Interval <= 0))
                {
                    err = 1;   //The Converted hours or minutes are out of range, or the interval is missing or zero.
                }

            }
            else
            {
                err = 2;  //A regular expression match of the input command failed.
            }
            return err;
        }

        /// <summary>
        /// Reads the diagnostic display flags from the ShowExtra registry value. Both flags stay
        /// false when the key is missing.
        /// </summary>
        public static void CheckShowExtra(out bool ShowExtraAutoUpdate, out bool ShowExtraDevAutoUpdate)
        {
            RegistryKey key = null;
            ShowExtraAutoUpdate = false;
            ShowExtraDevAutoUpdate = false;
            try
            {
                key = Registry.LocalMachine?.OpenSubKey(@"Crestron\System\", false);
                if (key != null) // Is there a registry key for the open sub key?
                {
                    // A missing value reads as 0, so both flags stay false.
                    UInt32 LocalIDValue = Convert.ToUInt32(key.GetValue("ShowExtra", 0));
                    if ((LocalIDValue & 0x2000000) != 0)
                    {
                        ShowExtraAutoUpdate = true;
                        // The developer flag is honored only when bit 0x2000000 is also set;
                        // 0x20000 alone has no effect.
                        if ((LocalIDValue & 0x20000) == 0x20000)
                        {
                            ShowExtraDevAutoUpdate = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The exception is rethrown as is; the finally block still closes the key first.
                throw;
            }
            finally
            {
                if (key != null)
                    key.Close();
            }
        }

        /// <param name="name">example <c>"I:\Sys\AppBeingUpdated\1657.pkg"</c></param>
        /// <param name="IsRooted"> <see cref="Path.IsPathRooted"/> true if <paramref name="name"/> contains a root</param>
        /// <returns>True when <paramref name="name"/> is rooted and a <see cref="FileInfo"/> can be created for it</returns>
        private static bool TestPath(string name, out bool IsRooted)
        {
			// True only when the path is rooted and a FileInfo can be built from it.
			var hereHaveSomeBranchPrediction = false;
            IsRooted = false;
            if (Path.IsPathRooted(name))
            {
                IsRooted = true;
                try
                {
                    // The FileInfo constructor throws on malformed paths, such as invalid
                    // characters. The object is discarded; the file does not have to exist.
                    new FileInfo(name);
                    hereHaveSomeBranchPrediction = true;
                }
                catch (Exception)
                {
                    hereHaveSomeBranchPrediction = false;
                }
            }
            return hereHaveSomeBranchPrediction;
        }


        /// <summary>
        /// Test filename parameter to see if it is a properly formed Uri included a trailing '/' or a properly formed rooted path to a filename.
        /// </summary>
        /// <param name="name">input and output, if <paramref name="ConvertUrl"/> is true, contains a valid URl on return</param>
        /// <param name="ConvertUrl">When true and it is a valid url, <paramref name="name"/> contains converted <c>UrlPathEncode</c> text</param>
        /// <param name="isValidRootedPath"></param>
        /// <param name="isValidURL"></param>
        /// <returns>True when <paramref name="isValidRootedPath"/> or <paramref name="isValidURL"/> </returns>
        /// <remarks>filename may have single leading quotes <c>"</c> and trailing quotes <c>"</c> <see cref="Regex"/></remarks>
        internal static bool TestFilename(ref string name, bool ConvertUrl, out bool isValidRootedPath, out bool isValidURL)
        {
            isValidRootedPath = false;
            isValidURL = false;
            // Removes exactly one pair of surrounding double quotes. The length check keeps a lone
            // quote from being treated as a pair.
            if ((name.Length >= 2) && name.StartsWith("\"") && name.EndsWith("\""))
            {
                name = name.Substring(1, name.Length - 2);
            }
            bool PathWasRooted;
            isValidRootedPath = TestPath(name, out PathWasRooted);
            // A URL check is tried only for text that is not rooted. A rooted but malformed path
            // fails both checks.
            if (PathWasRooted == false)
            {
                string ConvertedName = HttpUtility.UrlPathEncode(name);
                if (Uri.IsWellFormedUriString(ConvertedName, UriKind.Absolute))
                {
                    isValidURL = true;
                    if (ConvertUrl)
                    {
                        name = ConvertedName;
                    }
                }
            }
            return (isValidRootedPath || isValidURL);
        }
    }
}
