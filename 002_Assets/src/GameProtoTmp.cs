/*
 * Defines request and response message classes that write their public fields to a BinaryWriter
 * and read them back from a BinaryReader. Each IMessage class keeps GetLength, Save and Load
 * walking the same fields in the same order. A field added, removed or reordered in one of them
 * must be mirrored in the other two, or the sizes and the byte stream stop matching. Unless the
 * sub-message flag is set, every message starts with its nMsgID as a big-endian Int32, and Load
 * throws RENVIVIAException when the first Int32 read differs. Nested records go through
 * Serializer's message helpers, except RES_Activity, which its container writes field by field.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Response whose reward section exists only when errorCode is 0. With errorCode 3, GetLength, Save
/// and Load all stop after the errorCode field, and rewardCount and rewardList are neither written
/// nor read.
/// </summary>
public sealed class RES_GetDayTask : IMessage
{
/// <summary>
/// Written as the header by Save and compared against the first Int32 by Load, so both ends must
/// use the same constant.
/// </summary>
public const int nMsgID = 10441;
/// <summary>
/// False after construction. When true, GetLength, Save and Load all skip the ID header, so the
/// writer and the reader of a stream must hold the same flag value.
/// </summary>
private bool bSubMessageFlag;
public  byte rewardType;
public  int taskId;
public  int errorCode;
/// <summary>
/// Load uses this byte, not the list, to decide how many rewards to read, so it must equal
/// rewardList.Count when saving. As a byte it limits the list to 0–255 entries.
/// </summary>
public  byte rewardCount;
/// <summary>
/// Load appends to this list without clearing it, so loading twice into one instance leaves the
/// entries of both reads.
/// </summary>
public List<DayTaskReward> rewardList = new List<DayTaskReward>();
public RES_GetDayTask()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
/// <summary>
/// Adds the Serializer size of each field in Save's order. The header size counts only when the
/// sub-message flag is false, and the reward part counts only when errorCode is 0.
/// </summary>
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetByteLength(rewardType);
length += Serializer.GetIntLength(taskId);
length += Serializer.GetIntLength(errorCode);
// Same errorCode == 0 test as in Save and Load; all three must keep it identical, or the computed
// length and the bytes actually written diverge.
if (errorCode == 0)
{
length += Serializer.GetByteLength(rewardCount);
// Sums over rewardList.Count, while Load counts by rewardCount, which is one more reason to keep
// the two equal.
for(int i= 0;i < rewardList.Count; i++)
{
 length += Serializer.GetMessageLength(rewardList[i]);
}
}
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
// IPAddress.HostToNetworkOrder puts the ID in big-endian order before BinaryWriter writes its four
// bytes; Load undoes this with NetworkToHostOrder.
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveByte(stream, rewardType);
Serializer.SaveInt(stream, taskId);
Serializer.SaveInt(stream, errorCode);
if (errorCode == 0)
{
Serializer.SaveByte(stream, rewardCount);
// Writes every list entry regardless of rewardCount; each entry's own bytes are produced by
// Serializer.SaveMessage.
foreach(var item in rewardList)
{
Serializer.SaveMessage(stream, item);
}
}
}
/// <summary>
/// Reads fields in exactly the order Save writes them. On a header mismatch it throws before
/// touching any field, so the object keeps its previous values.
/// </summary>
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
// A raw ReadInt32 converted back from network order, mirroring the raw Write in Save rather than
// going through Serializer.
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("RES_GetDayTask.Load() - Invalid message identifier");
}
rewardType = Serializer.LoadByte(stream);
taskId = Serializer.LoadInt(stream);
errorCode = Serializer.LoadInt(stream);
if (errorCode == 0)
{
rewardCount = Serializer.LoadByte(stream);
// The loop bound is the byte just read. With rewardCount 0 no entries are read and the list stays
// as it was.
for (int i = 0; i < rewardCount; i++)
{
var tmp_item = new DayTaskReward();
// Each entry is filled in place by Serializer.LoadMessage and then appended, preserving wire
// order.
Serializer.LoadMessage(stream, tmp_item);
rewardList.Add(tmp_item);
}
}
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
/// <summary>
/// Fixed-shape record of two Int32 fields, rewardType then count, with no conditional parts. Its
/// length is the same for every value apart from the optional header.
/// </summary>
public sealed class DayTaskReward : IMessage
{
public const int nMsgID = 10442;
private bool bSubMessageFlag;
public  int rewardType;
public  int count;
public DayTaskReward()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetIntLength(rewardType);
length += Serializer.GetIntLength(count);
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveInt(stream, rewardType);
Serializer.SaveInt(stream, count);
}
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("DayTaskReward.Load() - Invalid message identifier");
}
rewardType = Serializer.LoadInt(stream);
count = Serializer.LoadInt(stream);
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
/// <summary>
/// Request carrying a single long userNo after the optional header.
/// </summary>
public sealed class REQ_Share : IMessage
{
public const int nMsgID = 10310;
private bool bSubMessageFlag;
public  long userNo;
public REQ_Share()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetLongLength(userNo);
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveLong(stream, userNo);
}
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("REQ_Share.Load() - Invalid message identifier");
}
userNo = Serializer.LoadLong(stream);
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
/// <summary>
/// Response whose list length travels as a single byte, so at most 255 Reward entries can be
/// described by lstCount.
/// </summary>
public sealed class RES_Share : IMessage
{
public const int nMsgID = 10311;
private bool bSubMessageFlag;
/// <summary>
/// Load reads exactly this many entries, so it must match packsDatalst.Count on the sending side.
/// </summary>
public  byte lstCount;
public List<Reward> packsDatalst = new List<Reward>();
public RES_Share()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetByteLength(lstCount);
for(int i= 0;i < packsDatalst.Count; i++)
{
 length += Serializer.GetMessageLength(packsDatalst[i]);
}
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveByte(stream, lstCount);
// Iterates the list itself, not lstCount; GetLength does the same, so length and output agree even
// when lstCount differs.
foreach(var item in packsDatalst)
{
Serializer.SaveMessage(stream, item);
}
}
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("RES_Share.Load() - Invalid message identifier");
}
lstCount = Serializer.LoadByte(stream);
// Entries are appended to packsDatalst without clearing it first.
for (int i = 0; i < lstCount; i++)
{
var tmp_item = new Reward();
Serializer.LoadMessage(stream, tmp_item);
packsDatalst.Add(tmp_item);
}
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
/// <summary>
/// Request whose enum field travels as a plain Int32 after two longs: userNo, then orderNo, then
/// itemType.
/// </summary>
public sealed class REQ_Query_Order : IMessage
{
public const int nMsgID = 39948407;
private bool bSubMessageFlag;
public  long userNo;
public  long orderNo;
public  CommonRewardType itemType;
public REQ_Query_Order()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetLongLength(userNo);
length += Serializer.GetLongLength(orderNo);
// The enum is cast to int so its size and encoding are those of an ordinary Int32.
length += Serializer.GetIntLength((int)itemType);
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveLong(stream, userNo);
Serializer.SaveLong(stream, orderNo);
Serializer.SaveInt(stream, (int)itemType);
}
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("REQ_Query_Order.Load() - Invalid message identifier");
}
userNo = Serializer.LoadLong(stream);
orderNo = Serializer.LoadLong(stream);
// Casting an int to an enum in C# performs no range check, so an undefined number arrives as an
// unnamed CommonRewardType value instead of an error.
itemType  = (CommonRewardType)Serializer.LoadInt(stream);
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
/// <summary>
/// Response with a long, one UTF-8 string and five Int32 fields, read and written in declaration
/// order.
/// </summary>
public sealed class RES_Query_Order : IMessage
{
public const int nMsgID = 72517989;
private bool bSubMessageFlag;
public  long orderNo;
public  string goodsID;
public  int goodsCount;
public  int status;
public  int errCode;
public  int getRubbyCount;
public  int rubbyCount;
public RES_Query_Order()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetLongLength(orderNo);
// The string length depends on its UTF-8 encoding, so the same encoding name must be passed here,
// in Save and in Load.
length += Serializer.GetStringLength(goodsID, "utf-8");
length += Serializer.GetIntLength(goodsCount);
length += Serializer.GetIntLength(status);
length += Serializer.GetIntLength(errCode);
length += Serializer.GetIntLength(getRubbyCount);
length += Serializer.GetIntLength(rubbyCount);
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveLong(stream, orderNo);
// Serializer.SaveString writes goodsID with the same "utf-8" name that LoadString uses on the
// other side.
Serializer.SaveString(stream, goodsID, "utf-8");
Serializer.SaveInt(stream, goodsCount);
Serializer.SaveInt(stream, status);
Serializer.SaveInt(stream, errCode);
Serializer.SaveInt(stream, getRubbyCount);
Serializer.SaveInt(stream, rubbyCount);
}
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("RES_Query_Order.Load() - Invalid message identifier");
}
orderNo = Serializer.LoadLong(stream);
goodsID = Serializer.LoadString(stream, "utf-8");
goodsCount = Serializer.LoadInt(stream);
status = Serializer.LoadInt(stream);
errCode = Serializer.LoadInt(stream);
getRubbyCount = Serializer.LoadInt(stream);
rubbyCount = Serializer.LoadInt(stream);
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
/// <summary>
/// Message with no body: its length is the header size, or nothing at all when the sub-message flag
/// is set.
/// </summary>
public sealed class REQ_Support : IMessage
{
public const int nMsgID = 10300;
private bool bSubMessageFlag;
public REQ_Support()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
}
/// <summary>
/// Only validates the header; there are no fields to read.
/// </summary>
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("REQ_Support.Load() - Invalid message identifier");
}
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
/// <summary>
/// Response carrying one UTF-8 string, MaintenanceContent, after the optional header.
/// </summary>
public sealed class RES_Support : IMessage
{
public const int nMsgID = 10301;
private bool bSubMessageFlag;
public  string MaintenanceContent;
public RES_Support()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
// Size follows the UTF-8 encoding of MaintenanceContent, matching what SaveString writes below.
length += Serializer.GetStringLength(MaintenanceContent, "utf-8");
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveString(stream, MaintenanceContent, "utf-8");
}
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("RES_Support.Load() - Invalid message identifier");
}
MaintenanceContent = Serializer.LoadString(stream, "utf-8");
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
/// <summary>
/// Plain data record, not an IMessage, with no ID or flag. RES_V220_ActivityInfo serializes its
/// fields inline in declaration order, so a new field here must also be added to all three methods
/// there.
/// </summary>
public class RES_Activity
{
public  int activityID;
public  string activityName;
public  long activityStartTime;
public  long activityEndTime;
public  string activityContent;
public  bool isRead;
public  bool isHot;
public  byte bgID;
public  byte modifiedID;
public  byte pictureID;
public RES_Activity()
{
}
}
/// <summary>
/// Request carrying only userNo after the optional header.
/// </summary>
public sealed class REQ_V220_ActivityInfo : IMessage
{
public const int nMsgID = 10390;
private bool bSubMessageFlag;
public  long userNo;
public REQ_V220_ActivityInfo()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetLongLength(userNo);
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveLong(stream, userNo);
}
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("REQ_V220_ActivityInfo.Load() - Invalid message identifier");
}
userNo = Serializer.LoadLong(stream);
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
/// <summary>
/// Response whose list count is a full Int32, unlike the byte counts used elsewhere, followed by
/// each activity's ten fields inline.
/// </summary>
public sealed class RES_V220_ActivityInfo : IMessage
{
public const int nMsgID = 10391;
private bool bSubMessageFlag;
/// <summary>
/// Load reads exactly lstCount activities; Save writes lstCount entries from activityDatalst.
/// </summary>
public  int lstCount;
public List<RES_Activity> activityDatalst = new List<RES_Activity>();
public RES_V220_ActivityInfo()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetIntLength(lstCount);
// Sums over the list's actual Count, field by field in the same order Save writes them.
for(int i= 0;i < activityDatalst.Count; i++)
{
length += Serializer.GetIntLength(activityDatalst[i].activityID);
length += Serializer.GetStringLength(activityDatalst[i].activityName, "utf-8");
length += Serializer.GetLongLength(activityDatalst[i].activityStartTime);
length += Serializer.GetLongLength(activityDatalst[i].activityEndTime);
length += Serializer.GetStringLength(activityDatalst[i].activityContent, "utf-8");
length += Serializer.GetBooleanLength(activityDatalst[i].isRead);
length += Serializer.GetBooleanLength(activityDatalst[i].isHot);
length += Serializer.GetByteLength(activityDatalst[i].bgID);
length += Serializer.GetByteLength(activityDatalst[i].modifiedID);
length += Serializer.GetByteLength(activityDatalst[i].pictureID);
}
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveInt(stream, lstCount);
// Keep lstCount equal to activityDatalst.Count. Save indexes the list lstCount times, so a larger
// count throws ArgumentOutOfRangeException, while GetLength measures the whole list.
for(int i= 0; i < lstCount ; i++)
{
// Field order here must stay identical to GetLength above and Load below: activityID,
// activityName, the two times, activityContent, isRead, isHot, bgID, modifiedID, pictureID.
Serializer.SaveInt(stream, activityDatalst[i].activityID);
Serializer.SaveString(stream, activityDatalst[i].activityName, "utf-8");
Serializer.SaveLong(stream, activityDatalst[i].activityStartTime);
Serializer.SaveLong(stream, activityDatalst[i].activityEndTime);
Serializer.SaveString(stream, activityDatalst[i].activityContent, "utf-8");
Serializer.SaveBoolean(stream, activityDatalst[i].isRead);
Serializer.SaveBoolean(stream, activityDatalst[i].isHot);
Serializer.SaveByte(stream, activityDatalst[i].bgID);
Serializer.SaveByte(stream, activityDatalst[i].modifiedID);
Serializer.SaveByte(stream, activityDatalst[i].pictureID);
}
}
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("RES_V220_ActivityInfo.Load() - Invalid message identifier");
}
lstCount = Serializer.LoadInt(stream);
// Builds a new RES_Activity for each count and fills it in Save's field order, logging every value
// as it is read.
for(int i= 0; i < lstCount; i ++)
{
var tmp_item = new RES_Activity();
tmp_item.activityID = Serializer.LoadInt(stream);
Logger.Log("activityID ^^^^^^^^^^^^^^^^^^^^^^^"+tmp_item.activityID);
tmp_item.activityName = Serializer.LoadString(stream, "utf-8");
Logger.Log("activityName ^^^^^^^^^^^^^^^^^^^^^^^"+tmp_item.activityName);
tmp_item.activityStartTime = Serializer.LoadLong(stream);
Logger.Log("activityStartTime ^^^^^^^^^^^^^^^^^^^^^^^"+tmp_item.activityStartTime);
tmp_item.activityEndTime = Serializer.LoadLong(stream);
Logger.Log("activityEndTime ^^^^^^^^^^^^^^^^^^^^^^^"+tmp_item.activityEndTime);
tmp_item.activityContent = Serializer.LoadString(stream, "utf-8");
Logger.Log("activityContent ^^^^^^^^^^^^^^^^^^^^^^^"+tmp_item.activityContent);
tmp_item.isRead = Serializer.LoadBoolean(stream);
Logger.Log("isRead ^^^^^^^^^^^^^^^^^^^^^^^"+tmp_item.isRead);
tmp_item.isHot = Serializer.LoadBoolean(stream);
Logger.Log("isHot ^^^^^^^^^^^^^^^^^^^^^^^"+tmp_item.isHot);
tmp_item.bgID = Serializer.LoadByte(stream);
Logger.Log("bgID ^^^^^^^^^^^^^^^^^^^^^^^"+tmp_item.bgID);
tmp_item.modifiedID = Serializer.LoadByte(stream);
Logger.Log("modifiedID ^^^^^^^^^^^^^^^^^^^^^^^"+tmp_item.modifiedID);
tmp_item.pictureID = Serializer.LoadByte(stream);
Logger.Log("pictureID ^^^^^^^^^^^^^^^^^^^^^^^"+tmp_item.pictureID);
// Appended without clearing, so activities from earlier loads remain in the list.
activityDatalst.Add(tmp_item);
}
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
/// <summary>
/// Request carrying userNo then an Int32 id, in that order on the wire.
/// </summary>
public sealed class REQ_ReadActivity : IMessage
{
public const int nMsgID = 10290;
private bool bSubMessageFlag;
public  long userNo;
public  int id;
public REQ_ReadActivity()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetLongLength(userNo);
length += Serializer.GetIntLength(id);
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveLong(stream, userNo);
Serializer.SaveInt(stream, id);
}
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("REQ_ReadActivity.Load() - Invalid message identifier");
}
userNo = Serializer.LoadLong(stream);
id = Serializer.LoadInt(stream);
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
/// <summary>
/// Response carrying only an Int32 errCode after the optional header.
/// </summary>
public sealed class RES_ReadActivity : IMessage
{
public const int nMsgID = 10291;
private bool bSubMessageFlag;
public  int errCode;
public RES_ReadActivity()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetIntLength(errCode);
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveInt(stream, errCode);
}
/// <summary>
/// Reads the header check and then errCode, matching Save's two writes.
/// </summary>
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("RES_ReadActivity.Load() - Invalid message identifier");
}
errCode = Serializer.LoadInt(stream);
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
/// <summary>
/// Request carrying userNo followed by two UTF-8 strings; position precedes action in all three
/// methods.
/// </summary>
public sealed class REQ_NoviceGuide : IMessage
{
public const int nMsgID = 10260;
private bool bSubMessageFlag;
public  long userNo;
public  string position;
public  string action;
public REQ_NoviceGuide()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetLongLength(userNo);
// Each string's size depends on its UTF-8 encoding, so the two lengths vary with content.
length += Serializer.GetStringLength(position, "utf-8");
length += Serializer.GetStringLength(action, "utf-8");
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveLong(stream, userNo);
Serializer.SaveString(stream, position, "utf-8");
Serializer.SaveString(stream, action, "utf-8");
}
/// <summary>
/// Reads the strings back in the same position-then-action order that Save writes them.
/// </summary>
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("REQ_NoviceGuide.Load() - Invalid message identifier");
}
userNo = Serializer.LoadLong(stream);
position = Serializer.LoadString(stream, "utf-8");
action = Serializer.LoadString(stream, "utf-8");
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
/// <summary>
/// Response carrying only an Int32 error after the optional header.
/// </summary>
public sealed class RES_NoviceGuide : IMessage
{
public const int nMsgID = 10261;
private bool bSubMessageFlag;
public  int error;
public RES_NoviceGuide()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetIntLength(error);
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveInt(stream, error);
}
/// <summary>
/// Validates the header, then reads the single error field.
/// </summary>
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("RES_NoviceGuide.Load() - Invalid message identifier");
}
error = Serializer.LoadInt(stream);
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
/// <summary>
/// Request carrying only userNo after the optional header.
/// </summary>
public sealed class REQ_ServerTime : IMessage
{
public const int nMsgID = 10240;
private bool bSubMessageFlag;
public  long userNo;
public REQ_ServerTime()
{
bSubMessageFlag = false;
}
public override int  GetID()
{
return nMsgID;
}
public override int  GetLength()
{
int length = 0;
if (!bSubMessageFlag)
{
length += Serializer.GetIntLength(nMsgID);
}
length += Serializer.GetLongLength(userNo);
return length;
}
public override void Save(BinaryWriter stream)
{
if (!bSubMessageFlag)
{
stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
}
Serializer.SaveLong(stream, userNo);
}
/// <summary>
/// Throws RENVIVIAException on a header mismatch before reading userNo.
/// </summary>
public override void Load(BinaryReader stream)
{
if (!bSubMessageFlag)
{
int messageid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
if (messageid != nMsgID)
throw new RENVIVIAException("REQ_ServerTime.Load() - Invalid message identifier");
}
userNo = Serializer.LoadLong(stream);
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
