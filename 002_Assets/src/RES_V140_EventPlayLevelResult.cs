/*
 * Reads and writes a level-play result behind the optional identifier header. It has eleven scalar
 * fields: an error code, level number, score, completion flag, medal, points, reward type and
 * amount, hearts, remaining seconds and a charge flag. Field widths differ (int, ushort, uint,
 * byte, bool). GetLength, Save and Load must use the matching Serializer helper and the same
 * sequence for each field, or a reader would parse later fields from the wrong offsets.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V140_EventPlayLevelResult : IMessage
{
	public const int nMsgID = 4272554;
	private bool bSubMessageFlag;
	public int nErrCode;
	public ushort nPlayLevel;
	public uint nScore;
	public bool isComplete;
	public byte nMedal;
	public uint nClearPoint;
	public ushort nClearRewardItemType;
	public uint nClearRewardItemAmount;
	public ushort nHeart;
	/// <summary>
	/// nRemainSec is a ushort, so it spans 0 to 65535 seconds, a little over 18 hours.
	/// </summary>
	public ushort nRemainSec;
	public bool isChargeHeartAndItem;

	public RES_V140_EventPlayLevelResult()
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
		// Each helper is chosen by the field's declared type. Changing a field's type here without
		// changing Save and Load would make the computed length disagree with the bytes written.
		nRtnLength += Serializer.GetUShortLength( nPlayLevel );
		nRtnLength += Serializer.GetUIntLength( nScore );
		nRtnLength += Serializer.GetBooleanLength( isComplete );
		nRtnLength += Serializer.GetByteLength( nMedal );
		nRtnLength += Serializer.GetUIntLength( nClearPoint );
		nRtnLength += Serializer.GetUShortLength( nClearRewardItemType );
		nRtnLength += Serializer.GetUIntLength( nClearRewardItemAmount );
		nRtnLength += Serializer.GetUShortLength( nHeart );
		nRtnLength += Serializer.GetUShortLength( nRemainSec );
		nRtnLength += Serializer.GetBooleanLength( isChargeHeartAndItem );

		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
		Serializer.SaveInt( stream, nErrCode );
		Serializer.SaveUShort( stream, nPlayLevel );
		Serializer.SaveUInt( stream, nScore );
		Serializer.SaveBoolean( stream, isComplete );
		Serializer.SaveByte( stream, nMedal );
		Serializer.SaveUInt( stream, nClearPoint );
		Serializer.SaveUShort( stream, nClearRewardItemType );
		Serializer.SaveUInt( stream, nClearRewardItemAmount );
		Serializer.SaveUShort( stream, nHeart );
		Serializer.SaveUShort( stream, nRemainSec );
		Serializer.SaveBoolean( stream, isChargeHeartAndItem );
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				throw new RENVIVIAException( "RES_V140_EventPlayLevelResult.Load() - Invalid message identifier" );
			}
		}
		// Read order mirrors Save line for line, starting with nErrCode right after the header
		// check.
		nErrCode = Serializer.LoadInt( stream );
		nPlayLevel = Serializer.LoadUShort( stream );
		nScore = Serializer.LoadUInt( stream );
		isComplete = Serializer.LoadBoolean( stream );
		nMedal = Serializer.LoadByte( stream );
		nClearPoint = Serializer.LoadUInt( stream );
		nClearRewardItemType = Serializer.LoadUShort( stream );
		nClearRewardItemAmount = Serializer.LoadUInt( stream );
		nHeart = Serializer.LoadUShort( stream );
		nRemainSec = Serializer.LoadUShort( stream );
		isChargeHeartAndItem = Serializer.LoadBoolean( stream );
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
