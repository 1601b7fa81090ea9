/*
 * Reads a text file line by line and builds one Smart_sgd for each block that begins with the line
 * "ObjTp=Symbol" and ends at a line "]". Inside a block, the Hint line supplies the control name
 * and numeric ID, and the SGControlType line supplies the type. The list comes back sorted by ID,
 * and any exception is passed to AM.Ex and yields null.
 */
using System.Collections.Generic;

namespace TalraTix {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Crestron.SimplSharp;

    public class Smart_sgd {
        public UInt32 ID_reg;
        public string SGControlName;
        public string SGControlType;


        /// <summary>
        /// Example: name "Btn", ID 5 and type "Button" give "Btn[5] Button".
        /// </summary>
        public override string ToString() {
            return String.Format("{0}[{1}] ",SGControlName, ID_reg) + SGControlType;
        }

        public static List<Smart_sgd> GetSmartObjects(string fname) {
            try {
                List<Smart_sgd> so = new List<Smart_sgd>();
                List<List<string>> progfile = new List<List<string>>();

                using(StreamReader sr = new StreamReader(fname)) {
                    while(!sr.EndOfStream) {
                        string s = sr.ReadLine();

                        if(s == "ObjTp=Symbol") {
                            Smart_sgd sgd = new Smart_sgd();
                            so.Add(sgd);
                            List<string> pf_ = new List<string>();

                            // If the file ends before a "]" line, ReadLine returns null and
                            // StartsWith throws, so the catch makes the whole call return null.
                            while(s != "]") {
                                pf_.Add(s);
                                if(s.StartsWith("Hint")) {
                                    string name;
                                    // Skips "Hint" and the one separator character after it before
                                    // taking the name.
                                    sgd.SGControlName = s.Substring("Hint".Length + 1).GetFirst('(', out name);
                                    // ID is the text after the last '=' on the Hint line, less any
                                    // closing bracket; non-numeric text makes Parse throw.
                                    string t = s.Substring(s.LastIndexOf('=') + 1, s.Length - s.LastIndexOf('=') - 1).TrimEnd(')', ']');
                                    sgd.ID_reg = UInt32.Parse(t);
                                } else if(s.StartsWith("SGControlType"))
                                    sgd.SGControlType = s.Substring("SGControlType".Length + 1);

                                s = sr.ReadLine();
                            }

                            progfile.Add(pf_);
                        }
                    }
                    // List.Sort is not stable, so blocks with equal IDs may come out in any order.
                    so.Sort((o1, o2) => o1.ID_reg.CompareTo(o2.ID_reg));
                }
                return so;
            } catch(Exception e) {
                AM.Ex(e, "Smart_sgd.GetSmartObjects " + fname);
            }
            return null;
        }
    }
}
