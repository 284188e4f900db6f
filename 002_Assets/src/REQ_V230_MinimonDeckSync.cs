/// <summary>
/// Request with no fields of its own: the message ID is all GetLength counts, Save writes in
/// big-endian order and Load checks, throwing a RENVIVIAException if the value differs. Once the
/// sub-message flag is set, the ID is skipped too and the message occupies zero bytes.
/// </summary>
public sealed class REQ_V230_MinimonDeckSync : RENVIVIA.IMessage
{
	public REQ_V230_MinimonDeckSync()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 122403274;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(122403274);
		}
		return num;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(122403274));
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 122403274)
			{
				throw new RENVIVIA.RENVIVIAException("REQ_V230_MinimonDeckSync.Load() - Invalid message identifier");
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

	public const int nMsgID = 122403274;
}
