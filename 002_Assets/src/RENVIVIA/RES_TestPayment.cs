/*
 * Serializes a payment reply of an order number and a goods id string. It has no error field, so
 * Load always reads both values after the optional big-endian id. Its id is one more than that of
 * REQ_TestPayment.
 */
using System.IO;
using System.Net;
using RENVIVIA.Translator;
namespace RENVIVIA { 
public sealed class RES_TestPayment : IMessage
{
	public const int nMsgID = 10541;
	private bool bSubMessageFlag; 

	public long orderNo;
	public string goodsID;

	public RES_TestPayment() 
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nSize = 0;
		if (!bSubMessageFlag)
		{
			nSize += Serializer.GetIntLength(nMsgID);
		}
				
		nSize += Serializer.GetLongLength(orderNo);
		nSize += Serializer.GetStringLength(goodsID);
		return nSize;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}
				
		// The order is orderNo then goodsID, the reverse of nothing in the request but without its
		// leading userNo.
		Serializer.SaveLong(stream, orderNo);
		Serializer.SaveString(stream, goodsID);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMessageID != nMsgID)
			{
				throw new RENVIVIAException("RES_TestPayment.Load() - Invalid message identifier");
			}
		}
		orderNo = Serializer.LoadLong(stream);
		goodsID = Serializer.LoadString(stream);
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
}
