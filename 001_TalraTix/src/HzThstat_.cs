/*
 * Thermostat registered with the IP register type. Its full setup text can be read from a file and
 * pushed into the FullSetupData feedback signal.
 */
using System;
using System.Linq;
using System.Text;

namespace TalraTix
{
    public class HzThstat_ : Thermostat_
    {
        public const string DTYPE = "HZ-THSTAT";
        public HzThstat_(string id, string name, uint regID, IProcIXF proc)
                : base(id, name, DTYPE, RegisterType_e.IP, regID, proc)
        {
        }
        /// <summary>
        /// Returns the file content decoded by GetString. A missing file or an exception is logged
        /// and gives null, so callers must check the result before calling SetSetup.
        /// </summary>
        public static string LoadSetup(string fname)
        {
            try
            {
                if (AM.FileExist(fname, true))
                {
                    AM.Notice("Loading FullSetupData from " + fname);
                    return AM.FileBinRead(fname).GetString();
                }
                else
                    AM.Error("file not found! " + fname);
            }
            catch (Exception es)
            {
                AM.Ex(es, $"LoadSetup({fname})");
            }
            return null;
        }
        public void SetSetup(string setup)
        {
            FullSetupData.FB.SetVal(setup, true);
        }
    }
}
