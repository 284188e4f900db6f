/*
 * Carries a request holding two user numbers, userNo and friendNo, and converts it to and from
 * bytes through BinaryWriter and BinaryReader. GetLength, Save and Load walk the same fields in
 * the same order. While the sub-message flag is clear, a message id goes in front of the fields.
 */
using System.IO;
using System.Net;
using RENVIVIA.Translator;
namespace RENVIVIA { 
public sealed class REQ_AskForHeart : IMessage
{
	public const int nMsgID = 10070;
	private bool bSubMessageFlag; 

	public long userNo;
	public long friendNo;

	public REQ_AskForHeart() 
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
		nSize += Serializer.GetLongLength(friendNo);
		return nSize;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// HostToNetworkOrder turns the id big-endian, so the four bytes BinaryWriter writes
			// come out most significant first, and Load undoes this with NetworkToHostOrder.
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}
				
		Serializer.SaveLong(stream, userNo);
		Serializer.SaveLong(stream, friendNo);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMessageID != nMsgID)
			{
				throw new RENVIVIAException("REQ_AskForHeart.Load() - Invalid message identifier");
			}
		}
		userNo = Serializer.LoadLong(stream);
		friendNo = Serializer.LoadLong(stream);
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
