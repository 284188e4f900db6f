/// <summary>
/// Request message with an empty body: its whole wire form is the message ID, which Save writes in
/// network byte order, GetLength counts and Load checks, throwing a RENVIVIAException on any other
/// value. With the sub-message flag set, all three skip the ID, so GetLength returns 0 and nothing
/// is written or read.
/// </summary>
public sealed class REQ_UserInven : RENVIVIA.IMessage
{
	public REQ_UserInven()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 117124458;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(117124458);
		}
		return num;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(117124458));
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 117124458)
			{
				throw new RENVIVIA.RENVIVIAException("REQ_UserInven.Load() - Invalid message identifier");
			}
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}

	private bool bSubMessageFlag;

	public const int nMsgID = 117124458;
}
