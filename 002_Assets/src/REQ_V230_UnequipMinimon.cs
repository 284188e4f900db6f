/// <summary>
/// Request carrying a single int, minimonDescId, after the message ID; the layout matches the equip
/// request apart from the ID value. Save writes the ID big-endian and then the int; GetLength
/// counts both, and Load reads them in that order, throwing a RENVIVIAException on a wrong ID. The
/// sub-message flag drops the ID from all three.
/// </summary>
public sealed class REQ_V230_UnequipMinimon : RENVIVIA.IMessage
{
	public REQ_V230_UnequipMinimon()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 155232730;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(155232730);
		}
		return num + RENVIVIA.Translator.Serializer.GetIntLength(this.minimonDescId);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(155232730));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.minimonDescId);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 155232730)
			{
				throw new RENVIVIA.RENVIVIAException("REQ_V230_UnequipMinimon.Load() - Invalid message identifier");
			}
		}
		// Assigned only after the ID check passes, so a bad ID leaves the previous value in place.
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

	public const int nMsgID = 155232730;

	public int minimonDescId;
}
