/*
 * Carries sale information as a result code, an original price, a sale price, a start time and an
 * end time, serialized in that fixed order behind the optional identifier header.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// 하트	무제한	할인	기간	조회하기	응답
/// </summary>
public sealed class RES_V180_HeartSubscriptionSaleInfo : IMessage
{
	public const int nMsgID = 212492010;
	private bool bSubMessageFlag;
	public int resultCode;
	/// <summary>
	/// Both prices are uint, so neither can be negative. orgPrice is written before salePrice, so
	/// swapping the order in Save without also changing Load would exchange the two prices on the
	/// receiving side.
	/// </summary>
	public uint orgPrice;
	public uint salePrice;
	/// <summary>
	/// The start and end times travel as raw longs through SaveLong and LoadLong, and this class
	/// does no conversion to a date type.
	/// </summary>
	public long startDateTime;
	public long endDateTime;

	public RES_V180_HeartSubscriptionSaleInfo()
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
		nRtnLength += Serializer.GetIntLength( resultCode );
		nRtnLength += Serializer.GetUIntLength( orgPrice );
		nRtnLength += Serializer.GetUIntLength( salePrice );
		nRtnLength += Serializer.GetLongLength( startDateTime );
		nRtnLength += Serializer.GetLongLength( endDateTime );

		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
		Serializer.SaveInt( stream, resultCode );
		Serializer.SaveUInt( stream, orgPrice );
		Serializer.SaveUInt( stream, salePrice );
		Serializer.SaveLong( stream, startDateTime );
		Serializer.SaveLong( stream, endDateTime );
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				throw new RENVIVIAException( "RES_V180_HeartSubscriptionSaleInfo.Load() - Invalid message identifier" );
			}
		}
		// Read order mirrors Save exactly. Reading the two longs before the uints would misplace
		// every field.
		resultCode = Serializer.LoadInt( stream );
		orgPrice = Serializer.LoadUInt( stream );
		salePrice = Serializer.LoadUInt( stream );
		startDateTime = Serializer.LoadLong( stream );
		endDateTime = Serializer.LoadLong( stream );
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
