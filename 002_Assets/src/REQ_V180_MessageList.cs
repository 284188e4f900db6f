/*
 * Defines a request with no body, where the 4-byte big-endian identifier is the whole content.
 * With the sub-message flag set, GetLength returns 0, Save writes nothing and Load reads nothing.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_V180_MessageList : IMessage
{
	public const int nMsgID = 150519098;

	private bool bSubMessageFlag;

	public REQ_V180_MessageList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 150519098;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!bSubMessageFlag)
		{
			num += Serializer.GetIntLength(150519098);
		}
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(150519098));
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// This check is the only validation Load does, since there are no fields to read after
			// it.
			if (num != 150519098)
			{
				throw new RENVIVIAException("REQ_V180_MessageList.Load() - Invalid message identifier");
			}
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
