/*
 * Reads and writes a mail list response with MAILINFO_V220 entries. The order is an error code, a
 * mail box type byte, a 4-byte big-endian entry count followed by the entries, then an nMailCount
 * byte. GetLength, Save and Load follow that order, so each entry's extra mailTime and playerNum
 * fields are included through the per-entry message calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V160_MailList : IMessage
{
	public const int nMsgID = 258522426;

	private bool bSubMessageFlag;

	public int nErrCode;

	public byte nMailBoxType;

	public byte nMailCount;

	public List<MAILINFO_V220> listMailInfo = new List<MAILINFO_V220>();

	public RES_V160_MailList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 258522426;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!bSubMessageFlag)
		{
			num += Serializer.GetIntLength(258522426);
		}
		num += Serializer.GetIntLength(nErrCode);
		num += Serializer.GetByteLength(nMailBoxType);
		// This covers the Int32 entry count written by stream.Write, so an empty list still adds 4
		// bytes.
		num += 4;
		foreach (MAILINFO_V220 item in listMailInfo)
		{
			num += Serializer.GetMessageLength(item);
		}
		return num + Serializer.GetByteLength(nMailCount);
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(258522426));
		}
		Serializer.SaveInt(stream, nErrCode);
		Serializer.SaveByte(stream, nMailBoxType);
		// The count is written before the entries so that Load knows how many MAILINFO_V220
		// objects to build.
		stream.Write(IPAddress.HostToNetworkOrder(listMailInfo.Count));
		foreach (MAILINFO_V220 listMailInfo2 in listMailInfo)
		{
			Serializer.SaveMessage(stream, listMailInfo2);
		}
		Serializer.SaveByte(stream, nMailCount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 258522426)
			{
				throw new RENVIVIAException("RES_V160_MailList.Load() - Invalid message identifier");
			}
		}
		nErrCode = Serializer.LoadInt(stream);
		nMailBoxType = Serializer.LoadByte(stream);
		listMailInfo.Clear();
		int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < num2; i++)
		{
			MAILINFO_V220 mAILINFO_V = new MAILINFO_V220();
			Serializer.LoadMessage(stream, mAILINFO_V);
			listMailInfo.Add(mAILINFO_V);
		}
		// This byte is separate from the list, and nothing compares it with the number of entries
		// read.
		nMailCount = Serializer.LoadByte(stream);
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
