/*
 * Carries one mail entry in the same layout as MAILINFO_V160, with two more longs, mailTime and
 * playerNum, added after isRead, and converts it to and from a binary stream. GetLength, Save and
 * Load visit all fifteen fields in one shared order, so the computed size matches what Save writes
 * and what Load consumes. nRewardType is held as CommonRewardType but is sent with the same
 * unsigned int encoding as the V160 field. Unless the sub-message flag is set, a 4-byte big-endian
 * identifier comes before the fields, and Load rejects any other value.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed partial class MAILINFO_V220 : IMessage
{
	/// <summary>
	/// This value is repeated as a literal in GetID, GetLength, Save and Load, so all of them must
	/// change together.
	/// </summary>
	public const int nMsgID = 10252;

	/// <summary>
	/// Set it to true to leave the identifier header out of the length, the write and the read
	/// alike.
	/// </summary>
	private bool bSubMessageFlag;

	public long nMailID;

	public int nMailType;

	public int nEventType;

	public int nEventSubType;

	public CommonRewardType nRewardType;

	public uint nRewardAmount;

	public string strFriendMid;

	public long remainTime;

	public string strContents;

	public string playerName;

	public string playerIconUrl;

	public string msgContains;

	public bool isRead;

	public long mailTime;

	public long playerNum;

	public MAILINFO_V220()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 10252;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!bSubMessageFlag)
		{
			num += Serializer.GetIntLength(10252);
		}
		num += Serializer.GetLongLength(nMailID);
		num += Serializer.GetIntLength(nMailType);
		num += Serializer.GetIntLength(nEventType);
		num += Serializer.GetIntLength(nEventSubType);
		// The enum is cast to uint so that its size is measured exactly as Save writes it.
		num += Serializer.GetUIntLength((uint)nRewardType);
		num += Serializer.GetUIntLength(nRewardAmount);
		num += Serializer.GetStringLength(strFriendMid, "utf-8");
		num += Serializer.GetLongLength(remainTime);
		num += Serializer.GetStringLength(strContents, "utf-8");
		num += Serializer.GetStringLength(playerName, "utf-8");
		num += Serializer.GetStringLength(playerIconUrl, "utf-8");
		num += Serializer.GetStringLength(msgContains, "utf-8");
		num += Serializer.GetBooleanLength(isRead);
		num += Serializer.GetLongLength(mailTime);
		return num + Serializer.GetLongLength(playerNum);
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(10252));
		}
		Serializer.SaveLong(stream, nMailID);
		Serializer.SaveInt(stream, nMailType);
		Serializer.SaveInt(stream, nEventType);
		Serializer.SaveInt(stream, nEventSubType);
		Serializer.SaveUInt(stream, (uint)nRewardType);
		Serializer.SaveUInt(stream, nRewardAmount);
		Serializer.SaveString(stream, strFriendMid, "utf-8");
		Serializer.SaveLong(stream, remainTime);
		Serializer.SaveString(stream, strContents, "utf-8");
		Serializer.SaveString(stream, playerName, "utf-8");
		Serializer.SaveString(stream, playerIconUrl, "utf-8");
		Serializer.SaveString(stream, msgContains, "utf-8");
		Serializer.SaveBoolean(stream, isRead);
		// mailTime and playerNum come last, so any new field must go after them in all three
		// methods to keep the earlier bytes where Load expects them.
		Serializer.SaveLong(stream, mailTime);
		Serializer.SaveLong(stream, playerNum);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 10252)
			{
				throw new RENVIVIAException("MAILINFO_V220.Load() - Invalid message identifier");
			}
		}
		nMailID = Serializer.LoadLong(stream);
		nMailType = Serializer.LoadInt(stream);
		nEventType = Serializer.LoadInt(stream);
		nEventSubType = Serializer.LoadInt(stream);
		// The cast back accepts any unsigned value that is read, including values that are not
		// named members of CommonRewardType.
		nRewardType = (CommonRewardType)Serializer.LoadUInt(stream);
		nRewardAmount = Serializer.LoadUInt(stream);
		strFriendMid = Serializer.LoadString(stream, "utf-8");
		remainTime = Serializer.LoadLong(stream);
		strContents = Serializer.LoadString(stream, "utf-8");
		playerName = Serializer.LoadString(stream, "utf-8");
		playerIconUrl = Serializer.LoadString(stream, "utf-8");
		msgContains = Serializer.LoadString(stream, "utf-8");
		isRead = Serializer.LoadBoolean(stream);
		mailTime = Serializer.LoadLong(stream);
		playerNum = Serializer.LoadLong(stream);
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
