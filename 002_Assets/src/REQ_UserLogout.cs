/// <summary>
/// Logout request carrying two UTF-8 strings and one option byte after the message ID. GetLength
/// adds up the sizes of the same items, in the same order, that Save writes. Load reads them back
/// in that order and throws if the leading ID does not match.
/// </summary>
public sealed class REQ_UserLogout : RENVIVIA.IMessage
{
	public REQ_UserLogout()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 10550;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(10550);
		}
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strMid, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strAppId, "utf-8");
		return num + RENVIVIA.Translator.Serializer.GetByteLength(this.option);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		// When the sub-message flag is set, the ID is left out here, in GetLength and in Load
		// alike, so the bytes start directly with strMid.
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(10550));
		}
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strMid, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strAppId, "utf-8");
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.option);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 10550)
			{
				throw new RENVIVIA.RENVIVIAException("REQ_UserLogout.Load() - Invalid message identifier");
			}
		}
		// Read order must match Save: strMid, strAppId, then option. Moving a field in one method
		// but not the others shifts every later field.
		this.strMid = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.strAppId = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.option = RENVIVIA.Translator.Serializer.LoadByte(stream);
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

	public const int nMsgID = 10550;

	public string strMid;

	public string strAppId;

	public byte option;
}
