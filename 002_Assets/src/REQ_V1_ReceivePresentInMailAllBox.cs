/*
 * Defines a request whose body is a single long, nUserNo. A 4-byte big-endian identifier comes
 * before it unless the sub-message flag is set, and GetLength, Save and Load handle the same two
 * parts in the same order.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_V1_ReceivePresentInMailAllBox : IMessage
{
	public const int nMsgID = 10420;

	private bool bSubMessageFlag;

	public long nUserNo;

	public REQ_V1_ReceivePresentInMailAllBox()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 10420;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!bSubMessageFlag)
		{
			num += Serializer.GetIntLength(10420);
		}
		return num + Serializer.GetLongLength(nUserNo);
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(10420));
		}
		Serializer.SaveLong(stream, nUserNo);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// On a mismatched identifier the exception is thrown before nUserNo is read, so the
			// field keeps its old value.
			if (num != 10420)
			{
				throw new RENVIVIAException("REQ_V1_ReceivePresentInMailAllBox.Load() - Invalid message identifier");
			}
		}
		nUserNo = Serializer.LoadLong(stream);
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
