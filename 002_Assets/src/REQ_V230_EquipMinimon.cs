/// <summary>
/// Request carrying a single int, minimonDescId, after the message ID. Save writes the ID in
/// network byte order and then the int through the serializer; GetLength sums the same two items
/// and Load reads them back in that order. Load throws a RENVIVIAException on a wrong ID, and with
/// the sub-message flag set the ID is neither counted, written nor read.
/// </summary>
public sealed class REQ_V230_EquipMinimon : RENVIVIA.IMessage
{
	public REQ_V230_EquipMinimon()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 176433450;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(176433450);
		}
		return num + RENVIVIA.Translator.Serializer.GetIntLength(this.minimonDescId);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(176433450));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.minimonDescId);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 176433450)
			{
				throw new RENVIVIA.RENVIVIAException("REQ_V230_EquipMinimon.Load() - Invalid message identifier");
			}
		}
		// Read only after the ID check passes, so a mismatched ID never overwrites this field.
		this.minimonDescId = RENVIVIA.Translator.Serializer.LoadInt(stream);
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

	public const int nMsgID = 176433450;

	public int minimonDescId;
}
