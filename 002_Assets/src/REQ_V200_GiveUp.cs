// ======================================
// Script to RENVIVIA Language Generator v3.0.0
//
// Source File: REQ_V200_GiveUp.renvivia
// 		- REQ_V200_GiveUp
//
// Namespace:	(none)
// ======================================
using System.Net;
using System.IO;
using RENVIVIA.Translator;
using RENVIVIA;

/// <summary>
/// Give-up request carrying a level number, a reason code, a transaction id and a nested in-game
/// stats message. GetLength, Save and Load all lay these out in that order after the optional ID
/// header.
/// </summary>
public sealed class REQ_V200_GiveUp : IMessage
{
    public const int nMsgID = 23967658;
    private bool bSubMessageFlag;
    public REQ_V200_GiveUp() { bSubMessageFlag = false; }

    //--- ISerializer Generic Methods (BEGIN) ---
    public override int GetID() { return nMsgID; }

    public override int GetLength()
    {
        int nLength = 0;
        if (bSubMessageFlag == false) nLength += Serializer.GetIntLength(nMsgID);
        nLength += Serializer.GetIntLength(levelNo);
        nLength += Serializer.GetIntLength(reason);
        nLength += Serializer.GetLongLength(txId);
        // The nested message's size comes from Serializer.GetMessageLength. It has to agree with
        // what SaveMessage writes for inGameStat, or the total length disagrees with the bytes
        // produced.
        nLength += Serializer.GetMessageLength(inGameStat);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveInt(stream, levelNo);
        Serializer.SaveInt(stream, reason);
        Serializer.SaveLong(stream, txId);
        // inGameStat is written last, after txId. Reordering any of these four calls needs the
        // same change in Load and GetLength.
        Serializer.SaveMessage(stream, inGameStat);
    }

    public override void Load(BinaryReader stream)
    {
        if (bSubMessageFlag == false)
        {
            int nMessageID;
            nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_V200_GiveUp.Load() - Invalid message identifier");
            }
        }
        levelNo = Serializer.LoadInt(stream);
        reason = Serializer.LoadInt(stream);
        txId = Serializer.LoadLong(stream);
        // Loads into the existing inGameStat instance instead of assigning a new one, so the field
        // must already hold an object; its initializer provides that.
        Serializer.LoadMessage(stream, inGameStat);
    }
    //--- ISerializer Generic Methods (END) ---

    //--- Message-Specific Methods (BEGIN) ---
    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
    //--- Message-Specific Methods (END) ---

    //--- Message-Specific Public Properities (BEGIN) ---
    // [f108c] - Level Abandon Reason No In-Game Data
    public int levelNo;
    // quit reason
    public int reason;
    public long txId;
    // In-game stat
    public RENVIVIAInGameStat inGameStat = new RENVIVIAInGameStat();
    //--- Message-Specific Public Properities (END) ---
};
