/*
 * Serializes a stage reward response: an error code, a user number, a reward type and amount, and
 * a ruby count, in a fixed order after the optional identifier header. The reward type travels as
 * a plain uint rather than as the CommonRewardType enum used by RENVIVIAMissionInstance, so no
 * cast happens on load.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V140_EventStageReward : IMessage
{
	/// <summary>
	/// Differs from REQ_V140_EventStageReward's identifier, so request bytes and response bytes
	/// cannot be loaded into each other without Load throwing.
	/// </summary>
	public const int nMsgID = 141612234;
	private bool bSubMessageFlag;
	public int nErrCode;
	public long nUserNo;
	public uint nCommonRewardType;
	public uint nRewardAmount;
	public uint nRuby;

	public RES_V140_EventStageReward()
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
		nRtnLength += Serializer.GetIntLength( nErrCode );
		nRtnLength += Serializer.GetLongLength( nUserNo );
		nRtnLength += Serializer.GetUIntLength( nCommonRewardType );
		nRtnLength += Serializer.GetUIntLength( nRewardAmount );
		nRtnLength += Serializer.GetUIntLength( nRuby );

		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
		Serializer.SaveInt( stream, nErrCode );
		Serializer.SaveLong( stream, nUserNo );
		Serializer.SaveUInt( stream, nCommonRewardType );
		Serializer.SaveUInt( stream, nRewardAmount );
		Serializer.SaveUInt( stream, nRuby );
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				throw new RENVIVIAException( "RES_V140_EventStageReward.Load() - Invalid message identifier" );
			}
		}
		nErrCode = Serializer.LoadInt( stream );
		// nUserNo is read by LoadLong to pair with SaveLong in Save, so both calls must change
		// together if the field's width changes.
		nUserNo = Serializer.LoadLong( stream );
		nCommonRewardType = Serializer.LoadUInt( stream );
		nRewardAmount = Serializer.LoadUInt( stream );
		nRuby = Serializer.LoadUInt( stream );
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
