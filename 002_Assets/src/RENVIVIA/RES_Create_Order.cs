/*
 * Encodes and decodes the reply to an order request: an error code, a goods id string and an order
 * number. Unlike the heart replies, Load reads all three fields whatever the error value is, so
 * every sender must write the full set. While the sub-message flag is clear, a big-endian message
 * id is written first and checked on read.
 */
using System.IO;
using System.Net;
using RENVIVIA.Translator;
namespace RENVIVIA { 
public sealed class RES_Create_Order : IMessage
{
	public const int nMsgID = 186371297;
	private bool bSubMessageFlag; 

	public int error;
	public string goodsId = string.Empty;
	public long orderNo;

	public RES_Create_Order() 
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
				
		nSize += Serializer.GetIntLength(error);
		nSize += Serializer.GetStringLength(goodsId);
		nSize += Serializer.GetLongLength(orderNo);
		return nSize;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}
				
		Serializer.SaveInt(stream, error);
		Serializer.SaveString(stream, goodsId);
		Serializer.SaveLong(stream, orderNo);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMessageID != nMsgID)
			{
				throw new RENVIVIAException("RES_Create_Order.Load() - Invalid message identifier");
			}
		}
		// No early return on a nonzero error here: goodsId and orderNo are always read next.
		error = Serializer.LoadInt(stream);
		goodsId = Serializer.LoadString(stream);
		orderNo = Serializer.LoadLong(stream);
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
