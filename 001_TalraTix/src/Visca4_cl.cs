namespace TalraTix;

/// <summary>
/// VISCA API can be found here:https://support.sony-europe.com/dl/92513798/
/// Positions are filled in when QPTZ() called.
/// Outgoing is transmitted to TX_cb.
/// This can then be directed to the VISCA UDP session.
/// Session recieves and calls Visca4_cl.Visca_RX()
/// which checks VISCA 4, filling in PanPos/TiltPos/ZoomPos.
/// </summary>
public class Visca4_cl
{
    public SPS_del? TX_cb { get; set; } // NB. Use either a SPS_Del or SPS_cl. Crestron gets confused in SIMPL whether it is a function or class.
    public event EventHandler PositionUpdated;
    ushort _visca_id;
    public ushort ID => ViscaID;
    /// <summary>
    /// ID_addr is one char, 0x80|id: the command address byte.
    /// </summary>
    public ushort ViscaID { get => _visca_id; set { _visca_id = value; ID_addr = new string((char)(0x80 | _visca_id), 1); } }
    public string ID_addr { get; private set; }
    byte addrTX => (byte)(ViscaID | 128);
    /// <summary>
    /// Replies come from id&lt;&lt;4|0x80, so id 1 expects 0x90.
    /// </summary>
    byte addrRX => (byte)(ViscaID << 4 | 128);
    public ushort IsViscaIP = 0; // 1 for VISCA over IP: an 8 byte header (payload type, length, sequence) is put before the data
    public UInt32 Sequence = 0;

    const byte VISCA_BCMD = 0x00;
    const byte VISCA_BINQ = 0x10;
    const byte VISCA_BREP = 0x11;
    const ushort u0 = 0, u1 = 1;

    /* RX handling */
    uint QPTZ_seq = 0;              // Expected responses from sequence
    public ushort PanPos;
    public ushort TiltPos;
    public ushort ZoomPos;
    public ushort PosValid;
    DateTime QPTZ_expires = DateTime.MinValue;  // Time beyond which are not valid

    public Visca4_cl()
    {
        ViscaID = 1;
    }

    public UInt32 TXVisca(ushort fun, string tx)
    {
        // Only VISCA_BINQ marks an inquiry.
        string t = GetTXVisca((ushort)(fun == VISCA_BINQ ? 1 : 0), tx);
        doTX(t);
        return Sequence;
    }
    string GetTX(ushort isInquiry, params int[] chars)
       => GetTXVisca(isInquiry, new string(chars.Select(x => (char)x).ToArray()));
    public string GetCamSet(ushort num) => GetTX(u0, 0x81, 0x01, 0x04, 0x3F, 0x01, num, 0xFF);
    public string GetCamRecall(ushort num) => GetTX(u0, 0x81, 0x01, 0x04, 0x3F, 0x02, num, 0xFF);

    /// <summary>
    /// Creates the string to transmit. Depending on ViscaIP will add a header onto the start or not.
    /// The address byte of tx is replaced with ID_addr.
    /// </summary>
    /// <param name="tx"></param>
    public string GetTXVisca(ushort isInquiry, string tx)
    {
         try
        {
            // A command clears QPTZ_expires, so a pending position reply is no longer accepted.
            QPTZ_expires = isInquiry > u0 ? QPTZ_expires : DateTime.MinValue;
            Sequence++;
            // IP header: payload type 0x01 plus 0x10 (inquiry) or 0x00 (command), a length byte,
            // then the sequence big-endian in bytes 4..7. A 5-byte message becomes 13 chars. buf
            // limits the message to 22 chars.
            if (IsViscaIP > u0)
            {
                buf[0] = (char)u1;
                buf[1] = (char)(isInquiry > u0 ? VISCA_BINQ : VISCA_BCMD);
                buf[2] = (char)u0;
                buf[3] = (char)tx.Length;
                buf[4] = (char)(Sequence >> 24 & 255);
                buf[5] = (char)(Sequence >> 16 & 255);
                buf[6] = (char)(Sequence >> 8 & 255);
                buf[7] = (char)(Sequence & 255);
                buf[8] = ID_addr[u0];
                // Skips the caller's address byte, since ID_addr was already written at index 8.
                tx.CopyTo(1, buf, 9, tx.Length - 1);
                return new string(buf, 0, tx.Length + 8);
            }

            return tx[u0] == ID_addr[u0] ? tx : ID_addr + tx.Substring(1);
        }
        catch (Exception ex) { AM.Ex(ex, "TXVisca " + tx.Length); }
        // On failure an empty string is returned and still passed to doTX.
        return "";
    }
    void _tx(char fun, params byte[] tx)
        => doTX(GetTXVisca((ushort)(fun == VISCA_BINQ ? 1 : 0), tx.GetString()));
    readonly char[] buf = new char[30];      // Improve on garbage collection
    /// <summary>
    /// Sent asynchronously, and nothing is sent while TX_cb is null.
    /// </summary>
    public void doTX(string tx) => AM.Task(tx, o => TX_cb?.Invoke(u0, o), ToString() + ".TX");

    /* Send Moves around */
    public ushort PanSpeed = 3;
    public ushort TiltSpeed = 3;
    public void RLDU(ushort rl, ushort du)
        => _tx((char)VISCA_BCMD, addrTX, (byte)0x01, (byte)0x06, (byte)0x01, (byte)PanSpeed, (byte)TiltSpeed,
                (byte)(rl != u0 ? rl : 0x03), (byte)(du != u0 ? du : 0x03), (byte)0xFF);
    /* Inquiries */
    public void QPTZ()
    {
        PosValid = PanPos = TiltPos = ZoomPos = u0;
        // The position reply is accepted only within one second.
        QPTZ_expires = DateTime.Now.AddSeconds(1);
        // Sequence+1 because GetTXVisca increments Sequence before sending.
        QPTZ_seq = Sequence + 1;
        _tx((char)VISCA_BINQ, addrTX, 0x09, 0x06, 0x12, 0xFF);
    }

    /* RX processing */
    public void Visca_RX(string rx)  // RX Brings back the host address (RX) with the same sequence number.
    {
        try
        {
            var ok = QPTZ_expires >= DateTime.Now;
            int i = u0;
            UInt32 seq = u0;
            if (IsViscaIP != u0)
            {
                i = 8;
                seq = rx.GetUInt32(4);
                // Over IP the reply must carry the inquiry's sequence and payload type 0x01 0x11.
                ok &= seq == QPTZ_seq && rx[u0] == u1 && rx[u1] == VISCA_BREP;
            }
            ok &= rx[i] == addrRX;
            if (ok)
                switch (rx.Length - i)
                {
                    case 7:
                        ZoomPos = getPos(rx, i + 2);
                        break;
                    case 11:
                        PanPos = getPos(rx, i + 2);
                        TiltPos = getPos(rx, i + 6);
                        PosValid = u1;
                        PositionUpdated?.Invoke(this, EventArgs.Empty);
                        break;
                }

        }
        catch (Exception ex) { AM.Ex(ex, ToString() + ".RX"); }
    }
    /// <summary>
    /// Each of the four bytes carries one nibble, so 0x01 0x02 0x03 0x04 decodes to 0x1234.
    /// </summary>
    ushort getPos(string rx, int pos) => (ushort)((rx[pos] & 0x0F) << 12 | (rx[pos + 1] & 0x0F) << 8 | (rx[pos + 2] & 0x0F) << 4 | rx[pos + 3] & 0x0F);
    /// <summary>
    /// Inverse of getPos: it writes one nibble per byte.
    /// </summary>
    void setPos(char[] tx, int pos, ushort val)
    {
        tx[pos] = (char)((val >> 12) & 0x0F);
        tx[pos + 1] = (char)((val >> 8) & 0x0F);
        tx[pos + 2] = (char)((val >> 4) & 0x0F);
        tx[pos + 3] = (char)((val) & 0x0F);
    }
    public override string ToString() => $"Visca_cl[{ViscaID}]";
}
