/// <summary>
/// Verify request with sixteen fields after the message ID: eleven UTF-8 strings, one unsigned
/// login-type byte and four signed bytes for OS type and a three-part version. GetLength, Save and
/// Load walk these fields in one fixed order, and that order is the wire layout, so a field added
/// or moved must be changed in all three. Load throws a RENVIVIAException when the leading ID does
/// not match, unless the sub-message flag is set, in which case no ID is written, counted or
/// expected.
/// </summary>
public sealed class REQ_V120_UserVerify : RENVIVIA.IMessage
{
	public REQ_V120_UserVerify()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 6158202;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			// The ID is counted only when it is also written, keeping this total equal to the
			// bytes Save produces.
			num += RENVIVIA.Translator.Serializer.GetIntLength(6158202);
		}
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strMid, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetByteLength(this.loginType);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strNick, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strAccessToken, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strAppId, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strCountryCode, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strAcceptLanguage, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strVerifyToken, "utf-8");
		// osType, majorNo, minorNo and buildNo are sbyte values, so each holds only -128 to 127
		// and is sized and written as a single signed byte.
		num += RENVIVIA.Translator.Serializer.GetSByteLength(this.osType);
		num += RENVIVIA.Translator.Serializer.GetSByteLength(this.majorNo);
		num += RENVIVIA.Translator.Serializer.GetSByteLength(this.minorNo);
		num += RENVIVIA.Translator.Serializer.GetSByteLength(this.buildNo);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strDevice, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strOs, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strMac, "utf-8");
		return num + RENVIVIA.Translator.Serializer.GetStringLength(this.iconUrl, "utf-8");
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// HostToNetworkOrder puts the ID in big-endian byte order, and Load undoes it with
			// NetworkToHostOrder; the two must stay paired or the ID check in Load fails.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(6158202));
		}
		// Fields follow in the same order GetLength sums them and Load reads them; strMid comes
		// first, then the loginType byte.
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strMid, "utf-8");
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.loginType);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strNick, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strAccessToken, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strAppId, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strCountryCode, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strAcceptLanguage, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strVerifyToken, "utf-8");
		// The four signed bytes sit together between strVerifyToken and strDevice.
		RENVIVIA.Translator.Serializer.SaveSByte(stream, this.osType);
		RENVIVIA.Translator.Serializer.SaveSByte(stream, this.majorNo);
		RENVIVIA.Translator.Serializer.SaveSByte(stream, this.minorNo);
		RENVIVIA.Translator.Serializer.SaveSByte(stream, this.buildNo);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strDevice, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strOs, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strMac, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.iconUrl, "utf-8");
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			// ReadInt32 takes four bytes; if the stream ends first it throws EndOfStreamException
			// before the ID comparison runs.
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 6158202)
			{
				throw new RENVIVIA.RENVIVIAException("REQ_V120_UserVerify.Load() - Invalid message identifier");
			}
		}
		// Reading starts right after the ID, or at the first byte when the flag is set, and
		// consumes fields in the exact order Save wrote them.
		this.strMid = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.loginType = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.strNick = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.strAccessToken = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.strAppId = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.strCountryCode = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.strAcceptLanguage = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.strVerifyToken = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.osType = RENVIVIA.Translator.Serializer.LoadSByte(stream);
		this.majorNo = RENVIVIA.Translator.Serializer.LoadSByte(stream);
		this.minorNo = RENVIVIA.Translator.Serializer.LoadSByte(stream);
		this.buildNo = RENVIVIA.Translator.Serializer.LoadSByte(stream);
		this.strDevice = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.strOs = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.strMac = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.iconUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}

	/// <summary>
	/// False from the constructor; when true the ID header is left out of length, output and input.
	/// </summary>
	private bool bSubMessageFlag;

	public const int nMsgID = 6158202;

	public string strMid;

	/// <summary>
	/// Unsigned, so 0 to 255, written and read as one byte between strMid and strNick.
	/// </summary>
	public byte loginType;

	public string strNick;

	public string strAccessToken;

	public string strAppId;

	public string strCountryCode;

	public string strAcceptLanguage;

	public string strVerifyToken;

	/// <summary>
	/// Signed byte, read right after strVerifyToken and before the three version parts.
	/// </summary>
	public sbyte osType;

	public sbyte majorNo;

	public sbyte minorNo;

	public sbyte buildNo;

	public string strDevice;

	public string strOs;

	public string strMac;

	public string iconUrl;
}
