/*
 * Encodes and decodes one binary message holding a level number, three keyed reward tables, a byte
 * of daily reward times, a list of chapter bytes, a first-pass flag and a byte of daily pass
 * times. GetLength, Save and Load walk the fields in the same order, so a field that is added or
 * moved must change in all three at once. Every list goes out as a one-byte count followed by its
 * items. In a keyed table, each key byte is written just before its value. Unless the sub-message
 * flag is set, a four-byte big-endian message ID comes first.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RES_GetMapRewardInfo : IMessage
{ 
	/// <summary>
	/// Written as the header by Save and compared by Load, which throws when the header it reads
	/// differs.
	/// </summary>
	public const int nMsgID = 10752;

	/// <summary>
	/// When true, GetLength, Save and Load all skip the four-byte ID header. Writer and reader must
	/// use the same setting, or every later field is read from the wrong offset.
	/// </summary>
	private bool bSubMessageFlag;

public short level;
/// <summary>
/// Runs parallel to chapterRewardInfo, so key i belongs to reward i. GetLength and Save loop over
/// the reward list's count and index this list with it, so it needs at least that many entries.
/// </summary>
public List<byte> chapterRewardInfoKeys;
public List<Reward> chapterRewardInfo;
public List<byte> bonusLevelFirstPassRewardInfoKeys;
/// <summary>
/// Each key maps to a whole list of rewards, so every inner list carries its own one-byte count on
/// the wire, right after its key.
/// </summary>
public List<List<Reward>> bonusLevelFirstPassRewardInfo;
public List<byte> bonusLevelDailyPassRewardInfoKeys;
public List<List<Reward>> bonusLevelDailyPassRewardInfo;
public byte bonusLevelDailyRewardTimes;
public List<byte> chapterRewardGot;
public bool bonusLevelIsFirstPass;
public byte bonusLevelDailyPassTimes;

	public RES_GetMapRewardInfo()
	{
		this.bSubMessageFlag = false;
	}


	public override int GetID()
	{
		return nMsgID;
	}

	/// <summary>
	/// Mirrors Save field by field so the caller can size a buffer. Example without header: an
	/// empty chapter table and one first-pass key with two rewards give the level's short length, 1
	/// for the chapter count, 1 for the first-pass count, then the key's byte length, the inner
	/// count's byte length and both rewards' own lengths, followed by the remaining fields.
	/// </summary>
	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag) {length += Translator.Serializer.GetIntLength(RES_GetMapRewardInfo.nMsgID);}
length += Translator.Serializer.GetShortLength(this.level);
// The literal 1 is the count prefix that Save writes before the chapter table.
length += 1;
int nListBaseLength = 0;
int nListLoopCount = this.chapterRewardInfo.Count;
for (int i=0; i<nListLoopCount; i+=1)
 {
 nListBaseLength += Translator.Serializer.GetByteLength(this.chapterRewardInfoKeys[i]);
 nListBaseLength += this.chapterRewardInfo[i].GetLength();
 }
length += nListBaseLength;
length += 1;
nListBaseLength = 0;
nListLoopCount = this.bonusLevelFirstPassRewardInfo.Count;
for (int i=0; i<nListLoopCount; i+=1)
 {
 nListBaseLength += Translator.Serializer.GetByteLength(this.bonusLevelFirstPassRewardInfoKeys[i]);
{
	int nItemListLength = 0;
	int nItemLoopCount = this.bonusLevelFirstPassRewardInfo[i].Count;
	// Counts the inner list's own count prefix, which Save writes before each group of rewards.
	nItemListLength += Translator.Serializer.GetByteLength((byte)nItemLoopCount);
	for (int j=0; j<nItemLoopCount; j+=1)
	 {
	 nItemListLength += this.bonusLevelFirstPassRewardInfo[i][j].GetLength();
	 }
 nListBaseLength += nItemListLength;
}
}
length += nListBaseLength;
length += 1;
nListBaseLength = 0;
nListLoopCount = this.bonusLevelDailyPassRewardInfo.Count;
for (int i=0; i<nListLoopCount; i+=1)
 {
 nListBaseLength += Translator.Serializer.GetByteLength(this.bonusLevelDailyPassRewardInfoKeys[i]);
{
	int nItemListLength = 0;
	int nItemLoopCount = this.bonusLevelDailyPassRewardInfo[i].Count;
	nItemListLength += Translator.Serializer.GetByteLength((byte)nItemLoopCount);
	for (int j=0; j<nItemLoopCount; j+=1)
	 {
	 nItemListLength += this.bonusLevelDailyPassRewardInfo[i][j].GetLength();
	 }
 nListBaseLength += nItemListLength;
}
}
length += nListBaseLength;
length += Translator.Serializer.GetByteLength(this.bonusLevelDailyRewardTimes);
// Count prefix for chapterRewardGot.
length += 1;
nListBaseLength = 0;
nListLoopCount = this.chapterRewardGot.Count;
for (int i=0; i<nListLoopCount; i+=1)
 {
 nListBaseLength += Translator.Serializer.GetByteLength(this.chapterRewardGot[i]);
 }
length += nListBaseLength;
length += Translator.Serializer.GetBooleanLength(this.bonusLevelIsFirstPass);
length += Translator.Serializer.GetByteLength(this.bonusLevelDailyPassTimes);

		return length;
	}

	/// <summary>
	/// Writes the fields in the exact order Load reads them. Each count is cast to byte, so every
	/// list must stay at 255 entries or fewer. For example, 300 items would be prefixed with 44
	/// while all 300 are still written.
	/// </summary>
	public override void Save(BinaryWriter stream)
	{
		// HostToNetworkOrder makes the ID big-endian whatever the machine's byte order; Load
		// reverses it with NetworkToHostOrder.
		if (!bSubMessageFlag) {stream.Write(IPAddress.HostToNetworkOrder(RES_GetMapRewardInfo.nMsgID));}
Translator.Serializer.SaveShort(stream, this.level);
int nListLoopCount = this.chapterRewardInfo.Count;
Translator.Serializer.SaveByte(stream, (byte)nListLoopCount);
for (int i=0; i<nListLoopCount; i+=1)
 {
 Translator.Serializer.SaveByte(stream, this.chapterRewardInfoKeys[i]);
 // SaveMessage lets the nested Reward write itself through its own serialization.
 Translator.Serializer.SaveMessage(stream, this.chapterRewardInfo[i]);
 }
nListLoopCount = this.bonusLevelFirstPassRewardInfo.Count;
Translator.Serializer.SaveByte(stream, (byte)nListLoopCount);
for (int i=0; i<nListLoopCount; i+=1)
 {
 Translator.Serializer.SaveByte(stream, this.bonusLevelFirstPassRewardInfoKeys[i]);
{
	int nItemLoopCount = this.bonusLevelFirstPassRewardInfo[i].Count;
	Translator.Serializer.SaveByte(stream, (byte)nItemLoopCount);
	for (int j=0; j<nItemLoopCount; j+=1)
	 {
	 Translator.Serializer.SaveMessage(stream, this.bonusLevelFirstPassRewardInfo[i][j]);
	 }
}
}
nListLoopCount = this.bonusLevelDailyPassRewardInfo.Count;
Translator.Serializer.SaveByte(stream, (byte)nListLoopCount);
for (int i=0; i<nListLoopCount; i+=1)
 {
 Translator.Serializer.SaveByte(stream, this.bonusLevelDailyPassRewardInfoKeys[i]);
{
	int nItemLoopCount = this.bonusLevelDailyPassRewardInfo[i].Count;
	Translator.Serializer.SaveByte(stream, (byte)nItemLoopCount);
	for (int j=0; j<nItemLoopCount; j+=1)
	 {
	 Translator.Serializer.SaveMessage(stream, this.bonusLevelDailyPassRewardInfo[i][j]);
	 }
}
}
Translator.Serializer.SaveByte(stream, this.bonusLevelDailyRewardTimes);
nListLoopCount = this.chapterRewardGot.Count;
Translator.Serializer.SaveByte(stream, (byte)nListLoopCount);
for (int i=0; i<nListLoopCount; i+=1)
 {
 Translator.Serializer.SaveByte(stream, this.chapterRewardGot[i]);
 }
Translator.Serializer.SaveBoolean(stream, this.bonusLevelIsFirstPass);
Translator.Serializer.SaveByte(stream, this.bonusLevelDailyPassTimes);
	}
	
	/// <summary>
	/// Throws RENVIVIAException on a header mismatch before any field is read. Every list is
	/// replaced by a new one rather than appended to, so a reused instance holds only the latest
	/// message.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID)
			{
				throw new RENVIVIAException("RES_GetMapRewardInfo.Load() - Invalid message identifier");
			}
		}
		this.level = Translator.Serializer.LoadShort(stream);
		this.chapterRewardInfoKeys = new List<byte>();
		this.chapterRewardInfo = new List<Reward>();
		int nListLoopCount = Translator.Serializer.LoadByte(stream);
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 byte chapterRewardInfoKeysItem = Translator.Serializer.LoadByte(stream);
		 // A fresh Reward is created for each entry and filled by LoadMessage. The key and the
		 // reward are added together, so both lists keep the same length.
		 Reward chapterRewardInfoItem = new Reward();
		 Translator.Serializer.LoadMessage(stream, chapterRewardInfoItem);
		 this.chapterRewardInfoKeys.Add(chapterRewardInfoKeysItem);
		 this.chapterRewardInfo.Add(chapterRewardInfoItem);
		 }
		this.bonusLevelFirstPassRewardInfoKeys = new List<byte>();
		this.bonusLevelFirstPassRewardInfo = new List<List<Reward>>();
		nListLoopCount = Translator.Serializer.LoadByte(stream);
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 byte bonusLevelFirstPassRewardInfoKeysItem = Translator.Serializer.LoadByte(stream);
		 List<Reward> bonusLevelFirstPassRewardInfoItem = new List<Reward>();
		 {
			// Each first-pass group has its own count. A zero count yields an empty inner list,
			// which is still added under its key.
			int nItemLoopCount = Translator.Serializer.LoadByte(stream);
			for (int j=0; j<nItemLoopCount; j+=1)
			 {
			 Reward bonusLevelFirstPassRewardInfoItemItem = new Reward();
			 Translator.Serializer.LoadMessage(stream, bonusLevelFirstPassRewardInfoItemItem);
			 bonusLevelFirstPassRewardInfoItem.Add(bonusLevelFirstPassRewardInfoItemItem);
			 }
		 }
		 this.bonusLevelFirstPassRewardInfoKeys.Add(bonusLevelFirstPassRewardInfoKeysItem);
		 this.bonusLevelFirstPassRewardInfo.Add(bonusLevelFirstPassRewardInfoItem);
		 }
		this.bonusLevelDailyPassRewardInfoKeys = new List<byte>();
		this.bonusLevelDailyPassRewardInfo = new List<List<Reward>>();
		nListLoopCount = Translator.Serializer.LoadByte(stream);
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 byte bonusLevelDailyPassRewardInfoKeysItem = Translator.Serializer.LoadByte(stream);
		 List<Reward> bonusLevelDailyPassRewardInfoItem = new List<Reward>();
		 {
			int nItemLoopCount = Translator.Serializer.LoadByte(stream);
			for (int j=0; j<nItemLoopCount; j+=1)
			 {
			 Reward bonusLevelDailyPassRewardInfoItemItem = new Reward();
			 Translator.Serializer.LoadMessage(stream, bonusLevelDailyPassRewardInfoItemItem);
			 bonusLevelDailyPassRewardInfoItem.Add(bonusLevelDailyPassRewardInfoItemItem);
			 }
		 }
		 this.bonusLevelDailyPassRewardInfoKeys.Add(bonusLevelDailyPassRewardInfoKeysItem);
		 this.bonusLevelDailyPassRewardInfo.Add(bonusLevelDailyPassRewardInfoItem);
		 }
		this.bonusLevelDailyRewardTimes = Translator.Serializer.LoadByte(stream);
		this.chapterRewardGot = new List<byte>();
		nListLoopCount = Translator.Serializer.LoadByte(stream);
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 byte chapterRewardGotItem = Translator.Serializer.LoadByte(stream);
		 this.chapterRewardGot.Add(chapterRewardGotItem);
		 }
		this.bonusLevelIsFirstPass = Translator.Serializer.LoadBoolean(stream);
		this.bonusLevelDailyPassTimes = Translator.Serializer.LoadByte(stream);
	}

	/// <summary>
	/// Set this before calling GetLength, Save or Load; none of them changes it.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
