/*
 * Response with lobby data for an event stage: five scalar fields, two maps keyed by uint, and a
 * list of EVENT_LEVEL_SCORE_RANKING_PROFILE messages. Each collection is framed by a four-byte
 * count written through HostToNetworkOrder and followed by its entries, so GetLength adds 4 for
 * each of the three counts. Nested rewards and ranking profiles go through the Serializer message
 * calls. Load clears each collection before reading. The order (scalars, then play info, then
 * rewards, then rankings) must be identical in GetLength, Save and Load.
 */
using System;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;
using System.Collections.Generic;

public sealed class RES_V170_EventStageLobbyInfo : IMessage
{
	public const int nMsgID = 266409370;

    private bool bSubMessageFlag;

	public System.UInt64 remainTimeMills;
    public System.UInt32 myRanking;
    public System.UInt32 myPoint;
    public System.Boolean hasDivision;
    public System.UInt32 myDivisionId;
    public Dictionary<uint, uint> levelPlayInfo = new Dictionary<uint, uint>();
    public Dictionary<uint, RENVIVIAFixedReward> levelClearRewardMap = new Dictionary<uint, RENVIVIAFixedReward>();
    public List<EVENT_LEVEL_SCORE_RANKING_PROFILE> lstLevelScoreRanking = new List<EVENT_LEVEL_SCORE_RANKING_PROFILE>();

	public RES_V170_EventStageLobbyInfo()
	{
        bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
	
	public override int GetLength()
	{
		int length = 0;

		if( !bSubMessageFlag )
		{
			length += Serializer.GetIntLength(nMsgID);
		}

		length += Serializer.GetULongLength( remainTimeMills );
		length += Serializer.GetUIntLength( myRanking );
		length += Serializer.GetUIntLength( myPoint );
		length += Serializer.GetBooleanLength( hasDivision );
		length += Serializer.GetUIntLength( myDivisionId );
		// Count prefix for levelPlayInfo. Each entry then adds two uint sizes, one for the key and
		// one for the value.
		length += 4;
		foreach (KeyValuePair<uint, uint> levelScore in levelPlayInfo)
		{
			length += Serializer.GetUIntLength(levelScore.Key);
			length += Serializer.GetUIntLength(levelScore.Value);
		}
		length += 4;
		foreach (KeyValuePair<uint, RENVIVIAFixedReward> levelReward in levelClearRewardMap)
		{
			length += Serializer.GetUIntLength(levelReward.Key);
			length += Serializer.GetMessageLength(levelReward.Value);
		}
		// With an empty rankings list this section adds only the 4-byte count, which Save still
		// writes and Load still reads.
		length += 4;
		foreach( EVENT_LEVEL_SCORE_RANKING_PROFILE vItem in lstLevelScoreRanking )
		{
			length += Serializer.GetMessageLength( vItem );
		}

		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if( !bSubMessageFlag )
		{
			stream.Write( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		Serializer.SaveULong( stream, remainTimeMills);
		Serializer.SaveUInt( stream, myRanking);
		Serializer.SaveUInt( stream, myPoint);
		Serializer.SaveBoolean( stream, hasDivision );
		Serializer.SaveUInt( stream, myDivisionId);
		stream.Write(System.Net.IPAddress.HostToNetworkOrder( levelPlayInfo.Count ));
		foreach( KeyValuePair<uint, uint> levelScore in levelPlayInfo)
		{
			Serializer.SaveUInt( stream, levelScore.Key);
			Serializer.SaveUInt( stream, levelScore.Value);
		}
		stream.Write(System.Net.IPAddress.HostToNetworkOrder( levelClearRewardMap.Count ));
		foreach( KeyValuePair<uint, RENVIVIAFixedReward> levelReward in levelClearRewardMap)
		{
			Serializer.SaveUInt( stream, levelReward.Key);
			// The reward is cast to IMessage for SaveMessage. The matching read builds a fresh
			// RENVIVIAFixedReward for each entry.
			Serializer.SaveMessage( stream, (IMessage)levelReward.Value);
		}
		stream.Write(System.Net.IPAddress.HostToNetworkOrder( lstLevelScoreRanking.Count ));
		foreach( EVENT_LEVEL_SCORE_RANKING_PROFILE vItem in lstLevelScoreRanking )
		{
			Serializer.SaveMessage( stream, vItem );
		}
	}


	public override void Load(BinaryReader stream)
	{
		if( !bSubMessageFlag )
		{			
			int nRecvMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if (nRecvMsgID != RES_V170_EventStageLobbyInfo.nMsgID)
            {
				throw new RENVIVIAException("RES_V170_EventStageLobbyInfo.Load() - Invalid message identifier");
            }
		}

		remainTimeMills = Serializer.LoadULong(stream);
		myRanking = Serializer.LoadUInt(stream);
		myPoint = Serializer.LoadUInt(stream);
		hasDivision = Serializer.LoadBoolean(stream);
		myDivisionId = Serializer.LoadUInt(stream);
		levelPlayInfo.Clear();{
			// Each entry is read as key then value, the same pairs Save wrote. A repeated key
			// makes Dictionary.Add throw.
			int nSize = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			for( int i=0; i < nSize; i++)
			{
				uint levelNum = Serializer.LoadUInt(stream);
				uint score = Serializer.LoadUInt(stream);
				levelPlayInfo.Add(levelNum, score);
			}
		}
		levelClearRewardMap.Clear();{
			int nSize = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			for( int i=0; i < nSize; i++)
			{
				uint levelNum = Serializer.LoadUInt(stream);
				// A new reward object per entry, so each level's map value is a separate instance
				// and none is shared between levels.
				RENVIVIAFixedReward reward = new RENVIVIAFixedReward();
				Serializer.LoadMessage(stream, reward);
				levelClearRewardMap.Add(levelNum, reward);
			}
		}
		// The braces around each block only scope nSize, letting every collection reuse the name.
		lstLevelScoreRanking.Clear();{
			int nSize = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			for( int i=0; i < nSize; i++)
			{
				// Each profile starts empty, is filled by LoadMessage, then appended, so the list
				// keeps the order Save wrote.
				EVENT_LEVEL_SCORE_RANKING_PROFILE vItem_0 = new EVENT_LEVEL_SCORE_RANKING_PROFILE();
                Serializer.LoadMessage(stream, vItem_0);
                lstLevelScoreRanking.Add(vItem_0);
			}
		}
	}
	
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
	
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}
