/// <summary>
/// Response to the equip request, carrying minimonDescId and a resultCode after the message ID.
/// GetLength, Save and Load handle the two ints in that order. Load throws a RENVIVIAException on a
/// mismatched ID, and the sub-message flag leaves the ID out of all three methods.
/// </summary>
public sealed class RES_V230_EquipMinimon : RENVIVIA.IMessage
{
	public RES_V230_EquipMinimon()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 87533786;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(87533786);
		}
		// The ID, then minimonDescId, then resultCode: the same sequence Save writes and Load
		// reads.
		num += RENVIVIA.Translator.Serializer.GetIntLength(this.minimonDescId);
		return num + RENVIVIA.Translator.Serializer.GetIntLength(this.resultCode);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(87533786));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.minimonDescId);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.resultCode);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 87533786)
			{
				throw new RENVIVIA.RENVIVIAException("RES_V230_EquipMinimon.Load() - Invalid message identifier");
			}
		}
		// minimonDescId is read before resultCode; reversing this order would swap the two values
		// with no error, as both are ints.
		this.minimonDescId = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.resultCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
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

	public const int nMsgID = 87533786;

	public int minimonDescId;

	public int resultCode;
}
