/*
 * Checks an activation key by rebuilding the expected key from a license key and a serial number
 * and comparing the two strings. The serial is first folded into 20 characters, mixed with the
 * adjustment part of the license key. Each folded character is then combined with the license
 * prefix and XOR part and mapped through one of eight 36-character tables. The table is chosen by
 * the license key's seventh character.
 */
using System;
using System.Text;

namespace LicenseActivation
{
    public class LicenseManager
    {

        //create letterSetList with eight different alphabet sets

        public LicenseManager()
        {

            // The array is static, so every construction overwrites the same shared tables; a
            // manager must be constructed before any verification.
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


        /**
        * Return an integer from 0-36: 1-10 for digits, 11-36 for uppercase letters, 0 otherwise
        */

        private int alphabitIndexForChar(char theChar)
        {

            // Maps '0'..'9' to 1..10 and 'A'..'Z' to 11..36, so '0' gives 1 and 'Z' gives 36;
            // lowercase and other characters give 0.
            int charNumber = (int)theChar;

            //return number, 1-10
            if (charNumber > 47 && charNumber < 58)
            {

                return charNumber - 47;

            }

            //return letter number, 11-36
            if (charNumber > 64 && charNumber < 91)
            {

                return charNumber - 64 + 10;

            }


            return 0;

        }

        /**
        * Performs the opposite function to alphabetIndexForChar. returns a single character for the given index.
        */

        private char charForAlphabitIndex(int theIndex)
        {

            char theChar;

            // Index 1 gives '0', 11 gives 'A' and 36 gives 'Z'; anything outside 1..36 gives '\0'.
            if (theIndex > 0 && theIndex < 11)
            {

                theChar = (char)(theIndex + 47);

            }
            else if (theIndex > 10 && theIndex < 37)
            {

                theChar = (char)(theIndex + 64 - 10);

            }
            else
            {

                theChar = '\0';

            }

            return theChar;

        }

        /**
        * Adjusts a value (the current users hardware id) by the given adjustment key.
        */
        private string adjustHardwareIDString(string hardwareID, string adjustmentKey, int requiredLength)
        {

            int currAdjIndex;

            int adjIndexTotal;

            char currChar;

            char adjChar;

            StringBuilder adjustedStringBuilder = new StringBuilder();

            // Output position i sums the indices of hardware ID characters at i, i+requiredLength,
            // i+2*requiredLength and so on. Each of these terms also adds adjustmentKey[0] or [1],
            // depending on the parity of that character's position, so adjustmentKey needs at
            // least two characters.
            for (int i = 0; i < requiredLength; i++)
            {

                currAdjIndex = i;

                adjIndexTotal = 0;

                // Past the end of the ID, the position itself stands in as a character: with a
                // 3-character ID, i=5 uses '4' (index 5).
                if (currAdjIndex >= hardwareID.Length)
                {

                    currChar = charForAlphabitIndex(currAdjIndex);

                    adjIndexTotal += alphabitIndexForChar(currChar) + alphabitIndexForChar(adjustmentKey[currAdjIndex % 2]);

                }
                else
                {

                    while (currAdjIndex < hardwareID.Length)
                    {

                        if (currAdjIndex >= hardwareID.Length)
                        {

                            currChar = charForAlphabitIndex(currAdjIndex);

                        }
                        else
                        {

                            currChar = hardwareID[currAdjIndex];

                        }

                        adjIndexTotal += alphabitIndexForChar(currChar) + alphabitIndexForChar(adjustmentKey[currAdjIndex % 2]);

                        currAdjIndex += requiredLength;

                    }

                }


                // Folds the sum into 1..36: a sum of 40 gives 39%36+1 = 4, which is '3'. A sum of
                // 0 gives 0 and so '\0'.
                adjChar = charForAlphabitIndex((adjIndexTotal - 1) % 36 + 1);

                adjustedStringBuilder.Append(adjChar);
            }


            return adjustedStringBuilder.ToString();

        }


        /**
        * Performs the real work of converting the license key to an activation key.
        */
        private string getActivationKey(string licenseKey, string hardwareID)
        {

            StringBuilder keyBuilder = new StringBuilder();
            int scOut;



            // The license key must be at least 16 characters long: 6 prefix, 1 table selector, 7
            // XOR characters and at least 2 adjustment characters. Otherwise Substring or the
            // adjustment indexing throws.
            string lcPrefix = licenseKey.Substring(0, 6);

            string adjKey = licenseKey.Substring(14, licenseKey.Length - 14);

            string alphabitSetIndentifier = licenseKey.Substring(6, 1);

            // Only the low three bits are used, so any character selects one of the eight tables.
            int alphabitSetIndex = alphabitSetIndentifier.ToCharArray()[0] & 0x07;

            string xorKey = licenseKey.Substring(7, 7);

            string adjustedHardwareID = adjustHardwareIDString(hardwareID, adjKey, 20);

            for (int i = 0; i < adjustedHardwareID.Length; i++)
            {

                // Addition binds tighter than XOR, so this is (adjusted + prefix) ^ xor. The
                // result is never negative, which keeps the % 36 index valid.
                scOut = adjustedHardwareID[i] + lcPrefix[i % lcPrefix.Length] ^ xorKey[i % xorKey.Length];

                keyBuilder.Append(letterSetList[alphabitSetIndex][scOut % 36]);

            }

            string activationKey = keyBuilder.ToString();

            return activationKey;

        }

        //check if the given activation key is made from valid algorithm and meets Hardware ID
        public bool verifyActivationKey(string serialNumber, string licenseKey, string activationKey)
        {
            // The serial number serves as the hardware ID. The comparison is ordinal and
            // case-sensitive, and a null activation key yields false.
            var tempActivationKey = getActivationKey(licenseKey, serialNumber);
            var isVlidkey = string.Equals(tempActivationKey, activationKey);
            return isVlidkey;
        }

        private static string[] letterSetList;
    }
}
