/*
 * Encodes single digital, analog and serial signals into short binary frames, and decodes such
 * frames back into a device's signal tables. Every frame starts with a header byte that has its
 * top bit set and holds the type flags and the high bits of the signal number, then a byte with
 * the low seven bits of the number. Analog frames add two value bytes, and serial frames add their
 * characters and a 255 terminator. AddD, AddA and AddS register signals, SetISC picks the typed
 * encoder by signal type, and GetSignalFromISC reads one frame at an offset and stores its value
 * in the matching registered signal.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// binary encoding of digital, analog and serial signals
/// </summary>
public static class ISC_ext
{
    public const string TX_CLEAR_OUTPUTS = "\u00FC";
    public const string TX_SEND_STATUS = "\u00FD";
    public const string TX_STATUS_END = "\u00FB";
    private const int DSIG_BITS = 12;
    private const int ASIG_BITS = 10;
    private const int SSIG_BITS = 10;
    private const int SIG2_BITS = 7;
    private const int DSIGM = 4095;
    private const int ASIGM = 1023;
    private const int SSIGM = 1023;
    private const int DSIG1M = 31;
    private const int ASIG1M = 7;
    private const int SSIG1M = 7;
    private const int SIG2M = 127;
    private const int MAX_DSIG = 4095;
    private const int MAX_ASIG = 1023;
    private const int MAX_SSIG = 1023;
    private const int DSIG_LEN = 2;
    private const int ASIG_LEN = 4;
    private const int SSIG_LEN = 3;

    /// <summary>
    /// With no name given, the signal is called list name + "D" + number, for example "iSigsD14" in
    /// Test. It takes the list's input flag and Debug setting and is stored in SigsD under its
    /// number.
    /// </summary>
    public static SigD AddD(this ISigTrilist lst, int num, string name = "", bool val = false)
    {
        name = string.IsNullOrEmpty(name) ? lst.Name + "D" + num.ToString() : name;
        var sig = new SigD(num, name, lst.IsInput, lst) { Debug = lst.Debug };
        sig.SetValue(val);
        lst.SigsD.Add(num, sig);
        return sig;
    }
    public static SigA AddA(this ISigTrilist lst, int num, string name = "", int val = 0)
    {
        name = string.IsNullOrEmpty(name) ? lst.Name + "A" + num.ToString() : name;
        var sig = new SigA(num, name, lst.IsInput, lst) { Debug = lst.Debug };
        sig.SetValue(val);
        lst.SigsA.Add(num, sig);
        return sig;
    }
    public static SigS AddS(this ISigTrilist lst, int num, string name = "", string val = "")
    {
        name = string.IsNullOrEmpty(name) ? lst.Name + "S" + num.ToString() : name;
        var sig = new SigS(num, name, lst.IsInput, lst) { Debug = lst.Debug };
        sig.SetValue(val);
        lst.SigsS.Add(num, sig);
        return sig;
    }
    /// <summary>
    /// Returns a new two-byte frame. GetISCA and GetISCS do the same with four bytes, and with
    /// three bytes plus one per character.
    /// </summary>
    public static byte[] GetISCD(this bool val, int sig)
    {
        var buf = new byte[DSIG_LEN];
        SetISCD(val, sig, buf, 0);
        return buf;
    }
    public static byte[] GetISCA(this int val, int sig)
    {
        var buf = new byte[ASIG_LEN];
        SetISCA(val, sig, buf, 0);
        return buf;
    }
    public static byte[] GetISCS(this string val, int sig)
    {
        var buf = new byte[SSIG_LEN + val.Length];
        SetISCS(val, sig, buf, 0);
        return buf;
    }
    /// <summary>
    /// The first byte is 128 for true or 160 (bit 5 set) for false, OR'd with sig &gt;&gt; 7, and
    /// the second byte is the low seven bits of sig. Example from Test: signal 14 set to true gives
    /// 128, 14. Only the upper bound of 4095 is checked. Returns the number of bytes written.
    /// </summary>
    public static int SetISCD(this bool val, int sig, byte[] buf, int ix)
    {
        if (sig > MAX_DSIG)
            throw new ArgumentOutOfRangeException("sig " + sig.ToString());
        buf[ix++] = (byte)((val ? 128 : 160) | sig >> 7);
        buf[ix] = (byte)(sig & SIG2M);
        return DSIG_LEN;
    }
    /// <summary>
    /// The 16-bit value is split into bits 14–15 (moved into header bits 4–5), bits 7–13 and bits
    /// 0–6. Header bits 7 and 6 set with bit 3 clear mark the frame as analog. Example: value 233
    /// on signal 9 gives 192, 9, 1, 105.
    /// </summary>
    public static int SetISCA(this int val, int sig, byte[] buf, int ix)
    {
        if (sig > MAX_ASIG)
            throw new ArgumentOutOfRangeException("sig " + sig.ToString());
        buf[ix++] = (byte)(192 | (val & 49152) >> 10 | sig >> 7);
        buf[ix++] = (byte)(sig & SIG2M);
        buf[ix++] = (byte)((val & 16256) >> 7);
        buf[ix] = (byte)(val & SIG2M);
        return ASIG_LEN;
    }
    /// <summary>
    /// Header 200 sets bits 7, 6 and 3, which marks a string frame, and leaves bits 4–5 clear. Next
    /// comes the low-bits byte, then the characters copied by String_ext.GetBytes at ix, then the
    /// 255 terminator. For example, "AB" on signal 528 starts 204, 16 and takes 5 bytes in all.
    /// </summary>
    public static int SetISCS(this string val, int sig, byte[] buf, int ix)
    {
        if (sig > MAX_SSIG)
            throw new ArgumentOutOfRangeException("sig " + sig.ToString());
        buf[ix++] = (byte)(200 | sig >> 7);
        buf[ix++] = (byte)(sig & SIG2M);
        ix += TalraTix.String_ext.GetBytes(val, buf, 0, val.Length, ix);
        buf[ix] = 255;
        return SSIG_LEN + val.Length;
    }
    /// <summary>
    /// Writes at ix and returns the number of bytes used, so callers move their offset on by the
    /// result, as Test does when it packs frames back to back.
    /// </summary>
    public static int SetISC(this ISig sig, byte[] buf, int ix)
    {
        switch (sig.SigType)
        {
            case eSigTypeA.Bool:
                return SetISCD(((SigD)sig).Value, sig.Number, buf, ix);
            case eSigTypeA.UShort:
                return SetISCA(((SigA)sig).Value, sig.Number, buf, ix);
            case eSigTypeA.String:
                return SetISCS(((SigS)sig).Value, sig.Number, buf, ix);
            default:
                throw new Exception("unknown sig type");
        }
    }
    /// <summary>
    /// If the key is present, its signal gets the new value and is returned as ISig. A missing key
    /// produces a warning naming msg and the key, returns null and leaves the dictionary unchanged.
    /// </summary>
    public static ISig TrySetWarn<TKey, TObservable, TValue>(this IDictionary<TKey, TObservable> dict, TKey key, TValue value, string msg)
        where TObservable : ISigBase<TValue>
        where TValue : IEquatable<TValue>
    {
        if (dict.TryGetValue(key, out var sig))
        {
            sig.SetValue(value);
            return (ISig)sig;
        }
        TalraTix.AM.Warn($"{msg} not found key {key}");
        return null;
    }
    /// <summary>
    /// Decoding tests the header in this order: bit 6 clear means digital, otherwise bit 3 clear
    /// means analog, otherwise string. num joins the header's low bits with the next byte, and each
    /// type's mask then strips the flag bits. The frame length is returned even when the number is
    /// not registered (sig is then null), so a caller can keep stepping through the buffer. Any
    /// exception, including a read past the end of the buffer, is rethrown wrapped with this
    /// method's name.
    /// </summary>
    public static int GetSignalFromISC(this ISigTrilist dev, byte[] buf, int ix, out ISig sig)
    {
        try
        {
            // A valid frame start has bit 7 set in its first byte and clear in its second.
            if ((buf[ix] & 128) == 0 | (buf[ix + 1] & 128) != 0)
                throw new FormatException("invalid signal format");
            int num = buf[ix] << 7 | buf[ix + 1];
            if ((buf[ix] & 64) == 0)
            {
                num &= DSIGM;
                // The value is true when bit 5 is clear, which matches the 128 versus 160 headers
                // written by SetISCD.
                bool val = (buf[ix] & 32) == 0;
                sig = TrySetWarn<int, SigD, bool>(dev.SigsD, num, val, dev.Name + ".SigsD");
                return DSIG_LEN;
            }
            if ((buf[ix] & 8) == 0)
            {
                num &= ASIGM;
                // Rebuilds the value from header bits 4–5 (moved back to bits 14–15) and two 7-bit
                // bytes. For example, 192, 9, 1, 105 gives 1*128 + 105 = 233.
                int val = (buf[ix] & 48) << 10 | (buf[ix + 2] & SIG2M) << 7 | buf[ix + 3] & SIG2M;
                sig = TrySetWarn<int, SigA, int>(dev.SigsA, num, val, dev.Name + ".SigsA");
                return ASIG_LEN;
            }
            // String headers must have bits 4–5 clear, as SetISCS writes them.
            if ((buf[ix] & 48) != 0)
                throw new FormatException("invalid string start");
            ix += 2;
            int start = ix;
            // Scans ahead for the 255 terminator and stops after 253 bytes. The bytes from start
            // up to the terminator position are then passed to String_ext.GetString.
            for (; !(buf[ix] == 255) & ix - start < 253; ix++)
            {
            }
            if (buf[ix] != 255)
                throw new FormatException("invalid string end");
            num &= SSIGM;
            string str = TalraTix.String_ext.GetString(buf, start, ix);
            sig = TrySetWarn<int, SigS, string>(dev.SigsS, num, str, dev.Name + ".SigsS");
            return SSIG_LEN + str.Length;
        }
        catch (Exception ex)
        {
            throw new Exception("ISC_ext.GetSignalFromISC", ex);
        }
    }
    /// <summary>
    /// Encodes one signal of each type back to back into one buffer and checks the header bytes of
    /// the first two frames. It then decodes three frames from those offsets into a separate output
    /// list and compares each against its source. The loop encodes 1000 random signals, cycling
    /// through the three types and covering the full number and value ranges.
    /// </summary>
    public static void Test()
    {
        var iSigs = new SigTrilist("iSigs", true, null);
        iSigs.AddD(14, "", true);
        iSigs.AddA(9, "", 233);
        iSigs.AddS(528, "", "AB");
        var buf = new byte[250];
        int pos = 0;
        foreach (SigD sigD in iSigs.SigsD.Values)
            pos += sigD.SetISC(buf, pos);
        foreach (SigA sigA in iSigs.SigsA.Values)
            pos += sigA.SetISC(buf, pos);
        foreach (SigS sigS in iSigs.SigsS.Values)
            pos += sigS.SetISC(buf, pos);
        pos = 0;
        // Expected bytes: 128 is digital true with zero high number bits and 14 is the low part,
        // then 192 is analog with zero value bits 14–15 and zero high number bits, and 9 is the
        // low part.
        if (buf[pos++] != 128)
            throw new Exception();
        if (buf[pos++] != 14)
            throw new Exception();
        if (buf[pos++] != 192)
            throw new Exception();
        if (buf[pos++] != 9)
            throw new Exception();

        var oSigs = new SigTrilist("oSigs", false, null);
        pos = 0;
        ISig sig;
        pos += oSigs.GetSignalFromISC(buf, pos, out sig);
        if (!Sig_ext.IsEqual(sig, iSigs.SigsD[sig.Number]))
            throw new Exception();
        pos += oSigs.GetSignalFromISC(buf, pos, out sig);
        if (!Sig_ext.IsEqual(sig, iSigs.SigsA[sig.Number]))
            throw new Exception();
        pos += oSigs.GetSignalFromISC(buf, pos, out sig);
        if (!Sig_ext.IsEqual(sig, iSigs.SigsS[sig.Number]))
            throw new Exception();

        var rnd = new Random(1);
        for (int i = 0; i < 1000; i++)
        {
            ISig got;
            switch (i % 3)
            {
                case 0:
                    oSigs.SigsD.Clear();
                    var sigD = new SigD(rnd.Next(4096), "", true, null);
                    sigD.SetValue(rnd.Next(2) > 0);
                    sigD.SetISC(buf, 0);
                    oSigs.GetSignalFromISC(buf, 0, out got);
                    if (!Sig_ext.IsEqual(sigD, got))
                        throw new Exception();
                    break;
                case 1:
                    oSigs.SigsA.Clear();
                    var sigA = new SigA(rnd.Next(1024), "", true, null);
                    sigA.SetValue(rnd.Next(65536));
                    sigA.SetISC(buf, 0);
                    oSigs.GetSignalFromISC(buf, 0, out got);
                    if (!Sig_ext.IsEqual(sigA, got))
                        throw new Exception();
                    break;
                case 2:
                    oSigs.SigsS.Clear();
                    var sigS = new SigS(rnd.Next(1024), "", true, null);
                    string s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(0, rnd.Next(26));
                    sigS.SetValue(s);
                    sigS.SetISC(buf, 0);
                    oSigs.GetSignalFromISC(buf, 0, out got);
                    if (!Sig_ext.IsEqual(sigS, got))
                        throw new Exception();
                    break;
            }
        }
    }
}
