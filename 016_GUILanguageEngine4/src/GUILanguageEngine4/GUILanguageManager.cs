/*
 * Loads per-language GUI text tables from CSV files and limits how many texts it loads according
 * to a license check. Callers register one file path per language with setDataFileListAtIndex,
 * optionally call ActivateLicense, then call readGUITextsListForLanguageNumber, which picks a text
 * limit from the unlock state and hands it to ReadFile. The results appear through
 * selectedLanguageGUITextList and guiTextsCount. The text list, its count, the file list and the
 * path mode are static, so every instance shares them. LicenseManager rebuilds the expected
 * activation key from the device serial and the license key and compares it with the one supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SimplSharpHelperInterface;

using Crestron.SimplSharp;                          // For Basic SIMPL# Classes

using Crestron.SimplSharp.CrestronIO;
using System.Text.RegularExpressions;
using LicenseActivation;


using Crestron.SimplSharp.CrestronXml;

namespace GUILanguageEngine4
{
    public class GUILanguageManager
    {
        /// <summary>
        /// License keys are verified only when they begin with this prefix; any other key leaves
        /// systemUnlocked as it was.
        /// </summary>
        static string licenseKeyTag = "MSLM";

        /// <summary>
        /// Header names are matched case-insensitively: a line whose first field is "id" is the
        /// header, and the column named "text" supplies each GUI string.
        /// </summary>
        private static string paramKeyID = "id";
        private static string paramKeyText = "text";

        /// <summary>
        /// A value of 1 makes ReadFile treat data file paths as relative to the application
        /// directory, or to the application root on a server platform; any other value uses the
        /// path as given.
        /// </summary>
        private static ushort _dataFilesPathType = 0;
        /// <summary>
        /// Maps each header name to its column index, or -1 until a header line is seen. ReadFile
        /// resets both entries to -1 on every read, so each file needs its own header.
        /// </summary>
        private Dictionary<string, int> parameterIndexDict;
        public string theActivationKey = "";
        /// <summary>
        /// Per-read text limits: 5000 when unlocked, which also sizes the text array; when locked,
        /// 150 for language 1 and 15 for every other language.
        /// </summary>
        private static int unlimitedGUITextsCount;
        private static int trialMaxGUITextsCountMainLanguage;
        private static int trialMaxGUITextsCountOtherLanguages;

        /// <summary>
        /// Number of entries the last read filled in _selectedLanguageGUITextList; slots from this
        /// index upward stay null.
        /// </summary>
        private static ushort _guiTextsCount = 0;
        private static string[] _selectedLanguageGUITextList;
        /// <summary>
        /// Data file paths indexed by language number minus one; there are 100 slots, so language
        /// numbers above 100 overrun it.
        /// </summary>
        private static string[] _dataFileList;

        public string deviceSerialNumber;
        LicenseManager licenseManager;
        /// <summary>
        /// Starts false and changes only in ActivateLicense; it decides which limit
        /// readGUITextsListForLanguageNumber passes to ReadFile.
        /// </summary>
        public bool systemUnlocked;

        public GUILanguageManager()
        {
            unlimitedGUITextsCount = 5000;
            trialMaxGUITextsCountMainLanguage = 150;
            trialMaxGUITextsCountOtherLanguages = 15;
            // Because these arrays are static, constructing another manager discards the texts and
            // file paths set through any earlier instance.
            _selectedLanguageGUITextList = new string[unlimitedGUITextsCount];
            _dataFileList = new string[100];
            parameterIndexDict = new Dictionary<string, int>();
            parameterIndexDict.Add(paramKeyID, -1);
            parameterIndexDict.Add(paramKeyText, -1);
            licenseManager = new LicenseManager();

            if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
            {
                // On a server platform the MAC of adapter 0 is stripped of colons, uppercased and
                // repeated, so "a1:b2:c3:d4:e5:f6" becomes "A1B2C3D4E5F6A1B2C3D4E5F6". Activation
                // keys are checked against this string.
                string MACAddress = CrestronEthernetHelper.GetEthernetParameter(CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_MAC_ADDRESS, 0);
                deviceSerialNumber = MACAddress.Replace(":", "").ToUpper();
                deviceSerialNumber += deviceSerialNumber;
            }
            else {
                deviceSerialNumber = CrestronEnvironment.SystemInfo.SerialNumber;
            }

            CrestronConsole.PrintLine("##### Device Serial Number: " + deviceSerialNumber);
            systemUnlocked = false;

        }

        public ushort dataFilesPathType
        {
            get
            {
                return _dataFilesPathType;
            }
            set
            {
                _dataFilesPathType = value;
            }
        }

        public ushort guiTextsCount
        {
            get
            {
                return _guiTextsCount;
            }
        }


        /// <summary>
        /// Returns the shared array itself. ReadFile replaces it with a new array on every read of
        /// an existing file, so a reference a caller already holds keeps the older texts.
        /// </summary>
        public string[] selectedLanguageGUITextList
        {
            get
            {
                return _selectedLanguageGUITextList;
            }
        }


        /// <summary>
        /// Lines without a comma are skipped and the header line sets the text column. Each later
        /// data line stores its text field at the next index, so GUI text n is the nth data line,
        /// not the line with id n. Reading stops once maxGUITextsCount texts are stored.
        /// </summary>
        void ReadFile(string filePath, int maxGUITextsCount)
        {
            string strLine = "";
            int lineCount = 0;
            string parameterKeyComma = ",";
            // Matches a comma only when an even number of double quotes follows it, so commas
            // inside quoted fields do not split the line.
            string parameterKeyContentCheck = ",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))";



            string temporaryDirPath;
            if (_dataFilesPathType == 1)
            {
                if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                {
                    temporaryDirPath = Directory.GetApplicationRootDirectory() + filePath;
                }
                else
                {
                    temporaryDirPath = Directory.GetApplicationDirectory() + filePath;
                }
            }
            else
            {
                temporaryDirPath = filePath;
            }


            bool exists = File.Exists(temporaryDirPath);

            // A missing file zeroes the count but leaves the previous array in place.
            if (!exists)
            {
                ErrorLog.Error("##### GUILanguageEngine LOG: File (" + temporaryDirPath + ") doesn't exist");
                _guiTextsCount = 0;


            }
            else
            {
                StreamReader sr = null;
                try
                {
                    sr = new StreamReader(temporaryDirPath, System.Text.Encoding.Default);
                    // The array is replaced before reading so that texts from a previous language
                    // cannot outlast the new count.
                    _selectedLanguageGUITextList = new string[unlimitedGUITextsCount];

                    parameterIndexDict[paramKeyID] = -1;
                    parameterIndexDict[paramKeyText] = -1;

                    lineCount = 0;
                    while (!sr.EndOfStream)
                    {
                        strLine = sr.ReadLine();

                        //Regex insensitive case
                        if (Regex.IsMatch(strLine, parameterKeyComma, RegexOptions.IgnoreCase)){
                            string[] strSplitted = Regex.Split(strLine, parameterKeyContentCheck);
                            //ParameterKeyID Line
                            if (strSplitted[0].ToLower() == paramKeyID)
                            {
                                for (int i = 0; i < strSplitted.Length; i++)
                                {
                                    string cleanedMixedCaseField = "";
                                    // Only columns named id or text, in any case, are recorded;
                                    // other headers are ignored, and a repeated name keeps its
                                    // last index.
                                    if (parameterIndexDict.ContainsKey(strSplitted[i].ToLower()))
                                    {
                                        cleanedMixedCaseField = strSplitted[i].ToLower();
                                    }
                                    if (parameterIndexDict.ContainsKey(cleanedMixedCaseField))
                                    {
                                        parameterIndexDict[cleanedMixedCaseField] = i;
                                    }
                                }
                                //data line
                            }
                            else
                            {
                                int textIndex = parameterIndexDict[paramKeyText];
                                // Data lines that come before any header have no text column, so
                                // they are skipped without being counted.
                                if (textIndex > -1)
                                {
                                    // A data line with fewer fields than the text column index
                                    // throws. The catch below then keeps the texts read so far.
                                    string guiText = strSplitted[textIndex];
                                    if (guiText.StartsWith("\"") && guiText.EndsWith("\""))
                                    {
                                        _selectedLanguageGUITextList[lineCount] = guiText.Substring(1, guiText.Length - 2);
                                    }
                                    else
                                    {
                                        _selectedLanguageGUITextList[lineCount] = guiText;
                                    }
                                    lineCount++;

                                }
                                // lineCount never exceeds 5000 here, since that is the largest
                                // limit passed in, so the array index and the ushort conversion
                                // below stay in range.
                                if (lineCount >= maxGUITextsCount)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    sr.Close();

                    _guiTextsCount = Convert.ToUInt16(lineCount);
                }
                catch (Exception e)
                {
                    ErrorLog.Error("##### GUILanguageEngine LOG: Error Reading Data from File: {0}", e.Message);
                    // Texts stored before the exception stay in the list and are counted.
                    _guiTextsCount = Convert.ToUInt16(lineCount);
                    if (sr != null)
                    {
                        sr.Close();
                    }

                }
            }
        }

        /// <summary>
        /// arrayIndex is zero-based, so the file for language n belongs at n - 1.
        /// </summary>
        public void setDataFileListAtIndex(int arrayIndex, string filePath)
        {
            _dataFileList[arrayIndex] = filePath;
        }

        /// <summary>
        /// Language 1 is the main language and gets the larger trial limit. Numbers of 0 or less do
        /// nothing and keep the current list.
        /// </summary>
        public void readGUITextsListForLanguageNumber(int languageNumber)
        {
            string filePath;
            int maxGUITextsCount;
            if (systemUnlocked)
            {
                maxGUITextsCount = unlimitedGUITextsCount;

            }
            else
            {
                if (languageNumber == 1)
                {
                    maxGUITextsCount = trialMaxGUITextsCountMainLanguage;
                }
                else
                {
                    maxGUITextsCount = trialMaxGUITextsCountOtherLanguages;
                }
            }

            if (languageNumber > 0)
            {
                filePath = _dataFileList[languageNumber - 1];
                ReadFile(filePath, maxGUITextsCount);
            }
        }
        /// <summary>
        /// Returns 1 when unlocked and 0 otherwise. A license key made only of ASCII letters and
        /// digits, including an empty one, is used directly with activationKey. Any other value is
        /// taken as the path of an XML file whose License root holds LicenseKey and ActivationKey
        /// elements.
        /// </summary>
        public int ActivateLicense(string licenseKey, string activationKey)
        {
            string lAPILicenseKey = "";
            string lAPIActivationKey = "";
            if (Regex.IsMatch(licenseKey, "^[a-zA-Z0-9]*$") == true)
            {
                lAPILicenseKey = licenseKey;
                lAPIActivationKey = activationKey;
            }
            else
            {
                string licenseFilePath = licenseKey;
                bool exists = File.Exists(licenseFilePath);

                if (exists)
                {
                    try
                    {
                        XmlDocument licenseDoc = new XmlDocument();
                        licenseDoc.Load(licenseFilePath);
                        string xPathQuery = "License";

                        // The query is relative to the document, so it finds the root element only
                        // when that element is named License.
                        XmlNodeList licenseNodeList = licenseDoc.SelectNodes(xPathQuery);
                        if (licenseNodeList.Count > 0)
                        {
                            XmlNode item = licenseNodeList[0];
                            XmlNode targetNode = item.SelectSingleNode("LicenseKey");
                            // A missing child element leaves the key empty, which the check below
                            // reports and treats as locked.
                            lAPILicenseKey = targetNode != null ? targetNode.InnerText : "";
                            targetNode = item.SelectSingleNode("ActivationKey");
                            lAPIActivationKey = targetNode != null ? targetNode.InnerText : "";
                        }
                        else
                        {
                            ErrorLog.Error("##### GUILanguageEngine LOG: Error reading License data from file");
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Error("##### GUILanguageEngine LOG: Error Reading Data from License File: {0}", e.Message);
                    }
                }
                else
                {
                    ErrorLog.Error("##### GUILanguageEngine LOG: License File @ path " + licenseFilePath + " is not found");
                }
            }
            // Any empty input forces the locked state, even if an earlier call had unlocked the
            // system.
            if ((deviceSerialNumber.Length == 0) || (lAPILicenseKey.Length == 0) || (lAPIActivationKey.Length == 0))
            {
                systemUnlocked = false;
                if (deviceSerialNumber.Length == 0)
                    ErrorLog.Notice("##### GUILanguageEngine LOG: Unable to read device serial number");
                if (lAPILicenseKey.Length == 0)
                    ErrorLog.Notice("##### GUILanguageEngine LOG: License Key is missing");
                if (lAPIActivationKey.Length == 0)
                    ErrorLog.Notice("##### GUILanguageEngine LOG: Activation Key is missing");
            }
            else
            {
                // verifyActivationKey rebuilds a 20-character key from the serial and the license
                // key and compares it exactly, case included. It needs a license key of at least
                // 16 characters and throws on shorter ones, and this method does not catch that
                // exception.
                if (lAPILicenseKey.StartsWith(licenseKeyTag))
                {
                    systemUnlocked = licenseManager.verifyActivationKey(deviceSerialNumber, lAPILicenseKey, lAPIActivationKey);
                    CrestronConsole.PrintLine("##### Device Serial Number: " + deviceSerialNumber);
                }
            }
            return systemUnlocked ? 1 :  0;
        }
    }
}
