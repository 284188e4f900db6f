// ======================================
// Script to RENVIVIA Language Generator v3.0.0
//
// Source File: REQ_LevelClearRewardList.renvivia
// 		- REQ_LevelClearRewardList
//
// Namespace:	(none)
// ======================================
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA.Translator;
using RENVIVIA;

/// <summary>
/// Request with only a user number. Top-level, it is the id header followed by one long; as a
/// sub-message, just the long.
/// </summary>
public sealed class REQ_LevelClearRewardList : IMessage
{
    public const int nMsgID = 150310618;
    private bool bSubMessageFlag;
    public REQ_LevelClearRewardList() { bSubMessageFlag = false; }

    //--- ISerializer Generic Methods (BEGIN) ---
    public override int GetID() { return nMsgID; }

    public override int GetLength()
    {
        int nLength = 0;
        if (bSubMessageFlag == false) nLength += Serializer.GetIntLength(nMsgID);
        nLength += Serializer.GetLongLength(userNo);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveLong(stream, userNo);
    }

    public override void Load(BinaryReader stream)
    {
        if (bSubMessageFlag == false)
        {
            int nMessageID;
            nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID)
            {
                // An unexpected id throws before userNo is read, leaving the stream just past the
                // four id bytes.
                throw new RENVIVIAException("REQ_LevelClearRewardList.Load() - Invalid message identifier");
            }
        }
        // There is no length prefix or terminator, so the reader must know the message ends after
        // this long.
        userNo = Serializer.LoadLong(stream);
    }
    //--- ISerializer Generic Methods (END) ---

    //--- Message-Specific Methods (BEGIN) ---
    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
    //--- Message-Specific Methods (END) ---

    //--- Message-Specific Public Properities (BEGIN) ---
    // [f1062] - Clear Reward List of No
    public long userNo;
    //--- Message-Specific Public Properities (END) ---
};
