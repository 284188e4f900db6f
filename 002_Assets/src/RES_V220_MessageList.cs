/*
 * Reads and writes a message list response with a result code, three lists of MAILINFO_V220
 * entries for gift, normal and friend messages, and two final bytes, getHeartMaxNum and
 * getHeartNum. Each list is sent as a 4-byte big-endian count followed by its entries, and the
 * lists appear in that fixed order in GetLength, Save and Load. The two byte fields are declared
 * before the lists but are sent after them, so the order of the declarations does not describe the
 * wire layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V220_MessageList : IMessage
{
	public const int nMsgID = 10251;

	private bool bSubMessageFlag;

	public int resultCode;

	public byte getHeartMaxNum;

	public byte getHeartNum;

	public List<MAILINFO_V220> giftMessageList = new List<MAILINFO_V220>();

	public List<MAILINFO_V220> normalMessageList = new List<MAILINFO_V220>();

	public List<MAILINFO_V220> friendMessageList = new List<MAILINFO_V220>();

	public RES_V220_MessageList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 10251;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!bSubMessageFlag)
		{
			num += Serializer.GetIntLength(10251);
		}
		num += Serializer.GetIntLength(resultCode);
		// Even with all three lists empty, the three count prefixes still add 12 bytes between
		// resultCode and the heart bytes.
		num += 4;
		foreach (MAILINFO_V220 giftMessage in giftMessageList)
		{
			num += Serializer.GetMessageLength(giftMessage);
		}
		num += 4;
		foreach (MAILINFO_V220 normalMessage in normalMessageList)
		{
			num += Serializer.GetMessageLength(normalMessage);
		}
		num += 4;
		foreach (MAILINFO_V220 friendMessage in friendMessageList)
		{
			num += Serializer.GetMessageLength(friendMessage);
		}
		num += Serializer.GetByteLength(getHeartMaxNum);
		return num + Serializer.GetByteLength(getHeartNum);
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(10251));
		}
		Serializer.SaveInt(stream, resultCode);
		// Each count is taken from its list at write time, so entries added after GetLength was
		// called make that computed size out of date.
		stream.Write(IPAddress.HostToNetworkOrder(giftMessageList.Count));
		foreach (MAILINFO_V220 giftMessageList2 in giftMessageList)
		{
			Serializer.SaveMessage(stream, giftMessageList2);
		}
		stream.Write(IPAddress.HostToNetworkOrder(normalMessageList.Count));
		foreach (MAILINFO_V220 normalMessageList2 in normalMessageList)
		{
			Serializer.SaveMessage(stream, normalMessageList2);
		}
		stream.Write(IPAddress.HostToNetworkOrder(friendMessageList.Count));
		foreach (MAILINFO_V220 friendMessageList2 in friendMessageList)
		{
			Serializer.SaveMessage(stream, friendMessageList2);
		}
		// The heart bytes are written last and read last, so moving them ahead of the lists would
		// need the same move in GetLength and Load.
		Serializer.SaveByte(stream, getHeartMaxNum);
		Serializer.SaveByte(stream, getHeartNum);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 10251)
			{
				throw new RENVIVIAException("RES_V220_MessageList.Load() - Invalid message identifier");
			}
		}
		resultCode = Serializer.LoadInt(stream);
		giftMessageList.Clear();
		int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < num2; i++)
		{
			MAILINFO_V220 mAILINFO_V = new MAILINFO_V220();
			Serializer.LoadMessage(stream, mAILINFO_V);
			giftMessageList.Add(mAILINFO_V);
		}
		normalMessageList.Clear();
		int num3 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int j = 0; j < num3; j++)
		{
			MAILINFO_V220 mAILINFO_V2 = new MAILINFO_V220();
			Serializer.LoadMessage(stream, mAILINFO_V2);
			normalMessageList.Add(mAILINFO_V2);
		}
		friendMessageList.Clear();
		// The friend list count is read only after the normal entries have been fully consumed,
		// because the stream has no offsets to jump to.
		int num4 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int k = 0; k < num4; k++)
		{
			MAILINFO_V220 mAILINFO_V3 = new MAILINFO_V220();
			Serializer.LoadMessage(stream, mAILINFO_V3);
			friendMessageList.Add(mAILINFO_V3);
		}
		getHeartMaxNum = Serializer.LoadByte(stream);
		getHeartNum = Serializer.LoadByte(stream);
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
