using System;
using System.Text;

namespace LicenseActivation
{
    /// <summary>
    /// Derives a 20-character activation key from a hardware ID and a license key, and compares it
    /// with the activation key supplied.
    /// </summary>
    public class LicenseManager
    {

        //Predefined list of 36 characters(including 0~9) used to build the activation key
        //Make this list uniqued for each software product
        static string[] letterSetList;


        public LicenseManager()
        {
            // The letter sets are static and shared by all instances, so every constructor call
            // reassigns the same tables.
            letterSetList = new string[8];
            letterSetList[0] = "PMLR3IW0DHN9GXTY8OUBE51A2QK7F4JZV6CS";
            letterSetList[1] = "Y2XJG64KFQ7V903UIOW5HZLCDESTRMPNBA18";
            letterSetList[2] = "CWI2ZYNJUTRPQ9BH8DX4AVKGM0S3FL165O7E";
            letterSetList[3] = "ZN8H30EWMJPVY9D7UGLOICB4ARTQF156KXS2";
            letterSetList[4] = "WALNHCYTSDU9R6Z3PI8E1Q5J47VOFMBKXG20";
            letterSetList[5] = "BK6VU285HEAGRS4T931JMQ7NXDCFLWOPYZ0I";
            letterSetList[6] = "1468ZSEFV3GWJ0AR2MHLYXQKB9PNIT5DUO7C";
            letterSetList[7] = "U5Y7TQLACXSGN6IP9JE428VW13HMR0KFOBZD";
        }

        /// <summary>
        /// Maps '0'-'9' to 1-10 and 'A'-'Z' to 11-36. Anything else, lowercase letters included,
        /// maps to 0 and adds nothing to a sum.
        /// </summary>
        private int alphabitIndexForChar(char theChar)
        {
            int charASCII = (int)theChar;
            //#0~9   48~57   => 1~10
            if (charASCII > 47 && charASCII < 58) { return charASCII - 47; }
            //#A~Z   65~90    => 11~36
            else if (charASCII > 64 && charASCII < 91) { return charASCII - 64 + 10; }
            else return 0;
        }

        /// <summary>
        /// This is the inverse of alphabitIndexForChar. An index outside 1-36 gives char 0, which
        /// maps back to 0.
        /// </summary>
        private Char charForAlphabitIndex(int theIndex)
        {
            char toReturn;
            //1~10   => 48~57
            if (theIndex > 0 && theIndex < 11) { toReturn = (char)(theIndex + 47); }
            //11~36    =>  65~90
            else if (theIndex > 10 && theIndex < 37) { toReturn = (char)(theIndex + 64 - 10); }
            else
            {
                toReturn = (char)0;
            }
            return toReturn;
        }

        //adjustedHardwareID will have the required length
        //Take char by char of the hardwareID and find the numeric values
        //The numeric values of the characters at index i, i + requiredLength, i + 2 * requiredLength, .... are summed => it is the next character for the new AdjustedID
        //To make the AdjustedID more unique, we add the numeric value of a character of the adjustment key and take the modulus value of 36
        private string adjustHardwareIDString(string hardwareID, string adjustmentKey, int requiredLength)
        {
            int charASCII;
            int charNumericValue;
            Char adjustedIDChar;

            System.Text.StringBuilder adjustedHardwareID = new System.Text.StringBuilder();
            // Example with requiredLength 20 and a 24-character ID: output position 3 sums ID
            // characters 3 and 23. Positions 4-19 each use only one character.
            for (int charIndex = 0; charIndex < requiredLength; charIndex++)
            {
                charASCII = charIndex;
                //SUM numeric values based on given hardwareID
                charNumericValue = 0;
                // Here the ID is shorter than this position, so the position index is turned into
                // a character itself. At index 0 that character is char 0, which counts as 0.
                if (charASCII >= hardwareID.Length)
                {
                    adjustedIDChar = charForAlphabitIndex(charASCII);
                    // Every summed term reads adjustmentKey[0] or [1], so the adjustment key needs
                    // at least 2 characters or this throws.
                    charNumericValue += (alphabitIndexForChar(adjustedIDChar) + alphabitIndexForChar(adjustmentKey[charASCII % 2]));
                }
                else
                {
                    while (charASCII < hardwareID.Length)
                    {
                        if (charASCII >= hardwareID.Length)
                        {
                            adjustedIDChar = charForAlphabitIndex(charASCII);
                        }
                        else
                        {
                            adjustedIDChar = hardwareID[charASCII];
                        }
                        charNumericValue += (alphabitIndexForChar(adjustedIDChar) + alphabitIndexForChar(adjustmentKey[charASCII % 2]));
                        charASCII += requiredLength;
                    }
                }
                // The sum is folded into 1-36. Example: 'A' (11) plus key '1' (2) gives 13, and
                // ((13-1)%36)+1 = 13, which is 'C'. A sum of 0 gives (-1%36)+1 = 0 in C#, so char
                // 0 is appended.
                adjustedIDChar = charForAlphabitIndex(((charNumericValue - 1) % 36) + 1);
                adjustedHardwareID.Append(adjustedIDChar);
            }
            return adjustedHardwareID.ToString();
        }

        private string getActivationKey(string licenseKey, string hardwareID)
        {
            int currentLetterIndex;
            string theKey;
            System.Text.StringBuilder activationKeyBuilder = new System.Text.StringBuilder();

            //license key consist of 
            //*** the base seed of 6 characters "AlphaseedTag"       = S
            //*** followed by single character "selectedAlphaTag"   = A   defines which letterSet to used
            //*** and 7 characters "Key"                            = K
            //*** followed by the remaining characters "Key"        = K2
            string S = licenseKey.Substring(0, 6);
            // Substring throws if the license key is shorter than 14 characters. K2 also needs at
            // least 2 characters for adjustHardwareIDString, so keys shorter than 16 characters
            // throw.
            string K2 = licenseKey.Substring(14, licenseKey.Length - 14);
            string selectedAlphaTag = licenseKey.Substring(6, 1);
            // Only the low 3 bits of the 7th character matter, so several different characters
            // select the same letter set.
            int A = selectedAlphaTag.ToCharArray()[0] & 0x07;           //& taking last 3 bits from that character ascii value
            //    => A  &  (1 1 1)     Bitwise AND
            //       the value will be any number from (0 ~ 7)

            string K = licenseKey.Substring(6 + 1, 7);      // from index(7) to 7 characters in length (ie ending @ 13)

            // The activation key always has 20 characters, whatever the length of the hardware ID.
            string adjustedHardwareID = adjustHardwareIDString(hardwareID, K2, 20);
            //Combine the adjustedID char with S and K => will be the new letter index
            for (int charIndex = 0; charIndex < adjustedHardwareID.Length; charIndex++)
            {
                // '+' binds tighter than '^', so this is (id + S) XOR K. All operands are
                // non-negative chars, so the result is non-negative and % 36 is a valid index.
                currentLetterIndex = adjustedHardwareID[charIndex] + S[charIndex % S.Length] ^ K[charIndex % K.Length];
                //Here we apply the selectedAlphaTag Key to choose the letter/Number sequence from the predefined number of indexes stored in letterSetList
                activationKeyBuilder.Append(letterSetList[A][currentLetterIndex % 36]);
            }
            theKey = (activationKeyBuilder.ToString());
            return theKey;
        }

        public bool verifyActivationKey(string serialNumber, string licenseKey, string activationKey)
        {
            string generatedActivationKey = getActivationKey(licenseKey, serialNumber);
            // The comparison is ordinal, so it is case-sensitive. Exceptions from getActivationKey
            // are not caught here and reach the caller.
            bool boolResult = activationKey != null && string.Equals(generatedActivationKey, activationKey, StringComparison.Ordinal);
            return boolResult;
        }
    }
}
