/*
 * Serializes a string-keyed map of nested promotion messages: a count, then for each entry its
 * UTF-8 key followed by the value message. GetLength, Save and Load all visit the key before the
 * value. Load rebuilds the dictionary from scratch, with a new COMMON_PROMOTION_MASTER per entry.
 */
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// 요청	결과	응답	메시지
/// </summary>
public sealed class RES_GetPromotionList : IMessage
{
	public const int nMsgID = 80420106;
	private bool bSubMessageFlag;
	public Dictionary<string, COMMON_PROMOTION_MASTER> lstPromotion	= new Dictionary<string, COMMON_PROMOTION_MASTER>();

	public RES_GetPromotionList()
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
		// The 4 covers the Int32 entry count. Each entry then adds its key's string length and its
		// value's message length.
		nRtnLength += 4;
		foreach (KeyValuePair<string, COMMON_PROMOTION_MASTER> item in lstPromotion)
		{
			nRtnLength += Serializer.GetStringLength( item.Key, "utf-8" );
			nRtnLength += Serializer.GetMessageLength( item.Value );
		}

		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
		// Entries go out in the dictionary's enumeration order, so no particular key order is
		// implied by the stream.
		stream.Write( IPAddress.HostToNetworkOrder( lstPromotion.Count ) );
		foreach (KeyValuePair<string, COMMON_PROMOTION_MASTER> item in lstPromotion)
		{
			Serializer.SaveString( stream, item.Key, "utf-8" );
			Serializer.SaveMessage( stream, item.Value );
		}
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				throw new RENVIVIAException( "RES_GetPromotionList.Load() - Invalid message identifier" );
			}
		}
		lstPromotion.Clear();
		int count_lstPromotion = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		for (int i = 0; i < count_lstPromotion; i++)
		{
			string key = Serializer.LoadString( stream, "utf-8" );
			COMMON_PROMOTION_MASTER	item = new COMMON_PROMOTION_MASTER();
			Serializer.LoadMessage( stream, item );
			// Dictionary.Add throws if the stream repeats a key, so a duplicate key stops the load
			// partway through.
			lstPromotion.Add( key, item );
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
