/*
 * Has the same wire layout as REQ_Create_Order (userNo, goodsID, goodsCount) but uses its own
 * message id. While the flag is clear, Load therefore rejects streams written by REQ_Create_Order
 * even though the field bytes are shaped alike. Length, write and read follow one field order,
 * which must stay identical across the three methods.
 */
using System.IO;
using System.Net;
using RENVIVIA.Translator;
namespace RENVIVIA { 
public sealed class REQ_Create_Order_V236 : IMessage
{
	public const int nMsgID = 10670;
	private bool bSubMessageFlag; 

	public long userNo;
	public string goodsID;
	public int goodsCount;

	public REQ_Create_Order_V236() 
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
				
		nSize += Serializer.GetLongLength(userNo);
		nSize += Serializer.GetStringLength(goodsID);
		nSize += Serializer.GetIntLength(goodsCount);
		return nSize;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}
				
		Serializer.SaveLong(stream, userNo);
		// goodsID goes through the SaveString overload without an encoding argument, and Load
		// reads it with the matching LoadString overload; both sides must keep using the same
		// overload.
		Serializer.SaveString(stream, goodsID);
		Serializer.SaveInt(stream, goodsCount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMessageID != nMsgID)
			{
				throw new RENVIVIAException("REQ_Create_Order_V236.Load() - Invalid message identifier");
			}
		}
		userNo = Serializer.LoadLong(stream);
		goodsID = Serializer.LoadString(stream);
		goodsCount = Serializer.LoadInt(stream);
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
