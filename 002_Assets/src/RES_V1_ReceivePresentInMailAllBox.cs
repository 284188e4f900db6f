//-----------------------------------------------------------------------------
/// This is a generated source file
/// Do not edit the contents of this file!!!
//-----------------------------------------------------------------------------

using System.IO;
using System.Net;
using System.Collections.Generic;
using System;

public sealed class RES_V1_ReceivePresentInMailAllBox : RENVIVIA.IMessage
{

	public RES_V1_ReceivePresentInMailAllBox() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return nMsgID; }
	public override int GetLength() {
		int nTempLength = 0;
		if(false == bSubMessageFlag) {
			nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nErrCode);
		nTempLength += sizeof(int);
		foreach(RENVIVIA.IMessage fieldItem in listMailRewardData)
		{
			nTempLength += RENVIVIA.Translator.Serializer.GetMessageLength(fieldItem);
		}
		return nTempLength;
	}

	public override void Save(BinaryWriter stream) {
		if(false == bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, nErrCode);
		stream.Write(IPAddress.HostToNetworkOrder(listMailRewardData.Count));
		foreach(RENVIVIA.IMessage fieldItem in listMailRewardData)
		{
			RENVIVIA.Translator.Serializer.SaveMessage(stream, fieldItem);
		}
	}

	public override void Load(BinaryReader stream) {
		if(false == bSubMessageFlag)
		{
			int nDecodeID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != nDecodeID) {
				throw new RENVIVIA.RENVIVIAException("RES_V1_ReceivePresentInMailAllBox.Load() - Invalid message identifier");
			}
		}
		nErrCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		listMailRewardData.Clear();
		int nListMailRewardDataLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int nIndex = 0; nIndex < nListMailRewardDataLength; ++nIndex)
		{
			MailRewardData fieldItem = new MailRewardData();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, fieldItem);
			listMailRewardData.Add(fieldItem);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

	public const int nMsgID = 10421;
	private bool bSubMessageFlag;
	public int nErrCode;
	public List<MailRewardData> listMailRewardData = new List<MailRewardData>();
}

public sealed class MailRewardData : RENVIVIA.IMessage
{

	public MailRewardData() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return nMsgID; }
	public override int GetLength() {
		int nTempLength = 0;
		if(false == bSubMessageFlag) {
			nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nTempLength += RENVIVIA.Translator.Serializer.GetIntLength((int)nRewardType);
		nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nRewardAmount);
		nTempLength += RENVIVIA.Translator.Serializer.GetStringLength(strFriendMid, "utf-8");
		nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nMailType);
		return nTempLength;
	}

	public override void Save(BinaryWriter stream) {
		if(false == bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, (int)nRewardType);
		RENVIVIA.Translator.Serializer.SaveInt(stream, nRewardAmount);
		RENVIVIA.Translator.Serializer.SaveString(stream, strFriendMid, "utf-8");
		RENVIVIA.Translator.Serializer.SaveInt(stream, nMailType);
	}

	public override void Load(BinaryReader stream) {
		if(false == bSubMessageFlag)
		{
			int nDecodeID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != nDecodeID) {
				throw new RENVIVIA.RENVIVIAException("MAILINFO_V220.Load() - Invalid message identifier");
			}
		}
		nRewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadInt(stream);
		nRewardAmount = RENVIVIA.Translator.Serializer.LoadInt(stream);
		strFriendMid = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		nMailType = RENVIVIA.Translator.Serializer.LoadInt(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

	public const int nMsgID = 37780475;
	private bool bSubMessageFlag;
	public CommonRewardType nRewardType;
	public int nRewardAmount;
	public string strFriendMid;
	public int nMailType;
}

public sealed class RES_AnnounceMessage : RENVIVIA.IMessage
{

	public RES_AnnounceMessage() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return nMsgID; }
	public override int GetLength() {
		int nTempLength = 0;
		if(false == bSubMessageFlag) {
			nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nTempLength += RENVIVIA.Translator.Serializer.GetStringLength(text, "utf-8");
		return nTempLength;
	}

	public override void Save(BinaryWriter stream) {
		if(false == bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveString(stream, text, "utf-8");
	}

	public override void Load(BinaryReader stream) {
		if(false == bSubMessageFlag)
		{
			int nDecodeID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != nDecodeID) {
				throw new RENVIVIA.RENVIVIAException("RES_AnnounceMessage.Load() - Invalid message identifier");
			}
		}
		text = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

	public const int nMsgID = 237482266;
	private bool bSubMessageFlag;
	public string text;
}

public sealed class RES_MaintanenceWarning : RENVIVIA.IMessage
{

	public RES_MaintanenceWarning() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return nMsgID; }
	public override int GetLength() {
		int nTempLength = 0;
		if(false == bSubMessageFlag) {
			nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(maintanenceId);
		nTempLength += RENVIVIA.Translator.Serializer.GetLongLength(beginMills);
		nTempLength += RENVIVIA.Translator.Serializer.GetLongLength(endMills);
		return nTempLength;
	}

	public override void Save(BinaryWriter stream) {
		if(false == bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, maintanenceId);
		RENVIVIA.Translator.Serializer.SaveLong(stream, beginMills);
		RENVIVIA.Translator.Serializer.SaveLong(stream, endMills);
	}

	public override void Load(BinaryReader stream) {
		if(false == bSubMessageFlag)
		{
			int nDecodeID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != nDecodeID) {
				throw new RENVIVIA.RENVIVIAException("RES_MaintanenceWarning.Load() - Invalid message identifier");
			}
		}
		maintanenceId = RENVIVIA.Translator.Serializer.LoadInt(stream);
		beginMills = RENVIVIA.Translator.Serializer.LoadLong(stream);
		endMills = RENVIVIA.Translator.Serializer.LoadLong(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

	public const int nMsgID = 249433690;
	private bool bSubMessageFlag;
	public int maintanenceId;
	public long beginMills;
	public long endMills;
}

public sealed class LOBBY_NOTICEINFO : RENVIVIA.IMessage
{

	public LOBBY_NOTICEINFO() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return nMsgID; }
	public override int GetLength() {
		int nTempLength = 0;
		if(false == bSubMessageFlag) {
			nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nTempLength += RENVIVIA.Translator.Serializer.GetLongLength(llNoticeSeq);
		nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nGameNo);
		nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nOrders);
		nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nNoticeType);
		nTempLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isAlways);
		nTempLength += RENVIVIA.Translator.Serializer.GetStringLength(strTitle, "utf-8");
		nTempLength += RENVIVIA.Translator.Serializer.GetStringLength(strContent, "utf-8");
		nTempLength += RENVIVIA.Translator.Serializer.GetStringLength(strUrl, "utf-8");
		return nTempLength;
	}

	public override void Save(BinaryWriter stream) {
		if(false == bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveLong(stream, llNoticeSeq);
		RENVIVIA.Translator.Serializer.SaveInt(stream, nGameNo);
		RENVIVIA.Translator.Serializer.SaveInt(stream, nOrders);
		RENVIVIA.Translator.Serializer.SaveInt(stream, nNoticeType);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, isAlways);
		RENVIVIA.Translator.Serializer.SaveString(stream, strTitle, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, strContent, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, strUrl, "utf-8");
	}

	public override void Load(BinaryReader stream) {
		if(false == bSubMessageFlag)
		{
			int nDecodeID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != nDecodeID) {
				throw new RENVIVIA.RENVIVIAException("LOBBY_NOTICEINFO.Load() - Invalid message identifier");
			}
		}
		llNoticeSeq = RENVIVIA.Translator.Serializer.LoadLong(stream);
		nGameNo = RENVIVIA.Translator.Serializer.LoadInt(stream);
		nOrders = RENVIVIA.Translator.Serializer.LoadInt(stream);
		nNoticeType = RENVIVIA.Translator.Serializer.LoadInt(stream);
		isAlways = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		strTitle = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		strContent = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		strUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

	public const int nMsgID = 149981370;
	private bool bSubMessageFlag;
	public long llNoticeSeq;
	public int nGameNo;
	public int nOrders;
	public int nNoticeType;
	public bool isAlways;
	public string strTitle;
	public string strContent;
	public string strUrl;
}

public sealed class REQ_NoticeList : RENVIVIA.IMessage
{

	public REQ_NoticeList() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return nMsgID; }
	public override int GetLength() {
		int nTempLength = 0;
		if(false == bSubMessageFlag) {
			nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nTempLength += RENVIVIA.Translator.Serializer.GetLongLength(nUserNo);
		return nTempLength;
	}

	public override void Save(BinaryWriter stream) {
		if(false == bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveLong(stream, nUserNo);
	}

	public override void Load(BinaryReader stream) {
		if(false == bSubMessageFlag)
		{
			int nDecodeID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != nDecodeID) {
				throw new RENVIVIA.RENVIVIAException("REQ_NoticeList.Load() - Invalid message identifier");
			}
		}
		nUserNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

	public const int nMsgID = 116433082;
	private bool bSubMessageFlag;
	public long nUserNo;
}

public sealed class RES_NoticeList : RENVIVIA.IMessage
{

	public RES_NoticeList() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return nMsgID; }
	public override int GetLength() {
		int nTempLength = 0;
		if(false == bSubMessageFlag) {
			nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nTempLength += sizeof(int);
		foreach(RENVIVIA.IMessage fieldItem in noticeList)
		{
			nTempLength += RENVIVIA.Translator.Serializer.GetMessageLength(fieldItem);
		}
		return nTempLength;
	}

	public override void Save(BinaryWriter stream) {
		if(false == bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		stream.Write(IPAddress.HostToNetworkOrder(noticeList.Count));
		foreach(RENVIVIA.IMessage fieldItem in noticeList)
		{
			RENVIVIA.Translator.Serializer.SaveMessage(stream, fieldItem);
		}
	}

	public override void Load(BinaryReader stream) {
		if(false == bSubMessageFlag)
		{
			int nDecodeID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != nDecodeID) {
				throw new RENVIVIA.RENVIVIAException("RES_NoticeList.Load() - Invalid message identifier");
			}
		}
		noticeList.Clear();
		int nNoticeListLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int nIndex = 0; nIndex < nNoticeListLength; ++nIndex)
		{
			LOBBY_NOTICEINFO fieldItem = new LOBBY_NOTICEINFO();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, fieldItem);
			noticeList.AddLast(fieldItem);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

	public const int nMsgID = 55603306;
	private bool bSubMessageFlag;
	public LinkedList<LOBBY_NOTICEINFO> noticeList = new LinkedList<LOBBY_NOTICEINFO>();
}

public sealed class NOTICE_INFO : RENVIVIA.IMessage
{

	public NOTICE_INFO() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return nMsgID; }
	public override int GetLength() {
		int nTempLength = 0;
		if(false == bSubMessageFlag) {
			nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nTempLength += RENVIVIA.Translator.Serializer.GetLongLength(llNoticeSeq);
		nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(noticeInfoType);
		nTempLength += RENVIVIA.Translator.Serializer.GetStringLength(thumbnailImageURL, "utf-8");
		nTempLength += RENVIVIA.Translator.Serializer.GetStringLength(noticeImageURL, "utf-8");
		nTempLength += RENVIVIA.Translator.Serializer.GetStringLength(noticeLinkURL, "utf-8");
		return nTempLength;
	}

	public override void Save(BinaryWriter stream) {
		if(false == bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveLong(stream, llNoticeSeq);
		RENVIVIA.Translator.Serializer.SaveInt(stream, noticeInfoType);
		RENVIVIA.Translator.Serializer.SaveString(stream, thumbnailImageURL, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, noticeImageURL, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, noticeLinkURL, "utf-8");
	}

	public override void Load(BinaryReader stream) {
		if(false == bSubMessageFlag)
		{
			int nDecodeID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != nDecodeID) {
				throw new RENVIVIA.RENVIVIAException("NOTICE_INFO.Load() - Invalid message identifier");
			}
		}
		llNoticeSeq = RENVIVIA.Translator.Serializer.LoadLong(stream);
		noticeInfoType = RENVIVIA.Translator.Serializer.LoadInt(stream);
		thumbnailImageURL = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		noticeImageURL = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		noticeLinkURL = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

	public const int nMsgID = 90480938;
	private bool bSubMessageFlag;
	public long llNoticeSeq;
	public int noticeInfoType;
	public string thumbnailImageURL;
	public string noticeImageURL;
	public string noticeLinkURL;
}

public sealed class REQ_NoticeInfoList : RENVIVIA.IMessage
{

	public REQ_NoticeInfoList() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return nMsgID; }
	public override int GetLength() {
		int nTempLength = 0;
		if(false == bSubMessageFlag) {
			nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nTempLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);
		return nTempLength;
	}

	public override void Save(BinaryWriter stream) {
		if(false == bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveLong(stream, userNo);
	}

	public override void Load(BinaryReader stream) {
		if(false == bSubMessageFlag)
		{
			int nDecodeID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != nDecodeID) {
				throw new RENVIVIA.RENVIVIAException("REQ_NoticeInfoList.Load() - Invalid message identifier");
			}
		}
		userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

	public const int nMsgID = 232517546;
	private bool bSubMessageFlag;
	public long userNo;
}

public sealed class RES_NoticeInfoList : RENVIVIA.IMessage
{

	public RES_NoticeInfoList() {
		bSubMessageFlag = false;
	}

	public override int GetID() { return nMsgID; }
	public override int GetLength() {
		int nTempLength = 0;
		if(false == bSubMessageFlag) {
			nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nTempLength += RENVIVIA.Translator.Serializer.GetIntLength(nErrCode);
		nTempLength += sizeof(int);
		foreach(RENVIVIA.IMessage fieldItem in noticeInfoList)
		{
			nTempLength += RENVIVIA.Translator.Serializer.GetMessageLength(fieldItem);
		}
		return nTempLength;
	}

	public override void Save(BinaryWriter stream) {
		if(false == bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, nErrCode);
		stream.Write(IPAddress.HostToNetworkOrder(noticeInfoList.Count));
		foreach(RENVIVIA.IMessage fieldItem in noticeInfoList)
		{
			RENVIVIA.Translator.Serializer.SaveMessage(stream, fieldItem);
		}
	}

	public override void Load(BinaryReader stream) {
		if(false == bSubMessageFlag)
		{
			int nDecodeID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != nDecodeID) {
				throw new RENVIVIA.RENVIVIAException("RES_NoticeInfoList.Load() - Invalid message identifier");
			}
		}
		nErrCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		noticeInfoList.Clear();
		int nNoticeInfoListLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int nIndex = 0; nIndex < nNoticeInfoListLength; ++nIndex)
		{
			NOTICE_INFO fieldItem = new NOTICE_INFO();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, fieldItem);
			noticeInfoList.Add(fieldItem);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}

	public const int nMsgID = 120308938;
	private bool bSubMessageFlag;
	public int nErrCode;
	public List<NOTICE_INFO> noticeInfoList = new List<NOTICE_INFO>();
}
