using System;
using System.Collections.Generic;

namespace TalraTix {
    public class KNX_ {
        public enum KType_e {
            k1bit = 1,
            k1Byte = 3,
            k2Byte = 4,
        }

        public const int DataPointTypesKeyLen = 6;
        public static readonly Dictionary<string, KType_e> DataPointTypes = new Dictionary<string, KType_e> {
            { "DPST-1", KType_e.k1bit },
            { "DPST-5", KType_e.k1Byte },
            { "DPST-9", KType_e.k2Byte },
        };

        public class Dat_ {
            public readonly KType_e KType;
            public readonly string Key;
            public readonly int GatewayId;
            public readonly int DataPointNum;
            public readonly string DataPointType;
            public readonly string Address;
            public readonly bool IsFB;
            public readonly ISig2 KSig;
            public object UserObject;
            public override string ToString() => GetType().Name + $"[{Address}]";

            public Dat_(int gatewayId, int dataPointNum, string dataPointType, string address, bool isFB) {
                try {
                    GatewayId = gatewayId;
                    DataPointNum = dataPointNum;
                    DataPointType = dataPointType;
                    Address = address;
                    IsFB = isFB;
                    // Only the first six characters select the type, e.g. "DPST-1-1" maps by
                    // "DPST-1"; a string shorter than six throws from Substring.
                    if (!DataPointTypes.TryGetWithErrorMessage(dataPointType.Substring(0, DataPointTypesKeyLen), this, nameof(DataPointTypes),
                            out KType))
                        throw new Exception();
                    // Key, KSig and KType are left unset when the type is unknown; the exception
                    // is logged and rethrown, so no object is returned.
                    Key = "K" + Address;
                    // E.g. gateway 2, data point 7, feedback gives "G2K007_fb".
                    var sigName = $"G{GatewayId}K" + DataPointNum.ToString("000") + (IsFB ? "_fb" : "");
                    // Feedback points get a Sig2AI, others a Sig2A.
                    if (isFB)
                        KSig = new Sig2AI(sigName, 0, 0, null, null, null);
                    else
                        KSig = new Sig2A(sigName, 0, 0, null, null, null);
                }
                catch (Exception e) { AM.Ex(e, this + "()"); throw; }
            }
            public static readonly Func<string> NOP = () => null;
            public Func<string> GET_CHANGE;
            public void SET_GET_CHANGE_Move(Dat_ updn, Dat_ stop, bool isOpenClose) {

            }
        }

        public static Dat_ GetKNX(int gatewayId, int dataPointNum, string address, string datapointType, bool isFB) =>
            new Dat_(gatewayId, dataPointNum, datapointType, address, isFB: isFB);

        public static void Gen(IEnumerable<ISig2> sigs) {
        }
    }
}
