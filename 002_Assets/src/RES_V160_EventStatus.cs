/*
 * Response reporting which sale-type events are active: eight booleans followed by two lists of
 * CommonRewardType values. Each list is encoded as a four-byte count converted with
 * HostToNetworkOrder, then one integer per element. GetLength therefore adds 4 per list before the
 * item sizes. Save and Load must keep the same boolean order and the sale-before-bonus list order,
 * since the stream carries no field labels. Load clears both lists before filling them, so an
 * instance can be loaded repeatedly without keeping earlier items.
 */
using System;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;
using System.Collections.Generic;

public sealed class RES_V160_EventStatus : IMessage
{
	public const int nMsgID = 168907930;

    private bool bSubMessageFlag;

	public System.Boolean isEnableCashBackEvent;
    public System.Boolean isEnableItemDiscountEvent;
    public System.Boolean isEnableItemBonusEvent;
    public System.Boolean isEnableOvenChanceEvent;
    public System.Boolean isEnableOvenDiscountEvent;
    public System.Boolean isEnableHeartDiscountEvent;
    public System.Boolean isEnableHeartTimeGoodsEvent;
    public System.Boolean isEnableLinePOPCollaboEvent;
    public List<CommonRewardType> onSaleEventItemIds = new List<CommonRewardType>();
    public List<CommonRewardType> onBonusEventItemIds = new List<CommonRewardType>();

	public RES_V160_EventStatus()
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

		length += Serializer.GetBooleanLength( isEnableCashBackEvent );
		length += Serializer.GetBooleanLength( isEnableItemDiscountEvent );
		length += Serializer.GetBooleanLength( isEnableItemBonusEvent );
		length += Serializer.GetBooleanLength( isEnableOvenChanceEvent );
		length += Serializer.GetBooleanLength( isEnableOvenDiscountEvent );
		length += Serializer.GetBooleanLength( isEnableHeartDiscountEvent );
		length += Serializer.GetBooleanLength( isEnableHeartTimeGoodsEvent );
		length += Serializer.GetBooleanLength( isEnableLinePOPCollaboEvent );
		// The 4 is the list count that Save writes with BinaryWriter.Write(int). It is added even
		// for an empty list; for example, two sale items give 4 plus two GetIntLength results for
		// this section.
		length += 4;
		foreach( CommonRewardType nItem in onSaleEventItemIds )
		{
			length += Serializer.GetIntLength((int)nItem);
		}
		length += 4;
		foreach( CommonRewardType nItem in onBonusEventItemIds )
		{
			length += Serializer.GetIntLength((int)nItem);
		}

		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if( !bSubMessageFlag )
		{
			stream.Write( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		Serializer.SaveBoolean( stream, isEnableCashBackEvent );
		Serializer.SaveBoolean( stream, isEnableItemDiscountEvent );
		Serializer.SaveBoolean( stream, isEnableItemBonusEvent );
		Serializer.SaveBoolean( stream, isEnableOvenChanceEvent );
		Serializer.SaveBoolean( stream, isEnableOvenDiscountEvent );
		Serializer.SaveBoolean( stream, isEnableHeartDiscountEvent );
		Serializer.SaveBoolean( stream, isEnableHeartTimeGoodsEvent );
		Serializer.SaveBoolean( stream, isEnableLinePOPCollaboEvent );
		// The count is written directly instead of through Serializer, using HostToNetworkOrder to
		// match the NetworkToHostOrder read in Load.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder( onSaleEventItemIds.Count ));
		foreach( CommonRewardType nItem in onSaleEventItemIds )
		{
			// Each enum value goes on the wire as its underlying int, which is also what GetLength
			// measures.
			Serializer.SaveInt( stream, (int)nItem);
		}
		stream.Write(System.Net.IPAddress.HostToNetworkOrder( onBonusEventItemIds.Count ));
		foreach( CommonRewardType nItem in onBonusEventItemIds )
		{
			Serializer.SaveInt( stream, (int)nItem);
		}
	}


	public override void Load(BinaryReader stream)
	{
		if( !bSubMessageFlag )
		{			
			int nRecvMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if (nRecvMsgID != RES_V160_EventStatus.nMsgID)
            {
				throw new RENVIVIAException("RES_V160_EventStatus.Load() - Invalid message identifier");
            }
		}

		isEnableCashBackEvent = Serializer.LoadBoolean(stream);
		isEnableItemDiscountEvent = Serializer.LoadBoolean(stream);
		isEnableItemBonusEvent = Serializer.LoadBoolean(stream);
		isEnableOvenChanceEvent = Serializer.LoadBoolean(stream);
		isEnableOvenDiscountEvent = Serializer.LoadBoolean(stream);
		isEnableHeartDiscountEvent = Serializer.LoadBoolean(stream);
		isEnableHeartTimeGoodsEvent = Serializer.LoadBoolean(stream);
		isEnableLinePOPCollaboEvent = Serializer.LoadBoolean(stream);
		// Clearing first keeps items from an earlier Load out of the result. The braces only scope
		// nSize so the next block can reuse the name.
		onSaleEventItemIds.Clear();{
			int nSize = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			// A zero or negative count makes the loop run no times and leaves the list empty.
			for( int i=0; i < nSize; i++)
			{
				// The cast back to CommonRewardType does not check that the int names a defined
				// member, so any value read is stored as is.
				CommonRewardType Item_0 = (CommonRewardType)Serializer.LoadInt(stream);
				onSaleEventItemIds.Add( Item_0 );
			}
		}
		onBonusEventItemIds.Clear();{
			int nSize = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			for( int i=0; i < nSize; i++)
			{
				CommonRewardType Item_0 = (CommonRewardType)Serializer.LoadInt(stream);
				onBonusEventItemIds.Add( Item_0 );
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
