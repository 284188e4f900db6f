/// <summary>
/// Verify response returning the user's number, identifiers, profile strings, two flags and the
/// last unlocked stage after the message ID. GetLength, Save and Load handle eight fields in one
/// fixed order, int, long, three UTF-8 strings, two booleans and a short, which is the wire layout.
/// Load throws a RENVIVIAException on a wrong ID; with the sub-message flag set the ID is neither
/// counted, written nor read.
/// </summary>
public sealed class RES_V120_UserVerify : RENVIVIA.IMessage
{
	public RES_V120_UserVerify()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 144904186;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(144904186);
		}
		// Sizes are summed in the same order Save writes, so the result equals the bytes produced.
		num += RENVIVIA.Translator.Serializer.GetIntLength(this.nErrCode);
		num += RENVIVIA.Translator.Serializer.GetLongLength(this.nUserNo);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strMid, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.name, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.iconUrl, "utf-8");
		// The two booleans, hasModify then isNewUser, are sized through the serializer's boolean
		// helpers, matching SaveBoolean and LoadBoolean.
		num += RENVIVIA.Translator.Serializer.GetBooleanLength(this.hasModify);
		num += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isNewUser);
		return num + RENVIVIA.Translator.Serializer.GetShortLength(this.nLastUnlockStage);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(144904186));
		}
		// nErrCode goes first, straight after the ID, so a reader can take it before the rest.
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.nErrCode);
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.nUserNo);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strMid, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.name, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.iconUrl, "utf-8");
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.hasModify);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isNewUser);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.nLastUnlockStage);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 144904186)
			{
				throw new RENVIVIA.RENVIVIAException("RES_V120_UserVerify.Load() - Invalid message identifier");
			}
		}
		// Read in Save's order; the last field, nLastUnlockStage, is a short, so it holds -32768
		// to 32767.
		this.nErrCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.nUserNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.strMid = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.iconUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.hasModify = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.isNewUser = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.nLastUnlockStage = RENVIVIA.Translator.Serializer.LoadShort(stream);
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

	public const int nMsgID = 144904186;

	public int nErrCode;

	public long nUserNo;

	public string strMid;

	public string name;

	public string iconUrl;

	public bool hasModify;

	public bool isNewUser;

	public short nLastUnlockStage;
}
