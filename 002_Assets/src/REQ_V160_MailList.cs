/*
 * Builds a request that carries a user number and a one-byte mail box type. It is written as an
 * optional 4-byte big-endian identifier, then nUserNo, then nMailBoxType, and GetLength, Save and
 * Load keep that order in step.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_V160_MailList : IMessage
{
	public const int nMsgID = 2017738;

	private bool bSubMessageFlag;

	public long nUserNo;

	public byte nMailBoxType;

	public REQ_V160_MailList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 2017738;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!bSubMessageFlag)
		{
			num += Serializer.GetIntLength(2017738);
		}
		num += Serializer.GetLongLength(nUserNo);
		// nMailBoxType is a single byte, so only values from 0 to 255 can be sent.
		return num + Serializer.GetByteLength(nMailBoxType);
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(2017738));
		}
		Serializer.SaveLong(stream, nUserNo);
		Serializer.SaveByte(stream, nMailBoxType);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// Load stops with an exception when the header names another message, and both fields
			// keep their old values.
			if (num != 2017738)
			{
				throw new RENVIVIAException("REQ_V160_MailList.Load() - Invalid message identifier");
			}
		}
		nUserNo = Serializer.LoadLong(stream);
		nMailBoxType = Serializer.LoadByte(stream);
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
