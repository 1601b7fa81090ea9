/*
 * Sets the user agent string and applies evaluation checks at run time. CheckLicense stores the
 * full-version agent and returns when fullVersion is true. Otherwise it stores the evaluation
 * agent and throws ApplicationException once the local time from CrestronEnvironment passes
 * terminateDate. It then prints a notice. When extendedEvaluationVersion is false, a marker file
 * in the application data folder limits use to one month after its creation. If that file cannot
 * be created, the method throws only during the first Tuesday of a month.
 */
using System;
using System.IO;

using Crestron.SimplSharp;

namespace Independentsoft.Exchange
{
    internal class License
    {
        /// <summary>
        /// With these values (fullVersion false, extendedEvaluationVersion true), only the date
        /// check and the notice run; the marker file branch is skipped.
        /// </summary>
        private static bool fullVersion = false;
        private static bool extendedEvaluationVersion = true;

        private static DateTime terminateDate = new DateTime(2017, 9, 12);
        
        private static string fullVersionUserAgent = "Exchange Web Services .NET 3.0, www.ews-vendor.example";
        private static string evaluationVersionUserAgent = "Exchange Web Services .NET 3.0 evaluation version, www.ews-vendor.example";

        private static string evaluationVersionMessage = "Exchange Web Services .NET 3.0 evaluation version, www.ews-vendor.example.";
        private static string expireMessage = "Exchange Web Services .NET 3.0 evaluation version, www.ews-vendor.example. Evaluation version has expired.";
        private static string extendedVersionMessage = "Exchange Web Services .NET 3.0 evaluation version, www.ews-vendor.example. Please contact Independentsoft to obtain extended evaluation version dll file.";

        /// <summary>
        /// Stays empty until CheckLicense has run.
        /// </summary>
        internal static string UserAgent = "";
                
        internal static void CheckLicense()
        {      
            if (fullVersion)
            {
                UserAgent = fullVersionUserAgent;
                return;
            }

            UserAgent = evaluationVersionUserAgent;

            DateTime todayDate = CrestronEnvironment.GetLocalTime();
            // CompareTo greater than zero means strictly later, so a time equal to terminateDate
            // still passes.
            if (todayDate.CompareTo(terminateDate) > 0)
            {
                throw new ApplicationException(expireMessage);
            }

            Console.WriteLine(evaluationVersionMessage);

            if (!extendedEvaluationVersion)
            {
                string userProfileFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // The path is built by joining the folder and file name with a backslash.
                string filePath = userProfileFolderPath + "\\.ws";

                bool fileExists = File.Exists(filePath);
                if (fileExists)
                {
                    DateTime creationTime = File.GetCreationTime(filePath);
                    // The window is one calendar month from the file's creation time. A file
                    // created on the 15th at 09:00 expires after the 15th of the next month at
                    // 09:00.
                    if (CrestronEnvironment.GetLocalTime().CompareTo(creationTime.AddMonths(1)) > 0)
                    {
                        Console.Out.WriteLine(expireMessage);
                        Console.Error.WriteLine(expireMessage);
                        throw new ApplicationException(expireMessage);
                    }
                }
                else
                {
                    try
                    {
                        // The empty using block only creates the file and closes it, and its
                        // creation time starts the one-month window.
                        using (FileStream stream = File.Create(filePath))
                        {
                        }
                    }
                    catch
                    {
                        DateTime dt = CrestronEnvironment.GetLocalTime();
                        // Day below 8 together with Tuesday matches only the first Tuesday of a
                        // month. A failed create on any other day passes silently.
                        if (dt.Day < 8 && dt.DayOfWeek == System.DayOfWeek.Tuesday)
                        {
                            Console.Out.WriteLine(extendedVersionMessage);
                            Console.Error.WriteLine(extendedVersionMessage);
                            throw new ApplicationException(extendedVersionMessage);
                        }
                    }
                }                
            }
        }
    }
}
