/*
 * Message classes that turn a fixed sequence of typed fields into bytes on a BinaryWriter and read
 * them back from a BinaryReader. GetLength, Save and Load in each class must visit the same fields
 * in the same order with the same widths, because the bytes carry no field tags and Load relies
 * only on position. When the sub-message flag is false, Save writes the 4-byte message id first in
 * network byte order, and Load reads and checks it, throwing RENVIVIAException on a mismatch.
 * RES_GameDataSync also reads and writes a shared value held on LPCommon.instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

/// <summary>
/// Carries three lists of nested messages plus one trailing int taken from LPCommon.instance rather
/// than from a field of this class. Each list is written as an Int32 count followed by that many
/// nested messages.
/// </summary>
public sealed class RES_GameDataSync : RENVIVIA.IMessage {
    public RES_GameDataSync() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// Adds up the byte size of the id (only when standalone), three count-prefixed lists and the
    /// trailing int. The lists are summed in a different order than Save writes them, but addition
    /// ignores order, so the total still matches the bytes Save produces.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        { // list of GameConstValue
            // These 4 bytes are the Int32 element count that Save writes ahead of each list; an
            // empty list still costs these 4 bytes.
            nLen += 4;
            foreach(RENVIVIA.IMessage message in constValues) {
                nLen += RENVIVIA.Translator.Serializer.GetMessageLength(message);
            }
        }
        { // list of ItemGoodsData
            nLen += 4;
            foreach(RENVIVIA.IMessage message in itemGoodsDatas) {
                nLen += RENVIVIA.Translator.Serializer.GetMessageLength(message);
            }
        }
        { // list of HeartGoodsData
            nLen += 4;
            foreach(RENVIVIA.IMessage message in heartGoodsDatas) {
                nLen += RENVIVIA.Translator.Serializer.GetMessageLength(message);
            }
        }
        // The length comes from the shared LPCommon value at the moment of the call, so it should
        // match the value that Save will write next.
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(LPCommon.instance._key_registered_user_count);

        return nLen;
    }

    /// <summary>
    /// Writes the lists in the order item goods, heart goods, const values. Load reads in exactly
    /// this order, so reordering any block here means reordering Load the same way.
    /// </summary>
    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            // HostToNetworkOrder turns the int into big-endian byte order. On a little-endian host
            // 0x01020304 comes out as the bytes 01 02 03 04 rather than 04 03 02 01.
            stream.Write(IPAddress.HostToNetworkOrder(RES_GameDataSync.nMsgID));
        }
        { // list of ItemGoodsData
            // The count is taken from the live list, so the prefix always agrees with the number
            // of elements written by the loop that follows.
            stream.Write(IPAddress.HostToNetworkOrder(itemGoodsDatas.Count));
            foreach(RENVIVIA.IMessage message in itemGoodsDatas) {
                RENVIVIA.Translator.Serializer.SaveMessage(stream, message);
            }
        }
        { // list of HeartGoodsData
            stream.Write(IPAddress.HostToNetworkOrder(heartGoodsDatas.Count));
            foreach(RENVIVIA.IMessage message in heartGoodsDatas) {
                RENVIVIA.Translator.Serializer.SaveMessage(stream, message);
            }
        }
        { // list of GameConstValue
            stream.Write(IPAddress.HostToNetworkOrder(constValues.Count));
            foreach(RENVIVIA.IMessage message in constValues) {
                RENVIVIA.Translator.Serializer.SaveMessage(stream, message);
            }
        }
        // The final int on the wire is the current LPCommon.instance value, not a field of this
        // message.
        stream.Write(IPAddress.HostToNetworkOrder(LPCommon.instance._key_registered_user_count));
    }

    /// <summary>
    /// Reads the optional id, then the three lists in Save's order, then the trailing int. Any of
    /// the three lists may come through empty.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != RES_GameDataSync.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("RES_GameDataSync.Load() - Invalid message identifier");
            }
        }
        {
            // Clearing first makes a repeated Load on the same object replace the old entries
            // instead of adding to them.
            this.itemGoodsDatas.Clear();
            // The count is converted back from network order. A count of zero or less makes the
            // loop run no times, so the list stays empty.
            int nListSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for(int i=0; i < nListSize; ++i) {
                // A fresh ItemGoodsData is created for each entry and filled in place by
                // LoadMessage before it is added.
                ItemGoodsData message = new ItemGoodsData();
                RENVIVIA.Translator.Serializer.LoadMessage(stream, message);
                this.itemGoodsDatas.Add(message);
            }
        }
        {
            this.heartGoodsDatas.Clear();
            int nListSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for(int i=0; i < nListSize; ++i) {
                HeartGoodsData message = new HeartGoodsData();
                RENVIVIA.Translator.Serializer.LoadMessage(stream, message);
                this.heartGoodsDatas.Add(message);
            }
        }
        {
            // Const values come last among the lists here, although the field is declared first
            // and GetLength sums it first; only Save and Load set the order on the wire.
            this.constValues.Clear();
            int nListSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for(int i=0; i < nListSize; ++i) {
                GameConstValue message = new GameConstValue();
                RENVIVIA.Translator.Serializer.LoadMessage(stream, message);
                this.constValues.Add(message);
            }
        }

        // Loading this message has a side effect: it overwrites the shared LPCommon.instance value
        // seen by every other user of that instance.
        LPCommon.instance._key_registered_user_count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
    }

    /// <summary>
    /// Set this before Save or Load. True leaves out the id prefix, as for a message stored inside
    /// another; false writes and checks it.
    /// </summary>
    public override void SetSubMessageFlag(bool bSubMessageFlag) {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
    }

    /// <summary>
    /// Message id written as the standalone prefix and compared against on Load; it must be unique
    /// among the message classes.
    /// </summary>
    public const int nMsgID = 0x01BBB6DA;
    /// <summary>
    /// Defaults to false, so a newly constructed message writes and expects its id unless told
    /// otherwise.
    /// </summary>
    private bool bSubMessageFlag;
    /// <summary>
    /// Filled in from the stream by Load; each element is serialized through
    /// Serializer.SaveMessage.
    /// </summary>
    public List<GameConstValue> constValues = new List<GameConstValue>();
    public List<ItemGoodsData> itemGoodsDatas = new List<ItemGoodsData>();
    public List<HeartGoodsData> heartGoodsDatas = new List<HeartGoodsData>();
}
/// <summary>
/// Carries a single long, userNo, after the optional id prefix.
/// </summary>
public sealed class REQ_V160_AssetSync : RENVIVIA.IMessage {
    public REQ_V160_AssetSync() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// The size is the id length (only when standalone) plus the long length, matching the two
    /// writes in Save.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

        return nLen;
    }

    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(REQ_V160_AssetSync.nMsgID));
        }
        // The long is written through the Serializer helper rather than stream.Write directly, so
        // its byte order and width come from that helper.
        RENVIVIA.Translator.Serializer.SaveLong(stream, userNo);
    }

    /// <summary>
    /// With the sub-message flag set, nothing is read for the id and the stream must already be
    /// positioned at userNo.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != REQ_V160_AssetSync.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("REQ_V160_AssetSync.Load() - Invalid message identifier");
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

    public const int nMsgID = 0x02FF2DDA;
    private bool bSubMessageFlag;
    /// <summary>
    /// Zero until a caller sets it or Load replaces it.
    /// </summary>
    public long userNo=0;
}
/// <summary>
/// Carries four ints, a long, a bool and another long, in that fixed order on the wire.
/// </summary>
public sealed class RES_V160_AssetSync : RENVIVIA.IMessage {
    public RES_V160_AssetSync() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// One size term for each field Save writes, taken in the same order, so adding a field means
    /// adding a term here too.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(ruby);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(heart);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(mailCount);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(friendCoin);
        nLen += RENVIVIA.Translator.Serializer.GetLongLength(heartReaminTime);
        nLen += RENVIVIA.Translator.Serializer.GetBooleanLength(isTimeBaseHeartEnabled);
        nLen += RENVIVIA.Translator.Serializer.GetLongLength(moveBuffRemainTime);

        return nLen;
    }

    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(RES_V160_AssetSync.nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, ruby);
        RENVIVIA.Translator.Serializer.SaveInt(stream, heart);
        RENVIVIA.Translator.Serializer.SaveInt(stream, mailCount);
        RENVIVIA.Translator.Serializer.SaveInt(stream, friendCoin);
        // heartReaminTime is a long and takes a long's width; its unit is not fixed by this code.
        RENVIVIA.Translator.Serializer.SaveLong(stream, heartReaminTime);
        // The bool uses the Serializer's boolean encoding, and GetLength counts it with
        // GetBooleanLength to match.
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, isTimeBaseHeartEnabled);
        RENVIVIA.Translator.Serializer.SaveLong(stream, moveBuffRemainTime);
    }

    /// <summary>
    /// Field reads mirror Save exactly; reading one field with the wrong width would shift every
    /// field after it.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != RES_V160_AssetSync.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("RES_V160_AssetSync.Load() - Invalid message identifier");
            }
        }
        ruby = RENVIVIA.Translator.Serializer.LoadInt(stream);
        heart = RENVIVIA.Translator.Serializer.LoadInt(stream);
        mailCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        friendCoin = RENVIVIA.Translator.Serializer.LoadInt(stream);
        heartReaminTime = RENVIVIA.Translator.Serializer.LoadLong(stream);
        // Read after heartReaminTime and before moveBuffRemainTime, the same slot Save gives it.
        isTimeBaseHeartEnabled = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
        moveBuffRemainTime = RENVIVIA.Translator.Serializer.LoadLong(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
    }

    public const int nMsgID = 0x0A6AC1AA;
    private bool bSubMessageFlag;
    public int ruby=0;
    public int heart=0;
    public int mailCount=0;
    public int friendCoin=0;
    public long heartReaminTime=0;
    public bool isTimeBaseHeartEnabled=false;
    public long moveBuffRemainTime=0;
}
/// <summary>
/// Carries a single long, userNo, with the same layout as REQ_V160_AssetSync but a different
/// message id, so only the id prefix tells the two apart on the wire.
/// </summary>
public sealed class REQ_V190_AssetSync : RENVIVIA.IMessage {
    public REQ_V190_AssetSync() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// Id length when standalone plus the long length of userNo.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

        return nLen;
    }

    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(REQ_V190_AssetSync.nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveLong(stream, userNo);
    }

    /// <summary>
    /// A message with another class's id throws here instead of being read as this one.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != REQ_V190_AssetSync.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("REQ_V190_AssetSync.Load() - Invalid message identifier");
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

    public const int nMsgID = 0x02F49DDA;
    private bool bSubMessageFlag;
    public long userNo=0;
}
/// <summary>
/// Carries twenty fields: ints, longs and bools in the fixed order that Save lists them.
/// </summary>
public sealed class RES_V190_AssetSync : RENVIVIA.IMessage {
    public RES_V190_AssetSync() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// One size term per field in the same order as Save; a term left out here would make the
    /// reported size differ from the bytes written.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(heart);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(mailCount);
        // heartRemainSecs and moveBuffRemainMills are both longs, so both take a long's width
        // whatever their units.
        nLen += RENVIVIA.Translator.Serializer.GetLongLength(heartRemainSecs);
        nLen += RENVIVIA.Translator.Serializer.GetBooleanLength(isInfiniteHeartEnabled);
        nLen += RENVIVIA.Translator.Serializer.GetBooleanLength(isTimeBaseHeartEnabled);
        nLen += RENVIVIA.Translator.Serializer.GetLongLength(moveBuffRemainMills);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(friendReqCount);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(activityCount);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(achievementCount);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(dayTaskCount);
        // sprintRewardLastTime is an int on the wire, not a long, unlike the time fields above it.
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(sprintRewardLastTime);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(sprintRewardCount);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(normalMaxLevel);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(brownMaxLevel);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(friendCount);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(brownPlayCount);
        // The four trailing bools are written last, after brownPlayCount.
        nLen += RENVIVIA.Translator.Serializer.GetBooleanLength(canSign);
        nLen += RENVIVIA.Translator.Serializer.GetBooleanLength(canTurnLottery);
        nLen += RENVIVIA.Translator.Serializer.GetBooleanLength(canEveryDay);
        nLen += RENVIVIA.Translator.Serializer.GetBooleanLength(bShowInviteButton);

        return nLen;
    }

    /// <summary>
    /// Writes the fields in the order laid down by GetLength; Load reads them back in the same
    /// order.
    /// </summary>
    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(RES_V190_AssetSync.nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, heart);
        RENVIVIA.Translator.Serializer.SaveInt(stream, mailCount);
        RENVIVIA.Translator.Serializer.SaveLong(stream, heartRemainSecs);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, isInfiniteHeartEnabled);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, isTimeBaseHeartEnabled);
        RENVIVIA.Translator.Serializer.SaveLong(stream, moveBuffRemainMills);
        RENVIVIA.Translator.Serializer.SaveInt(stream, friendReqCount);
        RENVIVIA.Translator.Serializer.SaveInt(stream, activityCount);
        RENVIVIA.Translator.Serializer.SaveInt(stream, achievementCount);
        RENVIVIA.Translator.Serializer.SaveInt(stream, dayTaskCount);
        RENVIVIA.Translator.Serializer.SaveInt(stream, sprintRewardLastTime);
        RENVIVIA.Translator.Serializer.SaveInt(stream, sprintRewardCount);
        RENVIVIA.Translator.Serializer.SaveInt(stream, normalMaxLevel);
        RENVIVIA.Translator.Serializer.SaveInt(stream, brownMaxLevel);
        RENVIVIA.Translator.Serializer.SaveInt(stream, friendCount);
        RENVIVIA.Translator.Serializer.SaveInt(stream, brownPlayCount);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, canSign);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, canTurnLottery);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, canEveryDay);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, bShowInviteButton);
    }

    /// <summary>
    /// Reads the twenty fields positionally; a mismatch in any one width between here and Save
    /// corrupts all the fields that follow it.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != RES_V190_AssetSync.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("RES_V190_AssetSync.Load() - Invalid message identifier");
            }
        }
        heart = RENVIVIA.Translator.Serializer.LoadInt(stream);
        mailCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        heartRemainSecs = RENVIVIA.Translator.Serializer.LoadLong(stream);
        isInfiniteHeartEnabled = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
        isTimeBaseHeartEnabled = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
        moveBuffRemainMills = RENVIVIA.Translator.Serializer.LoadLong(stream);
        friendReqCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        activityCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        achievementCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        dayTaskCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        sprintRewardLastTime = RENVIVIA.Translator.Serializer.LoadInt(stream);
        sprintRewardCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        normalMaxLevel = RENVIVIA.Translator.Serializer.LoadInt(stream);
        brownMaxLevel = RENVIVIA.Translator.Serializer.LoadInt(stream);
        friendCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        brownPlayCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        // canSign, canTurnLottery and canEveryDay are read after the level and count ints here,
        // even though they are declared before them.
        canSign = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
        canTurnLottery = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
        canEveryDay = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
        bShowInviteButton = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
    }

    /// <summary>
    /// Id checked on Load when the message is standalone.
    /// </summary>
    public const int nMsgID = 0x05E0E84A;
    private bool bSubMessageFlag;
    public int heart=0;
    public int mailCount=0;
    public long heartRemainSecs=0;
    public bool isInfiniteHeartEnabled=false;
    public bool isTimeBaseHeartEnabled=false;
    public long moveBuffRemainMills=0;
    public int friendReqCount=0;
    public int activityCount=0;
    public int achievementCount=0;
    public int dayTaskCount=0;
    public int sprintRewardLastTime=0;
    public int sprintRewardCount=0;
    /// <summary>
    /// The declaration order of these fields does not set the wire order: the three bools sit
    /// before normalMaxLevel here but follow brownPlayCount in Save and Load.
    /// </summary>
    public bool canSign=false;
    public bool canTurnLottery=false;
    public bool canEveryDay=false;
    public int normalMaxLevel=0;
    public int brownMaxLevel=0;
    public int friendCount=0;
    public int brownPlayCount=0;
    public bool bShowInviteButton=false;
}
/// <summary>
/// Carries a single long, userNo, with the same layout as the other AssetSync requests but its own
/// message id.
/// </summary>
public sealed class REQ_V240_AssetSync : RENVIVIA.IMessage {
    public REQ_V240_AssetSync() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// Id length when standalone plus the long length of userNo.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

        return nLen;
    }

    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(REQ_V240_AssetSync.nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveLong(stream, userNo);
    }

    /// <summary>
    /// Checks the id against this class's own constant, so a REQ_V160 or REQ_V190 payload is
    /// rejected here.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != REQ_V240_AssetSync.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("REQ_V240_AssetSync.Load() - Invalid message identifier");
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

    public const int nMsgID = 0x02F14DDA;
    private bool bSubMessageFlag;
    public long userNo=0;
}
/// <summary>
/// Carries four ints, three longs and two bools, including serverTimeStamp between friendCoin and
/// heartRemainSecs.
/// </summary>
public sealed class RES_V240_AssetSync : RENVIVIA.IMessage {
    public RES_V240_AssetSync() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// Nine size terms for the fields, in Save's order, plus the id when standalone.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(ruby);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(heart);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(mailCount);
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(friendCoin);
        nLen += RENVIVIA.Translator.Serializer.GetLongLength(serverTimeStamp);
        nLen += RENVIVIA.Translator.Serializer.GetLongLength(heartRemainSecs);
        nLen += RENVIVIA.Translator.Serializer.GetBooleanLength(isInfiniteHeartEnabled);
        nLen += RENVIVIA.Translator.Serializer.GetBooleanLength(isTimeBaseHeartEnabled);
        nLen += RENVIVIA.Translator.Serializer.GetLongLength(moveBuffRemainMills);

        return nLen;
    }

    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(RES_V240_AssetSync.nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, ruby);
        RENVIVIA.Translator.Serializer.SaveInt(stream, heart);
        RENVIVIA.Translator.Serializer.SaveInt(stream, mailCount);
        RENVIVIA.Translator.Serializer.SaveInt(stream, friendCoin);
        // serverTimeStamp goes out as a long right after the four ints; Load reads it at the same
        // position.
        RENVIVIA.Translator.Serializer.SaveLong(stream, serverTimeStamp);
        RENVIVIA.Translator.Serializer.SaveLong(stream, heartRemainSecs);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, isInfiniteHeartEnabled);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, isTimeBaseHeartEnabled);
        RENVIVIA.Translator.Serializer.SaveLong(stream, moveBuffRemainMills);
    }

    /// <summary>
    /// Reads the nine fields in Save's order after the optional id check.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != RES_V240_AssetSync.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("RES_V240_AssetSync.Load() - Invalid message identifier");
            }
        }
        ruby = RENVIVIA.Translator.Serializer.LoadInt(stream);
        heart = RENVIVIA.Translator.Serializer.LoadInt(stream);
        mailCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        friendCoin = RENVIVIA.Translator.Serializer.LoadInt(stream);
        serverTimeStamp = RENVIVIA.Translator.Serializer.LoadLong(stream);
        heartRemainSecs = RENVIVIA.Translator.Serializer.LoadLong(stream);
        isInfiniteHeartEnabled = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
        isTimeBaseHeartEnabled = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
        moveBuffRemainMills = RENVIVIA.Translator.Serializer.LoadLong(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
    }

    /// <summary>
    /// Id for this response; it differs from the other AssetSync responses so Load can tell them
    /// apart.
    /// </summary>
    public const int nMsgID = 0x09DFAAEA;
    private bool bSubMessageFlag;
    public int ruby=0;
    public int heart=0;
    public int mailCount=0;
    public int friendCoin=0;
    public long serverTimeStamp=0;
    public long heartRemainSecs=0;
    public bool isInfiniteHeartEnabled=false;
    public bool isTimeBaseHeartEnabled=false;
    public long moveBuffRemainMills=0;
}
/// <summary>
/// Carries one int error code after the optional id prefix.
/// </summary>
public sealed class RES_Error : RENVIVIA.IMessage {
    public RES_Error() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// Id length when standalone plus one int.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(nErrorCode);

        return nLen;
    }

    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(RES_Error.nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, nErrorCode);
    }

    /// <summary>
    /// After the id check, the only payload read is the error code.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != RES_Error.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("RES_Error.Load() - Invalid message identifier");
            }
        }
        nErrorCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
    }

    public const int nMsgID = 0x086E165A;
    private bool bSubMessageFlag;
    /// <summary>
    /// Zero by default; what each code value means is not defined in this class.
    /// </summary>
    public int nErrorCode=0;
}
/// <summary>
/// Carries one int, nCount; its wire layout is the same as RES_Test, so only the message id
/// separates them.
/// </summary>
public sealed class REQ_Test : RENVIVIA.IMessage {
    public REQ_Test() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// Id length when standalone plus one int.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(nCount);

        return nLen;
    }

    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(REQ_Test.nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, nCount);
    }

    /// <summary>
    /// Throws if the prefix carries RES_Test's id, since the constants differ.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != REQ_Test.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("REQ_Test.Load() - Invalid message identifier");
            }
        }
        nCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
    }

    public const int nMsgID = 0x0FBFCE8A;
    private bool bSubMessageFlag;
    public int nCount=0;
}
/// <summary>
/// Same single-int layout as REQ_Test, with its own id constant.
/// </summary>
public sealed class RES_Test : RENVIVIA.IMessage {
    public RES_Test() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// Id length when standalone plus one int.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(nCount);

        return nLen;
    }

    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(RES_Test.nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, nCount);
    }

    /// <summary>
    /// Reads the optional id, then nCount.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != RES_Test.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("RES_Test.Load() - Invalid message identifier");
            }
        }
        nCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
    }

    public const int nMsgID = 0x0FBFAE8A;
    private bool bSubMessageFlag;
    public int nCount=0;
}
/// <summary>
/// Carries a long user number followed by a string encoded with the encoding named "utf-8".
/// </summary>
public sealed class REQ_UseCoupon : RENVIVIA.IMessage {
    public REQ_UseCoupon() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// The string's size is measured with the same encoding name that SaveString uses. If the
    /// encoding is changed, GetLength, Save and Load all need the same change.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetLongLength(nUserNo);
        nLen += RENVIVIA.Translator.Serializer.GetStringLength(strCouponNumber, "utf-8");

        return nLen;
    }

    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(REQ_UseCoupon.nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveLong(stream, nUserNo);
        // The string goes out after the long, so Load must read nUserNo before strCouponNumber.
        RENVIVIA.Translator.Serializer.SaveString(stream, strCouponNumber, "utf-8");
    }

    /// <summary>
    /// Reads the long and then the string, decoding with the same encoding name Save used.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != REQ_UseCoupon.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("REQ_UseCoupon.Load() - Invalid message identifier");
            }
        }
        nUserNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
        strCouponNumber = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
    }

    public const int nMsgID = 0x0F5A148A;
    private bool bSubMessageFlag;
    public long nUserNo=0L;
    /// <summary>
    /// Has no initializer, so it holds null until a caller assigns it or Load fills it.
    /// </summary>
    public string strCouponNumber;
}
/// <summary>
/// Carries an int error code, a one-byte reward count and a run of Reward messages. Unlike
/// RES_GameDataSync's lists, the count is a separate field rather than being taken from the list.
/// </summary>
public sealed class RES_UseCoupon : RENVIVIA.IMessage {
    public RES_UseCoupon() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// The length counts rewardCount as one byte-sized term and then every element actually in
    /// rewardInfo, whatever rewardCount holds.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetIntLength(nErrCode);
        nLen += RENVIVIA.Translator.Serializer.GetByteLength(rewardCount);
        for (int i=0; i < rewardInfo.Count; ++i) {
            nLen += RENVIVIA.Translator.Serializer.GetMessageLength(rewardInfo[i]);
        }

        return nLen;
    }

    /// <summary>
    /// Writes the error code, the rewardCount field as stored, then every message in rewardInfo.
    /// rewardCount is not recomputed from the list here.
    /// </summary>
    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(RES_UseCoupon.nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, nErrCode);
        RENVIVIA.Translator.Serializer.SaveByte(stream, rewardCount);
        foreach(RENVIVIA.IMessage message in rewardInfo) {
            RENVIVIA.Translator.Serializer.SaveMessage(stream, message);
        }
    }

    /// <summary>
    /// Reads the error code first and decides from it how much more to read.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != RES_UseCoupon.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("RES_UseCoupon.Load() - Invalid message identifier");
            }
        }
        nErrCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
        // Any nonzero error code ends the read here, leaving rewardCount and rewardInfo as they
        // were before the call.
        if(nErrCode != 0) {
            return;
        }
            // Reached only when nErrCode is 0. The count is a single byte, so at most 255 rewards
            // can follow.
            rewardCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
            // The loop runs rewardCount times; for example, a count byte of 3 makes three new
            // Reward objects, each filled by LoadMessage and added in stream order.
            for (int __i__ = 0; __i__ < rewardCount; ++__i__) {
                Reward message = new Reward();
                RENVIVIA.Translator.Serializer.LoadMessage(stream, message);
                rewardInfo.Add(message);
            }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
    }

    public const int nMsgID = 0x01B67C8A;
    private bool bSubMessageFlag;
    public int nErrCode=0;
    /// <summary>
    /// A byte field, so a count above 255 cannot be stored in it.
    /// </summary>
    public byte rewardCount=0;
    public List<Reward> rewardInfo = new List<Reward>();
}
/// <summary>
/// Carries a single boolean after the optional id prefix.
/// </summary>
public sealed class RES_V1_CouponEnable : RENVIVIA.IMessage {
    public RES_V1_CouponEnable() {
    }

    public override int GetID() {
        return nMsgID;
    }

    /// <summary>
    /// Id length when standalone plus the serializer's boolean length.
    /// </summary>
    public override int GetLength() {
        int nLen = 0;

        if (!bSubMessageFlag) {
            nLen += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        nLen += RENVIVIA.Translator.Serializer.GetBooleanLength(isCouponEnable);

        return nLen;
    }

    public override void Save(BinaryWriter stream) {

        if (!bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(RES_V1_CouponEnable.nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, isCouponEnable);
    }

    /// <summary>
    /// After the id check, reads the single boolean.
    /// </summary>
    public override void Load(BinaryReader stream) {
        if (!bSubMessageFlag) {
            int messageId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if(messageId != RES_V1_CouponEnable.nMsgID) {
                throw new RENVIVIA.RENVIVIAException("RES_V1_CouponEnable.Load() - Invalid message identifier");
            }
        }
        isCouponEnable = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
    }

    public const int nMsgID = 0x0BEA3BAA;
    private bool bSubMessageFlag;
    /// <summary>
    /// False by default, so a message that is never loaded reports false.
    /// </summary>
    public bool isCouponEnable=false;
}
