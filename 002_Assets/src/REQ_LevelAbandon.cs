// ======================================
// Script to RENVIVIA Language Generator v3.0.0
//
// Source File: REQ_LevelAbandon.renvivia
// 		- REQ_LevelAbandon
//
// Namespace:	(none)
// ======================================
using System.Net;
using System.IO;
using RENVIVIA.Translator;
using RENVIVIA;

/// <summary>
/// Request carrying a level number and a reason code. GetLength, Save and Load walk the same fields
/// in the same order (optional ID header, levelNo, reason), so a Save followed by a Load restores
/// both values.
/// </summary>
public sealed class REQ_LevelAbandon : IMessage
{
    public const int nMsgID = 73805914;
    private bool bSubMessageFlag;
    public REQ_LevelAbandon() { bSubMessageFlag = false; }

    //--- ISerializer Generic Methods (BEGIN) ---
    public override int GetID() { return nMsgID; }

    public override int GetLength()
    {
        int nLength = 0;
        // The ID header counts only while bSubMessageFlag is false, as in Save and Load. The
        // writer and the reader must use the same flag setting, or every later field shifts by the
        // header's size.
        if (bSubMessageFlag == false) nLength += Serializer.GetIntLength(nMsgID);
        nLength += Serializer.GetIntLength(levelNo);
        nLength += Serializer.GetIntLength(reason);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        // BinaryWriter writes little-endian, so HostToNetworkOrder first swaps the bytes on
        // little-endian hosts and the ID goes out big-endian. For example, 0x01020304 is written
        // as bytes 01 02 03 04.
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveInt(stream, levelNo);
        Serializer.SaveInt(stream, reason);
    }

    public override void Load(BinaryReader stream)
    {
        if (bSubMessageFlag == false)
        {
            int nMessageID;
            nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // The throw happens after the four ID bytes have been consumed, so levelNo and reason
            // stay unread.
            if (nMessageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_LevelAbandon.Load() - Invalid message identifier");
            }
        }
        levelNo = Serializer.LoadInt(stream);
        reason = Serializer.LoadInt(stream);
    }
    //--- ISerializer Generic Methods (END) ---

    //--- Message-Specific Methods (BEGIN) ---
    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
    //--- Message-Specific Methods (END) ---

    //--- Message-Specific Public Properities (BEGIN) ---
    // [fe28a] - Level Give Up
    public int levelNo;
    public int reason;
    //--- Message-Specific Public Properities (END) ---
};
