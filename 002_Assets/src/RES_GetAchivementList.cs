/*
 * Serializes a list of nested achievement messages as a count followed by each element, behind the
 * optional identifier header. Each element goes through Serializer's message helpers for length,
 * write and read. Load builds a fresh COMMON_PROMOTION_ACHIVEMENT for every entry before filling
 * it.
 */
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// 요청	결과	응답	메시지
/// </summary>
public sealed class RES_GetAchivementList : IMessage
{
	public const int nMsgID = 216100378;
	private bool bSubMessageFlag;
	public List<COMMON_PROMOTION_ACHIVEMENT> lstAchivement	= new List<COMMON_PROMOTION_ACHIVEMENT>();

	public RES_GetAchivementList()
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
		// Reserves 4 bytes for the Int32 element count that Save writes. Three elements cost 4
		// plus the three message lengths, while an empty list costs just 4.
		nRtnLength += 4;
		foreach (IMessage item in lstAchivement)
		{
			nRtnLength += Serializer.GetMessageLength( item );
		}

		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
		stream.Write( IPAddress.HostToNetworkOrder( lstAchivement.Count ) );
		foreach (IMessage item in lstAchivement)
		{
			Serializer.SaveMessage( stream, item );
		}
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				throw new RENVIVIAException( "RES_GetAchivementList.Load() - Invalid message identifier" );
			}
		}
		// Clearing first makes a reused instance hold only what this stream carries. A negative
		// count runs the loop zero times.
		lstAchivement.Clear();
		int count_lstAchivement = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for (int i = 0; i < count_lstAchivement; i++)
		{
			COMMON_PROMOTION_ACHIVEMENT	item = new COMMON_PROMOTION_ACHIVEMENT();
			Serializer.LoadMessage( stream, item );
			lstAchivement.Add( item );
		}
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
