/*
 * Defines a request that sends a user number, a stage level and a list of friend numbers, and a
 * reply that carries only an error code. The request writes the friend list as a one-byte count
 * followed by one long per friend. GetLength adds 1 for that count plus each long's length. The
 * reply is a single int after the optional big-endian ID header.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class REQ_StageOpenReqFriendHelp : IMessage
{ 
	public const int nMsgID = 10791;

	private bool bSubMessageFlag;

public long nUserNo;
public short nStageLevel;
/// <summary>
/// GetLength and Save both read its Count, so it must be set before either runs; Load always
/// replaces it with a new list.
/// </summary>
public List<long> friendNoList;

	public REQ_StageOpenReqFriendHelp()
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

		if (!bSubMessageFlag) {length += Translator.Serializer.GetIntLength(REQ_StageOpenReqFriendHelp.nMsgID);}
length += Translator.Serializer.GetLongLength(this.nUserNo);
length += Translator.Serializer.GetShortLength(this.nStageLevel);
// The 1 is the count byte Save writes before the friend numbers.
length += 1;
int nListBaseLength = 0;
int nListLoopCount = this.friendNoList.Count;
for (int i=0; i<nListLoopCount; i+=1)
 {
 nListBaseLength += Translator.Serializer.GetLongLength(this.friendNoList[i]);
 }
length += nListBaseLength;

		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {stream.Write(IPAddress.HostToNetworkOrder(REQ_StageOpenReqFriendHelp.nMsgID));}
Translator.Serializer.SaveLong(stream, this.nUserNo);
Translator.Serializer.SaveShort(stream, this.nStageLevel);
// The count is stored in one byte, so at most 255 friends round-trip. A list of 256 would be
// prefixed with 0 while all 256 longs are still written.
int nListLoopCount = this.friendNoList.Count;
Translator.Serializer.SaveByte(stream, (byte)nListLoopCount);
for (int i=0; i<nListLoopCount; i+=1)
 {
 Translator.Serializer.SaveLong(stream, this.friendNoList[i]);
 }
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID)
			{
				throw new RENVIVIAException("REQ_StageOpenReqFriendHelp.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = Translator.Serializer.LoadLong(stream);
		this.nStageLevel = Translator.Serializer.LoadShort(stream);
		this.friendNoList = new List<long>();
		// A zero count leaves friendNoList empty but non-null.
		int nListLoopCount = Translator.Serializer.LoadByte(stream);
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 long friendNoListItem = Translator.Serializer.LoadLong(stream);
		 this.friendNoList.Add(friendNoListItem);
		 }
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
public sealed class RES_StageOpenReqFriendHelp : IMessage
{ 
	public const int nMsgID = 10792;

	private bool bSubMessageFlag;

public int nErrCode; 

	public RES_StageOpenReqFriendHelp()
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

		if (!bSubMessageFlag) {length += Translator.Serializer.GetIntLength(RES_StageOpenReqFriendHelp.nMsgID);}
length += Translator.Serializer.GetIntLength(this.nErrCode);

		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {stream.Write(IPAddress.HostToNetworkOrder(RES_StageOpenReqFriendHelp.nMsgID));}
Translator.Serializer.SaveInt(stream, this.nErrCode);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID)
			{
				throw new RENVIVIAException("RES_StageOpenReqFriendHelp.Load() - Invalid message identifier");
			}
		}
		// Nothing follows the error code in this reply, so Load reads just this int whatever its
		// value.
		this.nErrCode = Translator.Serializer.LoadInt(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
