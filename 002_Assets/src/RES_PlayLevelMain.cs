/*
 * Converts the response for the level main screen to and from a binary stream. The response holds
 * an error code, three ushort values, and two lists of FRIEND_LEVEL_SCORE_RANKINGINFO. After the
 * optional ID header, the scalars go first. Each list then follows as a 4-byte network-order count
 * and its entries, each handled as a nested message by Serializer. The friend list always comes
 * before the server list, and Save, Load and GetLength must keep that order.
 */
using RENVIVIA;
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENVIVIA.Translator;

//  1 : AUTO GENERATED(DO NOT MODIFY THIS FILE.)
public sealed class RES_PlayLevelMain : IMessage
{
    public const  int nMsgID = 204345034;
    
    /// <summary>
    /// The error code is the first field after the header in every method.
    /// </summary>
    public int  nErrCode;
    public ushort  nPlayLevel;
    public ushort  nHeart;
    public ushort  nRemainSec;
    public List<FRIEND_LEVEL_SCORE_RANKINGINFO>  lstFriendLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
    public List<FRIEND_LEVEL_SCORE_RANKINGINFO>  lstServerLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
    
    bool bSubMessageFlag = false;
    public RES_PlayLevelMain()
    {
        bSubMessageFlag  = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (false == bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }
        nLength += Serializer.GetIntLength(nErrCode);
        nLength += Serializer.GetUShortLength(nPlayLevel);
        nLength += Serializer.GetUShortLength(nHeart);
        nLength += Serializer.GetUShortLength(nRemainSec);
        // The count prefix is a raw 4-byte int, and each entry adds whatever GetMessageLength
        // reports for it. For example, two friend entries and no server entries give header +
        // scalars + 4 + both entry lengths + 4.
        nLength += 4;//shortlen->intlen
        foreach (IMessage element in lstFriendLevelScoreRanking)
        {
            nLength += Serializer.GetMessageLength(element);
        }
        nLength += 4;//shortlen->intlen
        foreach (IMessage element in lstServerLevelScoreRanking)
        {
            nLength += Serializer.GetMessageLength(element);
        }
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if(false == bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveUShort(stream, nPlayLevel);
        Serializer.SaveUShort(stream, nHeart);
        Serializer.SaveUShort(stream, nRemainSec);
        // The count is written directly through the stream in network order, not through
        // Serializer, which is why GetLength counts it as a fixed 4.
        stream.Write(IPAddress.HostToNetworkOrder(lstFriendLevelScoreRanking.Count));//shortlen->intlen
        foreach (IMessage element in lstFriendLevelScoreRanking)
        {
            Serializer.SaveMessage(stream, element);
        }
        stream.Write(IPAddress.HostToNetworkOrder(lstServerLevelScoreRanking.Count));//shortlen->intlen
        foreach (IMessage element in lstServerLevelScoreRanking)
        {
            Serializer.SaveMessage(stream, element);
        }
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if(false == bSubMessageFlag)
        {
            int n = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (n != nMsgID)
            {
                throw new RENVIVIAException("RES_PlayLevelMain.Load() - Invalid message identifier");
            }
        }
        nErrCode = Serializer.LoadInt(stream);
        nPlayLevel = Serializer.LoadUShort(stream);
        nHeart = Serializer.LoadUShort(stream);
        nRemainSec = Serializer.LoadUShort(stream);
        // Both lists are cleared before filling so that repeated Loads on one instance do not
        // accumulate entries.
        lstFriendLevelScoreRanking.Clear();
        int nfriendLevelScoreRankingCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int pfriendLevelScoreRanking = 0; pfriendLevelScoreRanking < nfriendLevelScoreRankingCount; pfriendLevelScoreRanking++)
        {
            // A new instance is built for each entry so that list items never share state.
            // LoadMessage then fills it from the stream.
            FRIEND_LEVEL_SCORE_RANKINGINFO friendLevelScoreRanking = new FRIEND_LEVEL_SCORE_RANKINGINFO();
            Serializer.LoadMessage(stream, friendLevelScoreRanking);
            lstFriendLevelScoreRanking.Add(friendLevelScoreRanking);
        }
        lstServerLevelScoreRanking.Clear();
        // The server count is read right after the last friend entry. If a friend entry is read
        // with the wrong size, this count comes from the wrong bytes.
        int nserverLevelScoreRankingCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int pserverLevelScoreRanking = 0; pserverLevelScoreRanking < nserverLevelScoreRankingCount; pserverLevelScoreRanking++)
        {
            FRIEND_LEVEL_SCORE_RANKINGINFO serverLevelScoreRanking = new FRIEND_LEVEL_SCORE_RANKINGINFO();
            Serializer.LoadMessage(stream, serverLevelScoreRanking);
            lstServerLevelScoreRanking.Add(serverLevelScoreRanking);
        }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
};
