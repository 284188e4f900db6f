/*
 * Defines a request carrying a user number and a stage number, and a reply carrying that stage
 * number and a signed help count. Unless flagged as a sub-message, each class writes a four-byte
 * big-endian ID and then its fixed-size fields in declaration order. GetLength therefore does not
 * depend on the field values. Load checks the ID first and throws RENVIVIAException on a mismatch.
 */
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class REQ_GetStageOpenFriendHelpTimes : IMessage
{ 
	public const int nMsgID = 10771;

	private bool bSubMessageFlag;

public long nUserNo;
/// <summary>
/// Unsigned, and read and written with the unsigned short serializer calls, both here and in the
/// reply.
/// </summary>
public ushort nUnlockStage;

	public REQ_GetStageOpenFriendHelpTimes()
	{
		this.bSubMessageFlag = false;
	}


	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag) {length += Translator.Serializer.GetIntLength(REQ_GetStageOpenFriendHelpTimes.nMsgID);}
length += Translator.Serializer.GetLongLength(this.nUserNo);
length += Translator.Serializer.GetUShortLength(this.nUnlockStage);

		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {stream.Write(IPAddress.HostToNetworkOrder(REQ_GetStageOpenFriendHelpTimes.nMsgID));}
Translator.Serializer.SaveLong(stream, this.nUserNo);
Translator.Serializer.SaveUShort(stream, this.nUnlockStage);
	}
	
	/// <summary>
	/// Fields are read in the same order Save writes them; swapping two reads would misread both
	/// values.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID)
			{
				throw new RENVIVIAException("REQ_GetStageOpenFriendHelpTimes.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = Translator.Serializer.LoadLong(stream);
		this.nUnlockStage = Translator.Serializer.LoadUShort(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
public sealed class RES_GetStageOpenFriendHelpTimes : IMessage
{ 
	public const int nMsgID = 10772;

	private bool bSubMessageFlag;

public ushort nUnlockStage;
/// <summary>
/// Signed, so it goes through SaveShort and LoadShort rather than the unsigned calls used for
/// nUnlockStage.
/// </summary>
public short friendHelpTimes;

	public RES_GetStageOpenFriendHelpTimes()
	{
		this.bSubMessageFlag = false;
	}


	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag) {length += Translator.Serializer.GetIntLength(RES_GetStageOpenFriendHelpTimes.nMsgID);}
length += Translator.Serializer.GetUShortLength(this.nUnlockStage);
length += Translator.Serializer.GetShortLength(this.friendHelpTimes);

		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {stream.Write(IPAddress.HostToNetworkOrder(RES_GetStageOpenFriendHelpTimes.nMsgID));}
Translator.Serializer.SaveUShort(stream, this.nUnlockStage);
Translator.Serializer.SaveShort(stream, this.friendHelpTimes);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID)
			{
				throw new RENVIVIAException("RES_GetStageOpenFriendHelpTimes.Load() - Invalid message identifier");
			}
		}
		this.nUnlockStage = Translator.Serializer.LoadUShort(stream);
		this.friendHelpTimes = Translator.Serializer.LoadShort(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
