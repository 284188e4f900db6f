/*
 * Holds a request carrying one user number and a reply carrying three friend-related lists plus
 * help counters; each class writes itself to and reads itself from bytes. The reply encodes each
 * list as a one-byte count followed by its items. A friend entry is a long number followed by two
 * UTF-8 strings. Save writes a null list as a zero count, and Load always leaves non-null lists.
 * Save does not send helpTimes and GetLength does not count it; Load fills it from the sendList
 * count instead.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;

/// <summary>
/// After the optional ID header, the body is just nUserNo.
/// </summary>
public sealed class REQ_GetStageOpenFriendHelpList : IMessage
{ 
	public const int nMsgID = 10781;

	private bool bSubMessageFlag;

public long nUserNo;

	public REQ_GetStageOpenFriendHelpList()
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

		if (!bSubMessageFlag) {length += Translator.Serializer.GetIntLength(REQ_GetStageOpenFriendHelpList.nMsgID);}
length += Translator.Serializer.GetLongLength(this.nUserNo);

		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {stream.Write(IPAddress.HostToNetworkOrder(REQ_GetStageOpenFriendHelpList.nMsgID));}
Translator.Serializer.SaveLong(stream, this.nUserNo);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID)
			{
				throw new RENVIVIAException("REQ_GetStageOpenFriendHelpList.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = Translator.Serializer.LoadLong(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
public sealed class RES_GetStageOpenFriendHelpList : IMessage
{ 
	public const int nMsgID = 10782;

	private bool bSubMessageFlag;

/// <summary>
/// Each entry is written as number, name and iconUrl, in that order.
/// </summary>
public List<RES_GetFriendListData> levelRankList;
public List<long> markList;
public List<long> sendList;
/// <summary>
/// Set by Load to the number of sendList entries just read, not taken from its own field in the
/// stream.
/// </summary>
public byte helpTimes;
public byte maxHelpTimes;

	public RES_GetStageOpenFriendHelpList()
	{
		this.bSubMessageFlag = false;
	}


	public override int GetID()
	{
		return nMsgID;
	}

	/// <summary>
	/// A null list adds only its 1-byte count prefix, matching the zero count Save writes for it.
	/// String sizes come from GetStringLength, which has to agree with what SaveString writes for
	/// UTF-8.
	/// </summary>
	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag) {length += Translator.Serializer.GetIntLength(RES_GetStageOpenFriendHelpList.nMsgID);}
length += 1;
if (this.levelRankList != null)
{
	int nListLoopCount = this.levelRankList.Count;
	for (int i=0; i<nListLoopCount; i+=1)
	 {
	 length += Translator.Serializer.GetLongLength(this.levelRankList[i].number);
	 length += Translator.Serializer.GetStringLength(this.levelRankList[i].name);
	 length += Translator.Serializer.GetStringLength(this.levelRankList[i].iconUrl);
	 }
}
length += 1;
if (this.markList != null)
{
	int nListLoopCount = this.markList.Count;
	for (int i=0; i<nListLoopCount; i+=1)
	 {
	 length += Translator.Serializer.GetLongLength(this.markList[i]);
	 }
}
length += 1;
if (this.sendList != null)
{
	int nListLoopCount = this.sendList.Count;
	for (int i=0; i<nListLoopCount; i+=1)
	 {
	 length += Translator.Serializer.GetLongLength(this.sendList[i]);
	 }
}
length += Translator.Serializer.GetByteLength(this.maxHelpTimes);

		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {stream.Write(IPAddress.HostToNetworkOrder(RES_GetStageOpenFriendHelpList.nMsgID));}
if (this.levelRankList != null)
{
	int nListLoopCount = this.levelRankList.Count;
	Translator.Serializer.SaveByte(stream, (byte)nListLoopCount);
	for (int i=0; i<nListLoopCount; i+=1)
	 {
	 Translator.Serializer.SaveLong(stream, this.levelRankList[i].number);
	 // Name and icon URL are saved as UTF-8, and Load reads them back with the same encoding.
	 Translator.Serializer.SaveString(stream, this.levelRankList[i].name, "utf-8");
	 Translator.Serializer.SaveString(stream, this.levelRankList[i].iconUrl, "utf-8");
	 }
}
else
{
	// A null list is sent as a zero count, which Load turns into an empty list.
	Translator.Serializer.SaveByte(stream, (byte)0);
}
if (this.markList != null)
{
	int nListLoopCount = this.markList.Count;
	Translator.Serializer.SaveByte(stream, (byte)nListLoopCount);
	for (int i=0; i<nListLoopCount; i+=1)
	 {
	 Translator.Serializer.SaveLong(stream, this.markList[i]);
	 }
}
else
{
	Translator.Serializer.SaveByte(stream, (byte)0);
}
if (this.sendList != null)
{
	int nListLoopCount = this.sendList.Count;
	Translator.Serializer.SaveByte(stream, (byte)nListLoopCount);
	for (int i=0; i<nListLoopCount; i+=1)
	 {
	 Translator.Serializer.SaveLong(stream, this.sendList[i]);
	 }
}
else
{
	Translator.Serializer.SaveByte(stream, (byte)0);
}
// Only maxHelpTimes follows the three lists; helpTimes is not written.
Translator.Serializer.SaveByte(stream, this.maxHelpTimes);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID)
			{
				throw new RENVIVIAException("RES_GetStageOpenFriendHelpList.Load() - Invalid message identifier");
			}
		}
		int nListLoopCount = Translator.Serializer.LoadByte(stream);
		this.levelRankList = new List<RES_GetFriendListData>();
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 RES_GetFriendListData levelRankListItem = new RES_GetFriendListData();
		 levelRankListItem.number = Translator.Serializer.LoadLong(stream);
		 levelRankListItem.name = Translator.Serializer.LoadString(stream, "utf-8");
		 levelRankListItem.iconUrl = Translator.Serializer.LoadString(stream, "utf-8");
		 this.levelRankList.Add(levelRankListItem);
		 }
		nListLoopCount = Translator.Serializer.LoadByte(stream);
		this.markList = new List<long>();
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 long markListItem = Translator.Serializer.LoadLong(stream);
		 this.markList.Add(markListItem);
		 }
		nListLoopCount = Translator.Serializer.LoadByte(stream);
		this.sendList = new List<long>();
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 long sendListItem = Translator.Serializer.LoadLong(stream);
		 this.sendList.Add(sendListItem);
		 }
		// nListLoopCount still holds the sendList count here, so three sendList items give
		// helpTimes 3.
		this.helpTimes = (byte)nListLoopCount;
		this.maxHelpTimes = Translator.Serializer.LoadByte(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
