/*
 * Serializes one mission's state to and from a binary stream as a message with a fixed identifier:
 * type codes, progress toward a goal, completion, two level lists, a condition string and a
 * reward. GetLength, Save and Load walk the same fields in the same order, so adding, removing or
 * reordering a field means changing all three, or the reader will misalign. The private
 * sub-message flag decides whether a 4-byte identifier header leads the record. The header is
 * written and checked only when the flag is false, which is how the constructor leaves it.
 */
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RENVIVIAMissionInstance : IMessage
{
	public const int nMsgID = 91292458;
	/// <summary>
	/// False means the record stands alone and carries the header. True means it is nested inside
	/// another message, so length, write and read all skip the header.
	/// </summary>
	private bool bSubMessageFlag;
	public uint missionType;
	public uint blockType;
	public uint hyperType;
	public uint progress;
	public uint goal;
	public bool isComplete;
	public List<uint> targetLevels = new List<uint>();
	public List<uint> clearedLevels = new List<uint>();
	public uint missionLevelRangeBegin;
	public string targetLevelCondition;
	public CommonRewardType rewardTypeId;
	public uint rewardAmount;

	public RENVIVIAMissionInstance()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nRtnLength	= 0;

		if (!bSubMessageFlag)
		{
			nRtnLength += Serializer.GetIntLength( nMsgID );
		}
		nRtnLength += Serializer.GetUIntLength( missionType );
		nRtnLength += Serializer.GetUIntLength( blockType );
		nRtnLength += Serializer.GetUIntLength( hyperType );
		nRtnLength += Serializer.GetUIntLength( progress );
		nRtnLength += Serializer.GetUIntLength( goal );
		nRtnLength += Serializer.GetBooleanLength( isComplete );
		nRtnLength += Serializer.GetUIntLength( missionLevelRangeBegin );
		nRtnLength += Serializer.GetStringLength( targetLevelCondition, "utf-8" );
		// These 4 bytes match the Int32 count that Save writes before each list. With 2 target
		// levels, this list costs 4 plus two uint lengths, and an empty list still costs 4.
		nRtnLength += 4;
		foreach (uint item in targetLevels)
		{
			nRtnLength += Serializer.GetUIntLength( item );
		}
		nRtnLength += 4;
		foreach (uint item in clearedLevels)
		{
			nRtnLength += Serializer.GetUIntLength( item );
		}
		nRtnLength += Serializer.GetUIntLength( (uint)rewardTypeId );
		nRtnLength += Serializer.GetUIntLength( rewardAmount );

		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
		Serializer.SaveUInt( stream, missionType );
		Serializer.SaveUInt( stream, blockType );
		Serializer.SaveUInt( stream, hyperType );
		Serializer.SaveUInt( stream, progress );
		Serializer.SaveUInt( stream, goal );
		Serializer.SaveBoolean( stream, isComplete );
		Serializer.SaveUInt( stream, missionLevelRangeBegin );
		Serializer.SaveString( stream, targetLevelCondition, "utf-8" );
		stream.Write( IPAddress.HostToNetworkOrder( targetLevels.Count ) );
		foreach (uint item in targetLevels)
		{
			Serializer.SaveUInt( stream, item );
		}
		stream.Write( IPAddress.HostToNetworkOrder( clearedLevels.Count ) );
		foreach (uint item in clearedLevels)
		{
			Serializer.SaveUInt( stream, item );
		}
		Serializer.SaveUInt( stream, (uint)rewardTypeId );
		Serializer.SaveUInt( stream, rewardAmount );
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				throw new RENVIVIAException( "RENVIVIAMissionInstance.Load() - Invalid message identifier" );
			}
		}
		missionType = Serializer.LoadUInt( stream );
		blockType = Serializer.LoadUInt( stream );
		hyperType = Serializer.LoadUInt( stream );
		progress = Serializer.LoadUInt( stream );
		goal = Serializer.LoadUInt( stream );
		isComplete = Serializer.LoadBoolean( stream );
		missionLevelRangeBegin = Serializer.LoadUInt( stream );
		targetLevelCondition = Serializer.LoadString( stream, "utf-8" );
		// Clearing first makes loading into a reused instance replace the earlier levels rather
		// than add to them. A zero or negative count leaves the list empty.
		targetLevels.Clear();
		int count_targetLevels = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for (int i = 0; i < count_targetLevels; i++)
		{
			uint item = Serializer.LoadUInt( stream );
			targetLevels.Add( item );
		}
		clearedLevels.Clear();
		int count_clearedLevels = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for (int i = 0; i < count_clearedLevels; i++)
		{
			uint item = Serializer.LoadUInt( stream );
			clearedLevels.Add( item );
		}
		// The raw uint is cast to the enum without a range check, so codes the enum does not name
		// still load.
		rewardTypeId = (CommonRewardType)Serializer.LoadUInt( stream );
		rewardAmount = Serializer.LoadUInt( stream );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag	= bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
