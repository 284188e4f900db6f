/*
 * Builds and parses a message with an error code, a level number, two short-counted lists of
 * FRIEND_LEVEL_SCORE_RANKINGINFO, and then nested flags guarding an optional cost reward. Unlike
 * message 10909, every field up to the flags is sent whatever nErrCode holds. The list entries go
 * through Serializer.SaveMessage, LoadMessage and GetMessageLength. The reward is sent only when
 * canDailyLevel and isHaveReward are both true, so GetLength, Save and Load test the same two
 * flags in the same order.
 */
using System.Net;
using System.IO;
using System.Collections.Generic;

using RENVIVIA;
using Serializer = RENVIVIA.Translator.Serializer;


public sealed class RES_PlayDailyLevelLevelMain : IMessage
{
    public const int nMsgID = 10907; 
    
    private bool bSubMessageFlag;            
    
    public int nErrCode;
    public short nLevel;
    public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
    /// <summary>
    /// Save writes this value rather than the list size, so it must equal
    /// lstFriendLevelScoreRanking.Count for Load to read back the same entries. The same holds for
    /// levelScoreRankingCount and its list.
    /// </summary>
    public short lstFriendLevelScoreRankingCount;
    public List<FRIEND_LEVEL_SCORE_RANKINGINFO> levelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
    public short levelScoreRankingCount;
    public bool canDailyLevel;
    public bool isHaveReward;
    /// <summary>
    /// Read or written only when canDailyLevel and isHaveReward are both true. Save reads its two
    /// fields in that case, so it must be set then.
    /// </summary>
    public Reward costReward;

    public RES_PlayDailyLevelLevelMain()
    {
        bSubMessageFlag = false;   
    }    
    
    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;
        
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); 
        }    
        nLength += Serializer.GetIntLength(nErrCode);
        nLength += Serializer.GetShortLength(nLevel);
        nLength += Serializer.GetShortLength(lstFriendLevelScoreRankingCount);
        for (int i = 0 ; i < lstFriendLevelScoreRanking.Count ; ++i)
        {
            nLength += Serializer.GetMessageLength(lstFriendLevelScoreRanking[i]);
        }    
        nLength += Serializer.GetShortLength(levelScoreRankingCount);
        for (int i = 0 ; i < levelScoreRanking.Count ; ++i)
        {
            nLength += Serializer.GetMessageLength(levelScoreRanking[i]);
        }    
        nLength += Serializer.GetBooleanLength(canDailyLevel);
        // The inner flag exists on the wire only when canDailyLevel is true. With canDailyLevel
        // false, one boolean is counted. With it true and isHaveReward false, two booleans are
        // counted. With both true, two booleans plus two ints are counted.
        if (canDailyLevel == true)
        {
            nLength += Serializer.GetBooleanLength(isHaveReward);
            if (isHaveReward == true)
            {
                nLength += Serializer.GetIntLength((int)costReward.rewardType);
                nLength += Serializer.GetIntLength((int)costReward.rewardAmount);
            }
        }

        return nLength;
    }

	public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); 
        }
        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveShort(stream, nLevel);
        Serializer.SaveShort(stream, lstFriendLevelScoreRankingCount);
        for ( int i = 0 ; i < lstFriendLevelScoreRanking.Count ; ++i )
        {
            Serializer.SaveMessage(stream, lstFriendLevelScoreRanking[i]);
        }
        Serializer.SaveShort(stream, levelScoreRankingCount);
        for ( int i = 0 ; i < levelScoreRanking.Count ; ++i )
        {
            Serializer.SaveMessage(stream, levelScoreRanking[i]);
        }
        Serializer.SaveBoolean(stream, canDailyLevel);
        if (canDailyLevel == true)
        {
            Serializer.SaveBoolean(stream, isHaveReward);
            if (isHaveReward == true)
            {
                // The enum and the amount are both written as ints. Load casts them back to
                // CommonRewardType and uint.
                Serializer.SaveInt(stream, (int)costReward.rewardType);
                Serializer.SaveInt(stream, (int)costReward.rewardAmount);
            }
        }

    
    }

	public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nIdentifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != nIdentifier)
            {
                throw new RENVIVIAException("RES_PlayDailyLevelLevelMain.Load() - Invalid message identifier");
            }
        }
        nErrCode = Serializer.LoadInt(stream);
        nLevel = Serializer.LoadShort(stream);
        lstFriendLevelScoreRanking.Clear();
        lstFriendLevelScoreRankingCount = Serializer.LoadShort(stream);
        // Load rebuilds each list from its count, making a new entry per element. A count of zero
        // or below reads no entries.
        for ( int i = 0 ; i < lstFriendLevelScoreRankingCount ; ++i )
        {
            FRIEND_LEVEL_SCORE_RANKINGINFO value = new FRIEND_LEVEL_SCORE_RANKINGINFO();
            Serializer.LoadMessage(stream, value);
            lstFriendLevelScoreRanking.Add(value);
        }
        levelScoreRanking.Clear();
        levelScoreRankingCount = Serializer.LoadShort(stream);
        for ( int i = 0 ; i < levelScoreRankingCount ; ++i )
        {
            FRIEND_LEVEL_SCORE_RANKINGINFO value = new FRIEND_LEVEL_SCORE_RANKINGINFO();
            Serializer.LoadMessage(stream, value);
            levelScoreRanking.Add(value);
        }
        canDailyLevel = Serializer.LoadBoolean(stream);
        // When canDailyLevel is false, isHaveReward and costReward are not read and keep whatever
        // values the instance already held. costReward is replaced only when both flags are true.
        if (canDailyLevel == true)
        {
            isHaveReward = Serializer.LoadBoolean(stream);
            if (isHaveReward == true)
            {
                costReward = new Reward();
                costReward.rewardType = (CommonRewardType)Serializer.LoadInt(stream);
                costReward.rewardAmount = (uint)Serializer.LoadInt(stream);
            }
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
}
