// ======================================
// Script to RENVIVIA Language Generator v3.0.0
//
// Source File: RES_LevelAbandon.renvivia
// 		- RES_LevelAbandon
//
// Namespace:	(none)
// ======================================
using System.Net;
using System.IO;
using RENVIVIA.Translator;
using RENVIVIA;

/// <summary>
/// Response with one result code. Its body is byte-for-byte the same as RES_V200_GiveUp's, and only
/// the id header tells them apart.
/// </summary>
public sealed class RES_LevelAbandon : IMessage
{
    public const int nMsgID = 115279834;
    private bool bSubMessageFlag;
    public RES_LevelAbandon() { bSubMessageFlag = false; }

    //--- ISerializer Generic Methods (BEGIN) ---
    public override int GetID() { return nMsgID; }

    public override int GetLength()
    {
        int nLength = 0;
        // As a sub-message there is no header, so this body alone cannot be told apart from
        // RES_V200_GiveUp's.
        if (bSubMessageFlag == false) nLength += Serializer.GetIntLength(nMsgID);
        nLength += Serializer.GetIntLength(resultCode);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveInt(stream, resultCode);
    }

    public override void Load(BinaryReader stream)
    {
        if (bSubMessageFlag == false)
        {
            int nMessageID;
            nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // Checked here because a same-shaped response with another id would otherwise load
            // without error.
            if (nMessageID != nMsgID)
            {
                throw new RENVIVIAException("RES_LevelAbandon.Load() - Invalid message identifier");
            }
        }
        resultCode = Serializer.LoadInt(stream);
    }
    //--- ISerializer Generic Methods (END) ---

    //--- Message-Specific Methods (BEGIN) ---
    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
    //--- Message-Specific Methods (END) ---

    //--- Message-Specific Public Properities (BEGIN) ---
    // [fe28a] - Level Give Up
    public int resultCode;
    //--- Message-Specific Public Properities (END) ---
};
