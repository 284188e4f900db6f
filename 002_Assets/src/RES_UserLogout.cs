/// <summary>
/// Logout response holding an error code, a 64-bit user number and a UTF-8 strMid after the message
/// ID. GetLength, Save and Load handle these in the same order: int, long, string. Load throws a
/// RENVIVIAException if the leading ID differs, and the sub-message flag removes the ID from all
/// three methods.
/// </summary>
public sealed class RES_UserLogout : RENVIVIA.IMessage
{
	public RES_UserLogout()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 10551;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(10551);
		}
		// The total is the ID plus the int, the long and the encoded string, matching exactly what
		// Save writes.
		num += RENVIVIA.Translator.Serializer.GetIntLength(this.nErrCode);
		num += RENVIVIA.Translator.Serializer.GetLongLength(this.nUserNo);
		return num + RENVIVIA.Translator.Serializer.GetStringLength(this.strMid, "utf-8");
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(10551));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.nErrCode);
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.nUserNo);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strMid, "utf-8");
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 10551)
			{
				throw new RENVIVIA.RENVIVIAException("RES_UserLogout.Load() - Invalid message identifier");
			}
		}
		// Fields are read in Save's order; swapping nErrCode and nUserNo here alone would misread
		// both, since an int and a long differ in size.
		this.nErrCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.nUserNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.strMid = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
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

	public const int nMsgID = 10551;

	public int nErrCode;

	public long nUserNo;

	public string strMid;
}
