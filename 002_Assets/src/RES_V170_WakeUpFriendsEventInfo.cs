/*
 * Response for an invite-based event: a map from uint goal to RENVIVIAFixedReward, the current
 * invite count, a default reward, and two lists of UTF-8 strings. The wire order is the goal map,
 * then the count, then the default reward and the two lists. This differs from the declaration
 * order, and GetLength, Save and Load all follow the wire order. Each collection carries a
 * four-byte count prefix converted with HostToNetworkOrder. Load clears the map and both lists
 * first but fills defaultReward in place.
 */
using System;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;
using System.Collections.Generic;

public sealed class RES_V170_WakeUpFriendsEventInfo : IMessage
{
	public const int nMsgID = 221687226;

    private bool bSubMessageFlag;

	public System.UInt32 currentInviteCount;
    public Dictionary<uint, RENVIVIAFixedReward> rewardOfGoals = new Dictionary<uint, RENVIVIAFixedReward>();
    public RENVIVIAFixedReward defaultReward = new RENVIVIAFixedReward();
    public List<string> alreadyInvitedFriends = new List<string>();
    public List<string> recentlyActiveFriends = new List<string>();

	public RES_V170_WakeUpFriendsEventInfo()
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

		// Four bytes for the goal count, present even with no goals. Each goal then adds its key
		// size plus its nested reward's length.
		length += 4;
		foreach (KeyValuePair<uint, RENVIVIAFixedReward> milestone in rewardOfGoals)
		{
			length += Serializer.GetUIntLength(milestone.Key);
			length += Serializer.GetMessageLength(milestone.Value);
		}
		// Summed after the map to mirror Save, which writes currentInviteCount only after all
		// goals.
		length += Serializer.GetUIntLength( currentInviteCount );
		length += Serializer.GetMessageLength( defaultReward );
		length += 4;
		// Each string is sized with the same utf-8 name Save and Load use, and an empty list costs
		// only its count.
		foreach( string vItem in alreadyInvitedFriends )
		{
			length += Serializer.GetStringLength( vItem, "utf-8" );
		}
		length += 4;
		foreach( string vItem in recentlyActiveFriends )
		{
			length += Serializer.GetStringLength( vItem, "utf-8" );
		}

		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if( !bSubMessageFlag )
		{
			stream.Write( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		stream.Write(System.Net.IPAddress.HostToNetworkOrder( rewardOfGoals.Count ));
		foreach (KeyValuePair<uint, RENVIVIAFixedReward> milestone in rewardOfGoals)
		{
			Serializer.SaveUInt( stream, milestone.Key);
			Serializer.SaveMessage( stream, (IMessage)milestone.Value);
		}
		Serializer.SaveUInt( stream, currentInviteCount);
		Serializer.SaveMessage( stream, defaultReward );
		stream.Write(System.Net.IPAddress.HostToNetworkOrder( alreadyInvitedFriends.Count ));
		foreach( string vItem in alreadyInvitedFriends )
		{
			Serializer.SaveString( stream, vItem, "utf-8" );
		}
		stream.Write(System.Net.IPAddress.HostToNetworkOrder( recentlyActiveFriends.Count ));
		foreach( string vItem in recentlyActiveFriends )
		{
			Serializer.SaveString( stream, vItem, "utf-8" );
		}
	}


	public override void Load(BinaryReader stream)
	{
		if( !bSubMessageFlag )
		{			
			int nRecvMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if (nRecvMsgID != RES_V170_WakeUpFriendsEventInfo.nMsgID)
            {
				throw new RENVIVIAException("RES_V170_WakeUpFriendsEventInfo.Load() - Invalid message identifier");
            }
		}

		rewardOfGoals.Clear();{
			int nSize = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			for( int i=0; i < nSize; i++)
			{
				// The key is read before the reward is constructed and filled, matching Save's
				// key-then-message order. A duplicate key makes Dictionary.Add throw.
				KeyValuePair<uint, RENVIVIAFixedReward> milestone = new KeyValuePair<uint, RENVIVIAFixedReward>(Serializer.LoadUInt(stream), new RENVIVIAFixedReward());
				Serializer.LoadMessage(stream, milestone.Value);
				rewardOfGoals.Add(milestone.Key, milestone.Value);
			}
		}
		currentInviteCount = Serializer.LoadUInt(stream);
		// defaultReward is filled in place rather than replaced, so the field keeps referring to
		// the object created with this instance.
		Serializer.LoadMessage(stream, defaultReward);
		alreadyInvitedFriends.Clear();{
			// A zero or negative count leaves the list empty because the loop body never runs.
			int nSize = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			for( int i=0; i < nSize; i++)
			{
				string FriendUserId = Serializer.LoadString(stream, "utf-8");
				alreadyInvitedFriends.Add( FriendUserId );
			}
		}
		recentlyActiveFriends.Clear();{
			int nSize = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			for( int i=0; i < nSize; i++)
			{
				string FriendUserId = Serializer.LoadString(stream, "utf-8");
				recentlyActiveFriends.Add( FriendUserId );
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
