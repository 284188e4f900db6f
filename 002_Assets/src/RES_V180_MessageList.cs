/*
 * Reads and writes a message list response that holds a result code and two lists of MAILINFO_V160
 * entries, gift messages first and then normal messages. Each list has its own 4-byte big-endian
 * count, written with stream.Write and read back with NetworkToHostOrder, so Load knows where the
 * gift entries end and the normal entries begin. GetLength adds the two counts and the length of
 * every entry in the same order that Save writes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V180_MessageList : IMessage
{
	public const int nMsgID = 262086698;

	private bool bSubMessageFlag;

	public int resultCode;

	public List<MAILINFO_V160> giftMessageList = new List<MAILINFO_V160>();

	public List<MAILINFO_V160> normalMessageList = new List<MAILINFO_V160>();

	public RES_V180_MessageList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 262086698;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!bSubMessageFlag)
		{
			num += Serializer.GetIntLength(262086698);
		}
		num += Serializer.GetIntLength(resultCode);
		// Each list adds 4 bytes for its count plus its entries, so two empty lists add 8 bytes
		// after resultCode.
		num += 4;
		foreach (MAILINFO_V160 giftMessage in giftMessageList)
		{
			num += Serializer.GetMessageLength(giftMessage);
		}
		num += 4;
		foreach (MAILINFO_V160 normalMessage in normalMessageList)
		{
			num += Serializer.GetMessageLength(normalMessage);
		}
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(262086698));
		}
		Serializer.SaveInt(stream, resultCode);
		stream.Write(IPAddress.HostToNetworkOrder(giftMessageList.Count));
		foreach (MAILINFO_V160 giftMessageList2 in giftMessageList)
		{
			Serializer.SaveMessage(stream, giftMessageList2);
		}
		// Swapping the two list blocks here without making the same change in Load would put gift
		// entries into normalMessageList.
		stream.Write(IPAddress.HostToNetworkOrder(normalMessageList.Count));
		foreach (MAILINFO_V160 normalMessageList2 in normalMessageList)
		{
			Serializer.SaveMessage(stream, normalMessageList2);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 262086698)
			{
				throw new RENVIVIAException("RES_V180_MessageList.Load() - Invalid message identifier");
			}
		}
		resultCode = Serializer.LoadInt(stream);
		// Both lists are cleared before they are filled, so loading into a reused instance
		// replaces their contents instead of adding to them.
		giftMessageList.Clear();
		int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < num2; i++)
		{
			MAILINFO_V160 mAILINFO_V = new MAILINFO_V160();
			Serializer.LoadMessage(stream, mAILINFO_V);
			giftMessageList.Add(mAILINFO_V);
		}
		normalMessageList.Clear();
		int num3 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int j = 0; j < num3; j++)
		{
			MAILINFO_V160 mAILINFO_V2 = new MAILINFO_V160();
			Serializer.LoadMessage(stream, mAILINFO_V2);
			normalMessageList.Add(mAILINFO_V2);
		}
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
