/*
 * Carries a user number and a play level as one wire message, written and read in a fixed order:
 * an optional 4-byte big-endian ID header, then nUserNo, then nPlayLevel. GetLength predicts the
 * byte count Save will produce, and Load consumes the same layout, so all three methods must
 * change together. The sub-message flag decides whether the header is present, and the writer and
 * the reader must agree on it.
 */
using System.IO;
using System.Net;

public sealed class REQ_V140_EventPlayLevelMain : RENVIVIA.IMessage {
	public const int nMsgID = 0x0805E4BA;    // 134,603,962
	private bool bSubMessageFlag;
	public long nUserNo;
	public ushort nPlayLevel;

	public REQ_V140_EventPlayLevelMain()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(nUserNo);
		nLength += RENVIVIA.Translator.Serializer.GetUShortLength(nPlayLevel);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}

		RENVIVIA.Translator.Serializer.SaveLong(stream, nUserNo);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, nPlayLevel);
	}

	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			// If the stream starts with any other ID, Load throws before either field is read, so
			// both fields keep their old values.
			int nLoadMsgID = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
			if(nLoadMsgID != nMsgID) {
				throw new RENVIVIA.RENVIVIAException("REQ_V140_EventPlayLevelMain.Load() - Invalid message identifier");
			}
		}

		nUserNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
		nPlayLevel = RENVIVIA.Translator.Serializer.LoadUShort(stream);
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
