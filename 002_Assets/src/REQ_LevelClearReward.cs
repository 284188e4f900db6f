// ======================================
// Script to RENVIVIA Language Generator v3.0.0
//
// Source File: REQ_LevelClearReward.renvivia
// 		- REQ_LevelClearReward
//
// Namespace:	(none)
// ======================================
using System.Net;
using System.IO;
using RENVIVIA.Translator;
using RENVIVIA;

/// <summary>
/// Request naming a user and a level. The wire order is userNo (long) then levelNo (int), and Save,
/// Load and GetLength must keep that order.
/// </summary>
public sealed class REQ_LevelClearReward : IMessage
{
    public const int nMsgID = 174522634;
    private bool bSubMessageFlag;
    public REQ_LevelClearReward() { bSubMessageFlag = false; }

    //--- ISerializer Generic Methods (BEGIN) ---
    public override int GetID() { return nMsgID; }

    public override int GetLength()
    {
        int nLength = 0;
        if (bSubMessageFlag == false) nLength += Serializer.GetIntLength(nMsgID);
        nLength += Serializer.GetLongLength(userNo);
        nLength += Serializer.GetIntLength(levelNo);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        // Sub-messages carry no id header, so the reader must already know the type; Load then
        // skips the id check as well.
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveLong(stream, userNo);
        Serializer.SaveInt(stream, levelNo);
    }

    public override void Load(BinaryReader stream)
    {
        if (bSubMessageFlag == false)
        {
            int nMessageID;
            nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A mismatch means the stream holds a different message, and nothing is read past the
            // id.
            if (nMessageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_LevelClearReward.Load() - Invalid message identifier");
            }
        }
        userNo = Serializer.LoadLong(stream);
        levelNo = Serializer.LoadInt(stream);
    }
    //--- ISerializer Generic Methods (END) ---

    //--- Message-Specific Methods (BEGIN) ---
    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
    //--- Message-Specific Methods (END) ---

    //--- Message-Specific Public Properities (BEGIN) ---
    // [f1062] - Reward First Clear of No
    public long userNo;
    // Level of No
    public int levelNo;
    //--- Message-Specific Public Properities (END) ---
};
