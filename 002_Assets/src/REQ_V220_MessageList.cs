/*
 * Defines a request with an empty body whose wire form is only the 4-byte big-endian identifier.
 * The identifier is left out entirely when the sub-message flag is set, and GetLength then returns
 * 0.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_V220_MessageList : IMessage
{
	public const int nMsgID = 10250;

	private bool bSubMessageFlag;

	public REQ_V220_MessageList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 10250;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!bSubMessageFlag)
		{
			num += Serializer.GetIntLength(10250);
		}
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(10250));
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// Load consumes exactly four bytes when the flag is clear and none when it is set.
			if (num != 10250)
			{
				throw new RENVIVIAException("REQ_V220_MessageList.Load() - Invalid message identifier");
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
