/*
 * Defines a request holding a user number, a play level and a medal byte, and a reply holding an
 * error code plus the same level and medal. Both use the shared layout: an optional big-endian ID
 * header, then the fields in declaration order. The reply's Load reads the level and medal only
 * when the error code is zero.
 */
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class REQ_ReceiveMapRewardMedalReward : IMessage
{ 
	public const int nMsgID = 10761;

	private bool bSubMessageFlag;

public long nUserNo;
public short nPlayLevel;
public byte medal;

	public REQ_ReceiveMapRewardMedalReward()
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

		if (!bSubMessageFlag) {length += Translator.Serializer.GetIntLength(REQ_ReceiveMapRewardMedalReward.nMsgID);}
length += Translator.Serializer.GetLongLength(this.nUserNo);
length += Translator.Serializer.GetShortLength(this.nPlayLevel);
length += Translator.Serializer.GetByteLength(this.medal);

		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {stream.Write(IPAddress.HostToNetworkOrder(REQ_ReceiveMapRewardMedalReward.nMsgID));}
Translator.Serializer.SaveLong(stream, this.nUserNo);
Translator.Serializer.SaveShort(stream, this.nPlayLevel);
Translator.Serializer.SaveByte(stream, this.medal);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID)
			{
				throw new RENVIVIAException("REQ_ReceiveMapRewardMedalReward.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = Translator.Serializer.LoadLong(stream);
		this.nPlayLevel = Translator.Serializer.LoadShort(stream);
		this.medal = Translator.Serializer.LoadByte(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
public sealed class RES_ReceiveMapRewardMedalReward : IMessage
{ 
	public const int nMsgID = 10762;

	private bool bSubMessageFlag;

/// <summary>
/// Zero lets Load go on to the level and medal; any other value makes Load stop after this field.
/// </summary>
public int nErrCode; 
public short nPlayLevel;
public byte medal;

	public RES_ReceiveMapRewardMedalReward()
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

		if (!bSubMessageFlag) {length += Translator.Serializer.GetIntLength(RES_ReceiveMapRewardMedalReward.nMsgID);}
length += Translator.Serializer.GetIntLength(this.nErrCode);
length += Translator.Serializer.GetShortLength(this.nPlayLevel);
length += Translator.Serializer.GetByteLength(this.medal);

		return length;
	}

	/// <summary>
	/// Save always writes all three fields, whatever nErrCode holds, and GetLength always counts
	/// all three.
	/// </summary>
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {stream.Write(IPAddress.HostToNetworkOrder(RES_ReceiveMapRewardMedalReward.nMsgID));}
Translator.Serializer.SaveInt(stream, this.nErrCode);
Translator.Serializer.SaveShort(stream, this.nPlayLevel);
Translator.Serializer.SaveByte(stream, this.medal);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID)
			{
				throw new RENVIVIAException("RES_ReceiveMapRewardMedalReward.Load() - Invalid message identifier");
			}
		}
		this.nErrCode = Translator.Serializer.LoadInt(stream);
		// With a nonzero code, nPlayLevel and medal are not read and keep the values the instance
		// already held. On a fresh instance, code 5 leaves both at 0.
		if (this.nErrCode == 0)
		{
			this.nPlayLevel = Translator.Serializer.LoadShort(stream);
			this.medal = Translator.Serializer.LoadByte(stream);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
