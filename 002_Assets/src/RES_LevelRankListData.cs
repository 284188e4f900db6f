using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using RENVIVIA;
using RENVIVIA.Translator;

//排行榜数据
public sealed class RES_LevelRankListData : RENVIVIA.IMessage
{
    /// <summary>
    /// A single ranked player entry. It follows the same layout as the gold-medal and master
    /// entries, except that the last field is maxLevel.
    /// </summary>
    public const int nMsgID = 10052; // 消息ID
    private bool bSubMessageFlag; // 是否为子消息

    public int rank; // 排名
    public Int64 number; // 显示数
    public string mid; // 玩家mid
    public string name; // 玩家名称
    public string iconUrl; // 玩家头像地址
    public Int16 maxLevel; // 玩家等级

    public RES_LevelRankListData()
    {
        // A new instance is a top-level message that carries its ID header. To embed it in another
        // message, both the writing and the reading side must set the flag to true.
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;

        // A nested message carries no ID header. GetLength, Save and Load must all test the same
        // flag, or the counted size will differ from the bytes written by the 4-byte header.
        if(!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); // 计算 nMsgID 数据长度
        }

        // The field order here is the wire layout. GetLength, Save and Load must list the fields
        // in the same order with the same widths as the peer, or every later field is misread.
        nLength += Serializer.GetIntLength(rank); // 计算 rank 数据长度
        nLength += Serializer.GetLongLength(number); // 计算 number 数据长度
        // mid uses the overload without an encoding, while name and iconUrl pass "utf-8". The
        // length, save and load calls for a field must use the same overload so their byte counts
        // agree.
        nLength += Serializer.GetStringLength(mid); // 计算 mid 数据长度
        nLength += Serializer.GetStringLength(name, "utf-8"); // 计算 name 数据长度
        nLength += Serializer.GetStringLength(iconUrl, "utf-8"); // 计算 iconUrl 数据长度
        nLength += Serializer.GetShortLength(maxLevel); // 计算 maxLevel 数据长度
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if(!bSubMessageFlag)
        {
            // BinaryWriter writes little-endian, so the ID is first swapped to network
            // (big-endian) order. For example, 10052 is 0x2744 and goes out as the bytes 00 00 27
            // 44.
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID)); // 写入 nMsgID
        }

        Serializer.SaveInt(stream, rank); // 保存 rank
        Serializer.SaveLong(stream, number); // 保存 number
        Serializer.SaveString(stream, mid); // 保存 mid
        Serializer.SaveString(stream, name, "utf-8"); // 保存 name
        Serializer.SaveString(stream, iconUrl, "utf-8"); // 保存 iconUrl
        Serializer.SaveShort(stream, maxLevel); // 保存 maxLevel
    }

    public override void Load(BinaryReader stream)
    {
        if(!bSubMessageFlag)
        {
            // The 4-byte header must be this class's own ID in network order. On a mismatch the
            // method throws before any field is read, so the fields keep their previous values.
            int temp = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // 读取 nMsgID
            if(temp != nMsgID) // 判断 nMsgID 是否合法
            {
                throw new RENVIVIAException("RES_LevelRankListData.Load() - Invalid message identifier");
            }
        }

        rank = Serializer.LoadInt(stream); // 加载 rank
        number = Serializer.LoadLong(stream); // 加载 number
        mid = Serializer.LoadString(stream); // 加载 mid
        name = Serializer.LoadString(stream, "utf-8"); // 加载 name
        iconUrl = Serializer.LoadString(stream, "utf-8"); // 加载 iconUrl
        maxLevel = Serializer.LoadShort(stream); // 加载 maxLevel
    }

    /// <summary>
    /// Set this before calling GetLength, Save or Load. Changing it between those calls changes the
    /// size by the header and shifts where the body starts.
    /// </summary>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag; // 设置是否为子消息
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag; // 获取是否为子消息
    }

}

//请求金牌榜列表数据
public sealed class REQ_GetGoldMedalRankList : RENVIVIA.IMessage
{
    /// <summary>
    /// The request ID written in front of the body. Load rejects a stream whose header holds any
    /// other value.
    /// </summary>
    public const int nMsgID = 10480; // 消息ID
    private bool bSubMessageFlag; // 是否为子消息

    public Int64 userNo; // 玩家ID
    /// <summary>
    /// This is sent with the short calls, so the largest page number it can carry is 32767.
    /// </summary>
    public Int16 currPage; // 页数

    public REQ_GetGoldMedalRankList()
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

        if(!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); // 计算 nMsgID 数据长度
        }

        nLength += Serializer.GetLongLength(userNo); // 计算 userNo 数据长度
        nLength += Serializer.GetShortLength(currPage); // 计算 currPage 数据长度
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if(!bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID)); // 写入 nMsgID
        }

        Serializer.SaveLong(stream, userNo); // 保存 userNo
        Serializer.SaveShort(stream, currPage); // 保存 currPage
    }

    public override void Load(BinaryReader stream)
    {
        if(!bSubMessageFlag)
        {
            int temp = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // 读取 nMsgID
            if(temp != nMsgID) // 判断 nMsgID 是否合法
            {
                throw new RENVIVIAException("REQ_GetGoldMedalRankList.Load() - Invalid message identifier");
            }
        }

        userNo = Serializer.LoadLong(stream); // 加载 userNo
        currPage = Serializer.LoadShort(stream); // 加载 currPage
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag; // 设置是否为子消息
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag; // 获取是否为子消息
    }

}

//返回金牌榜数据
public sealed class RES_GetGoldMedalRankList : RENVIVIA.IMessage
{
    /// <summary>
    /// The reply to the gold-medal list request. Top-player fields come first, then paging, then
    /// the counted element list.
    /// </summary>
    public const int nMsgID = 10481; // 消息ID
    private bool bSubMessageFlag; // 是否为子消息

    /// <summary>
    /// The top player is sent in separate fields ahead of the paged list. Their order and widths
    /// are part of the format, like the list fields.
    /// </summary>
    public Int64 firstPlayerID; // 排名第一玩家ID
    public string firstPlayerMid; // 排名第一玩家mid
    public string firstPlayerName; // 排名第一玩家昵称
    public string firstPlayerHeadIcon; // 排名第一玩家头像
    public Int16 firstPlayerGoldCount; // 排名第一玩家金牌数量
    public int myRank; // 我的排名
    /// <summary>
    /// maxPage and currPage are both Int16 on the wire and are written in this order, maxPage
    /// first.
    /// </summary>
    public Int16 maxPage; // 总页数
    public Int16 currPage; // 当前页数
    public byte lstCount; // 列表长度
    /// <summary>
    /// The list is created here so Load can add to it directly. GetLength and Save iterate it
    /// without a null check, so it must not be set to null.
    /// </summary>
    public List<RES_GoldMedalRankListData> lst = new List<RES_GoldMedalRankListData>(); // 列表

    public RES_GetGoldMedalRankList()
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

        if(!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); // 计算 nMsgID 数据长度
        }

        nLength += Serializer.GetLongLength(firstPlayerID); // 计算 firstPlayerID 数据长度
        nLength += Serializer.GetStringLength(firstPlayerMid); // 计算 firstPlayerMid 数据长度
        nLength += Serializer.GetStringLength(firstPlayerName, "utf-8"); // 计算 firstPlayerName 数据长度
        nLength += Serializer.GetStringLength(firstPlayerHeadIcon, "utf-8"); // 计算 firstPlayerHeadIcon 数据长度
        nLength += Serializer.GetShortLength(firstPlayerGoldCount); // 计算 firstPlayerGoldCount 数据长度
        nLength += Serializer.GetIntLength(myRank); // 计算 myRank 数据长度
        nLength += Serializer.GetShortLength(maxPage); // 计算 maxPage 数据长度
        nLength += Serializer.GetShortLength(currPage); // 计算 currPage 数据长度
        nLength += Serializer.GetByteLength(lstCount);
        // GetLength counts every element in lst, but the prefix tells the reader how many to
        // expect. The computed size matches what the reader consumes only when lstCount equals
        // lst.Count.
        for(int i = 0; i < lst.Count; ++i)
        {
            nLength += Serializer.GetMessageLength(lst[i]);
        }
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if(!bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID)); // 写入 nMsgID
        }

        Serializer.SaveLong(stream, firstPlayerID); // 保存 firstPlayerID
        Serializer.SaveString(stream, firstPlayerMid); // 保存 firstPlayerMid
        Serializer.SaveString(stream, firstPlayerName, "utf-8"); // 保存 firstPlayerName
        Serializer.SaveString(stream, firstPlayerHeadIcon, "utf-8"); // 保存 firstPlayerHeadIcon
        Serializer.SaveShort(stream, firstPlayerGoldCount); // 保存 firstPlayerGoldCount
        Serializer.SaveInt(stream, myRank); // 保存 myRank
        Serializer.SaveShort(stream, maxPage); // 保存 maxPage
        Serializer.SaveShort(stream, currPage); // 保存 currPage
        // lstCount is what goes on the wire as the element count, and Load reads exactly that many
        // elements. Save does not take it from lst.Count, so set it to lst.Count before saving.
        // Being a byte, it limits a page to 255 entries.
        Serializer.SaveByte(stream, lstCount);
        foreach(IMessage element in lst)
        {
            Serializer.SaveMessage(stream, element);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if(!bSubMessageFlag)
        {
            int temp = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // 读取 nMsgID
            if(temp != nMsgID) // 判断 nMsgID 是否合法
            {
                throw new RENVIVIAException("RES_GetGoldMedalRankList.Load() - Invalid message identifier");
            }
        }

        firstPlayerID = Serializer.LoadLong(stream); // 加载 firstPlayerID
        firstPlayerMid = Serializer.LoadString(stream); // 加载 firstPlayerMid
        firstPlayerName = Serializer.LoadString(stream, "utf-8"); // 加载 firstPlayerName
        firstPlayerHeadIcon = Serializer.LoadString(stream, "utf-8"); // 加载 firstPlayerHeadIcon
        firstPlayerGoldCount = Serializer.LoadShort(stream); // 加载 firstPlayerGoldCount
        myRank = Serializer.LoadInt(stream); // 加载 myRank
        maxPage = Serializer.LoadShort(stream); // 加载 maxPage
        currPage = Serializer.LoadShort(stream); // 加载 currPage
        // This overwrites any previous lstCount with the value from the stream. A count of 0
        // yields an empty page and no element reads.
        lstCount = Serializer.LoadByte(stream);
        // The loop runs on the count read from the stream. Each element is added to the existing
        // list, so loading twice into the same instance keeps the earlier entries. Use a fresh
        // instance for each received message.
        for(int i = 0; i < lstCount; ++i)
        {
            // Each element is read with Serializer.LoadMessage into a new
            // RES_GoldMedalRankListData. The element type is fixed by the field type and is not
            // taken from the stream.
            RES_GoldMedalRankListData element = new RES_GoldMedalRankListData();
            Serializer.LoadMessage(stream, element);
            lst.Add(element);
        }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag; // 设置是否为子消息
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag; // 获取是否为子消息
    }

}

//金牌榜数据
public sealed class RES_GoldMedalRankListData : RENVIVIA.IMessage
{
    /// <summary>
    /// Element type of RES_GetGoldMedalRankList.lst. Its own layout is the same as the level rank
    /// entry, except that the last field is goldCount.
    /// </summary>
    public const int nMsgID = 10482; // 消息ID
    private bool bSubMessageFlag; // 是否为子消息

    public int rank; // 名次
    public Int64 number; // 备用数据（测试用：显示排名）
    public string mid; // 玩家mid
    public string name; // 玩家昵称
    public string iconUrl; // 玩家头像地址
    public Int16 goldCount; // 金牌数据

    public RES_GoldMedalRankListData()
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

        if(!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); // 计算 nMsgID 数据长度
        }

        nLength += Serializer.GetIntLength(rank); // 计算 rank 数据长度
        nLength += Serializer.GetLongLength(number); // 计算 number 数据长度
        nLength += Serializer.GetStringLength(mid); // 计算 mid 数据长度
        nLength += Serializer.GetStringLength(name, "utf-8"); // 计算 name 数据长度
        nLength += Serializer.GetStringLength(iconUrl, "utf-8"); // 计算 iconUrl 数据长度
        nLength += Serializer.GetShortLength(goldCount); // 计算 goldCount 数据长度
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if(!bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID)); // 写入 nMsgID
        }

        Serializer.SaveInt(stream, rank); // 保存 rank
        Serializer.SaveLong(stream, number); // 保存 number
        Serializer.SaveString(stream, mid); // 保存 mid
        Serializer.SaveString(stream, name, "utf-8"); // 保存 name
        Serializer.SaveString(stream, iconUrl, "utf-8"); // 保存 iconUrl
        Serializer.SaveShort(stream, goldCount); // 保存 goldCount
    }

    public override void Load(BinaryReader stream)
    {
        if(!bSubMessageFlag)
        {
            int temp = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // 读取 nMsgID
            if(temp != nMsgID) // 判断 nMsgID 是否合法
            {
                throw new RENVIVIAException("RES_GoldMedalRankListData.Load() - Invalid message identifier");
            }
        }

        rank = Serializer.LoadInt(stream); // 加载 rank
        number = Serializer.LoadLong(stream); // 加载 number
        mid = Serializer.LoadString(stream); // 加载 mid
        name = Serializer.LoadString(stream, "utf-8"); // 加载 name
        iconUrl = Serializer.LoadString(stream, "utf-8"); // 加载 iconUrl
        goldCount = Serializer.LoadShort(stream); // 加载 goldCount
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag; // 设置是否为子消息
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag; // 获取是否为子消息
    }

}

//请求达人榜列表数据
public sealed class REQ_GetMasterRankList : RENVIVIA.IMessage
{
    /// <summary>
    /// Same body as the gold-medal request, userNo then currPage, under a different ID. The ID
    /// alone tells the two apart.
    /// </summary>
    public const int nMsgID = 10490; // 消息ID
    private bool bSubMessageFlag; // 是否为子消息

    public Int64 userNo; // 玩家ID
    public Int16 currPage; // 页数

    public REQ_GetMasterRankList()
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

        if(!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); // 计算 nMsgID 数据长度
        }

        nLength += Serializer.GetLongLength(userNo); // 计算 userNo 数据长度
        nLength += Serializer.GetShortLength(currPage); // 计算 currPage 数据长度
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if(!bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID)); // 写入 nMsgID
        }

        Serializer.SaveLong(stream, userNo); // 保存 userNo
        Serializer.SaveShort(stream, currPage); // 保存 currPage
    }

    public override void Load(BinaryReader stream)
    {
        if(!bSubMessageFlag)
        {
            int temp = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // 读取 nMsgID
            if(temp != nMsgID) // 判断 nMsgID 是否合法
            {
                throw new RENVIVIAException("REQ_GetMasterRankList.Load() - Invalid message identifier");
            }
        }

        userNo = Serializer.LoadLong(stream); // 加载 userNo
        currPage = Serializer.LoadShort(stream); // 加载 currPage
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag; // 设置是否为子消息
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag; // 获取是否为子消息
    }

}

//返回达人榜数据
public sealed class RES_GetMasterRankList : RENVIVIA.IMessage
{
    /// <summary>
    /// The reply to the master list request. Its layout is identical to the gold-medal reply except
    /// for the top player's count field and the element type.
    /// </summary>
    public const int nMsgID = 10491; // 消息ID
    private bool bSubMessageFlag; // 是否为子消息

    public Int64 firstPlayerID; // 排名第一玩家ID
    public string firstPlayerMid; // 排名第一玩家mid
    public string firstPlayerName; // 排名第一玩家昵称
    public string firstPlayerHeadIcon; // 排名第一玩家头像
    public Int16 firstPlayerFirstRankCount; // 排名第一玩家总榜首次数量
    public int myRank; // 我的排名
    public Int16 maxPage; // 总页数
    public Int16 currPage; // 当前页数
    /// <summary>
    /// Same rule as in the gold-medal reply: set this to lst.Count before saving, with at most 255
    /// entries.
    /// </summary>
    public byte lstCount; // 列表长度
    public List<RES_MasterRankListData> lst = new List<RES_MasterRankListData>(); // 列表

    public RES_GetMasterRankList()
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

        if(!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); // 计算 nMsgID 数据长度
        }

        nLength += Serializer.GetLongLength(firstPlayerID); // 计算 firstPlayerID 数据长度
        nLength += Serializer.GetStringLength(firstPlayerMid); // 计算 firstPlayerMid 数据长度
        nLength += Serializer.GetStringLength(firstPlayerName, "utf-8"); // 计算 firstPlayerName 数据长度
        nLength += Serializer.GetStringLength(firstPlayerHeadIcon, "utf-8"); // 计算 firstPlayerHeadIcon 数据长度
        nLength += Serializer.GetShortLength(firstPlayerFirstRankCount); // 计算 firstPlayerFirstRankCount 数据长度
        nLength += Serializer.GetIntLength(myRank); // 计算 myRank 数据长度
        nLength += Serializer.GetShortLength(maxPage); // 计算 maxPage 数据长度
        nLength += Serializer.GetShortLength(currPage); // 计算 currPage 数据长度
        nLength += Serializer.GetByteLength(lstCount);
        for(int i = 0; i < lst.Count; ++i)
        {
            nLength += Serializer.GetMessageLength(lst[i]);
        }
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if(!bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID)); // 写入 nMsgID
        }

        Serializer.SaveLong(stream, firstPlayerID); // 保存 firstPlayerID
        Serializer.SaveString(stream, firstPlayerMid); // 保存 firstPlayerMid
        Serializer.SaveString(stream, firstPlayerName, "utf-8"); // 保存 firstPlayerName
        Serializer.SaveString(stream, firstPlayerHeadIcon, "utf-8"); // 保存 firstPlayerHeadIcon
        Serializer.SaveShort(stream, firstPlayerFirstRankCount); // 保存 firstPlayerFirstRankCount
        Serializer.SaveInt(stream, myRank); // 保存 myRank
        Serializer.SaveShort(stream, maxPage); // 保存 maxPage
        Serializer.SaveShort(stream, currPage); // 保存 currPage
        // The count byte must precede the elements because Load reads it first to know how many
        // elements follow.
        Serializer.SaveByte(stream, lstCount);
        foreach(IMessage element in lst)
        {
            Serializer.SaveMessage(stream, element);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if(!bSubMessageFlag)
        {
            int temp = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // 读取 nMsgID
            if(temp != nMsgID) // 判断 nMsgID 是否合法
            {
                throw new RENVIVIAException("RES_GetMasterRankList.Load() - Invalid message identifier");
            }
        }

        firstPlayerID = Serializer.LoadLong(stream); // 加载 firstPlayerID
        firstPlayerMid = Serializer.LoadString(stream); // 加载 firstPlayerMid
        firstPlayerName = Serializer.LoadString(stream, "utf-8"); // 加载 firstPlayerName
        firstPlayerHeadIcon = Serializer.LoadString(stream, "utf-8"); // 加载 firstPlayerHeadIcon
        firstPlayerFirstRankCount = Serializer.LoadShort(stream); // 加载 firstPlayerFirstRankCount
        myRank = Serializer.LoadInt(stream); // 加载 myRank
        maxPage = Serializer.LoadShort(stream); // 加载 maxPage
        currPage = Serializer.LoadShort(stream); // 加载 currPage
        lstCount = Serializer.LoadByte(stream);
        // Elements are added to the existing list without clearing it first, so load into a new
        // instance.
        for(int i = 0; i < lstCount; ++i)
        {
            RES_MasterRankListData element = new RES_MasterRankListData();
            Serializer.LoadMessage(stream, element);
            lst.Add(element);
        }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag; // 设置是否为子消息
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag; // 获取是否为子消息
    }

}

//达人榜数据
public sealed class RES_MasterRankListData : RENVIVIA.IMessage
{
    /// <summary>
    /// Element type of RES_GetMasterRankList.lst. Its last field, firstCount, is an Int16 and uses
    /// the short calls.
    /// </summary>
    public const int nMsgID = 10502; // 消息ID
    private bool bSubMessageFlag; // 是否为子消息

    public int rank; // 名次
    public Int64 number; // 备用数据（测试用：显示排名）
    public string mid; // 玩家mid
    public string name; // 玩家昵称
    public string iconUrl; // 玩家头像地址
    public Int16 firstCount; // 总榜首数量

    public RES_MasterRankListData()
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

        if(!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); // 计算 nMsgID 数据长度
        }

        nLength += Serializer.GetIntLength(rank); // 计算 rank 数据长度
        nLength += Serializer.GetLongLength(number); // 计算 number 数据长度
        nLength += Serializer.GetStringLength(mid); // 计算 mid 数据长度
        nLength += Serializer.GetStringLength(name, "utf-8"); // 计算 name 数据长度
        nLength += Serializer.GetStringLength(iconUrl, "utf-8"); // 计算 iconUrl 数据长度
        nLength += Serializer.GetShortLength(firstCount); // 计算 firstCount 数据长度
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if(!bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID)); // 写入 nMsgID
        }

        Serializer.SaveInt(stream, rank); // 保存 rank
        Serializer.SaveLong(stream, number); // 保存 number
        Serializer.SaveString(stream, mid); // 保存 mid
        Serializer.SaveString(stream, name, "utf-8"); // 保存 name
        Serializer.SaveString(stream, iconUrl, "utf-8"); // 保存 iconUrl
        Serializer.SaveShort(stream, firstCount); // 保存 firstCount
    }

    public override void Load(BinaryReader stream)
    {
        if(!bSubMessageFlag)
        {
            int temp = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // 读取 nMsgID
            if(temp != nMsgID) // 判断 nMsgID 是否合法
            {
                throw new RENVIVIAException("RES_MasterRankListData.Load() - Invalid message identifier");
            }
        }

        rank = Serializer.LoadInt(stream); // 加载 rank
        number = Serializer.LoadLong(stream); // 加载 number
        mid = Serializer.LoadString(stream); // 加载 mid
        name = Serializer.LoadString(stream, "utf-8"); // 加载 name
        iconUrl = Serializer.LoadString(stream, "utf-8"); // 加载 iconUrl
        firstCount = Serializer.LoadShort(stream); // 加载 firstCount
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag; // 设置是否为子消息
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag; // 获取是否为子消息
    }

}

//请求消耗钻石榜列表数据
public sealed class REQ_GetConsumeCoinRankList : RENVIVIA.IMessage
{
    /// <summary>
    /// Same body as the other list requests, userNo then currPage, distinguished only by this ID.
    /// </summary>
    public const int nMsgID = 10500; // 消息ID
    private bool bSubMessageFlag; // 是否为子消息

    public Int64 userNo; // 玩家ID
    public Int16 currPage; // 页数

    public REQ_GetConsumeCoinRankList()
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

        if(!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); // 计算 nMsgID 数据长度
        }

        nLength += Serializer.GetLongLength(userNo); // 计算 userNo 数据长度
        nLength += Serializer.GetShortLength(currPage); // 计算 currPage 数据长度
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if(!bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID)); // 写入 nMsgID
        }

        Serializer.SaveLong(stream, userNo); // 保存 userNo
        Serializer.SaveShort(stream, currPage); // 保存 currPage
    }

    public override void Load(BinaryReader stream)
    {
        if(!bSubMessageFlag)
        {
            int temp = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // 读取 nMsgID
            if(temp != nMsgID) // 判断 nMsgID 是否合法
            {
                throw new RENVIVIAException("REQ_GetConsumeCoinRankList.Load() - Invalid message identifier");
            }
        }

        userNo = Serializer.LoadLong(stream); // 加载 userNo
        currPage = Serializer.LoadShort(stream); // 加载 currPage
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag; // 设置是否为子消息
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag; // 获取是否为子消息
    }

}

//返回消耗钻石榜数据
public sealed class RES_GetConsumeCoinRankList : RENVIVIA.IMessage
{
    /// <summary>
    /// The reply to the diamond-consumption list request. It has the same shape as the other two
    /// replies, but the top player's count is an int.
    /// </summary>
    public const int nMsgID = 10501; // 消息ID
    private bool bSubMessageFlag; // 是否为子消息

    public Int64 firstPlayerID; // 排名第一玩家ID
    public string firstPlayerMid; // 排名第一玩家mid
    public string firstPlayerName; // 排名第一玩家昵称
    public string firstPlayerHeadIcon; // 排名第一玩家头像
    /// <summary>
    /// This uses the Int calls, unlike the Int16 counts in the gold-medal and master replies.
    /// GetLength, Save and Load must keep that width.
    /// </summary>
    public int firstPlayerConsumeNum; // 排名第一玩家消耗钻石数
    public int myRank; // 我的排名
    public Int16 maxPage; // 总页数
    public Int16 currPage; // 当前页数
    /// <summary>
    /// The same byte-count rule as the other replies applies: set it from lst.Count before Save,
    /// with a maximum of 255.
    /// </summary>
    public byte lstCount; // 列表长度
    public List<RES_ConsumeCoinRankListData> lst = new List<RES_ConsumeCoinRankListData>(); // 列表

    public RES_GetConsumeCoinRankList()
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

        if(!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); // 计算 nMsgID 数据长度
        }

        nLength += Serializer.GetLongLength(firstPlayerID); // 计算 firstPlayerID 数据长度
        nLength += Serializer.GetStringLength(firstPlayerMid); // 计算 firstPlayerMid 数据长度
        nLength += Serializer.GetStringLength(firstPlayerName, "utf-8"); // 计算 firstPlayerName 数据长度
        nLength += Serializer.GetStringLength(firstPlayerHeadIcon, "utf-8"); // 计算 firstPlayerHeadIcon 数据长度
        nLength += Serializer.GetIntLength(firstPlayerConsumeNum); // 计算 firstPlayerConsumeNum 数据长度
        nLength += Serializer.GetIntLength(myRank); // 计算 myRank 数据长度
        nLength += Serializer.GetShortLength(maxPage); // 计算 maxPage 数据长度
        nLength += Serializer.GetShortLength(currPage); // 计算 currPage 数据长度
        nLength += Serializer.GetByteLength(lstCount);
        for(int i = 0; i < lst.Count; ++i)
        {
            nLength += Serializer.GetMessageLength(lst[i]);
        }
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if(!bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID)); // 写入 nMsgID
        }

        Serializer.SaveLong(stream, firstPlayerID); // 保存 firstPlayerID
        Serializer.SaveString(stream, firstPlayerMid); // 保存 firstPlayerMid
        Serializer.SaveString(stream, firstPlayerName, "utf-8"); // 保存 firstPlayerName
        Serializer.SaveString(stream, firstPlayerHeadIcon, "utf-8"); // 保存 firstPlayerHeadIcon
        Serializer.SaveInt(stream, firstPlayerConsumeNum); // 保存 firstPlayerConsumeNum
        Serializer.SaveInt(stream, myRank); // 保存 myRank
        Serializer.SaveShort(stream, maxPage); // 保存 maxPage
        Serializer.SaveShort(stream, currPage); // 保存 currPage
        Serializer.SaveByte(stream, lstCount);
        foreach(IMessage element in lst)
        {
            Serializer.SaveMessage(stream, element);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if(!bSubMessageFlag)
        {
            int temp = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // 读取 nMsgID
            if(temp != nMsgID) // 判断 nMsgID 是否合法
            {
                throw new RENVIVIAException("RES_GetConsumeCoinRankList.Load() - Invalid message identifier");
            }
        }

        firstPlayerID = Serializer.LoadLong(stream); // 加载 firstPlayerID
        firstPlayerMid = Serializer.LoadString(stream); // 加载 firstPlayerMid
        firstPlayerName = Serializer.LoadString(stream, "utf-8"); // 加载 firstPlayerName
        firstPlayerHeadIcon = Serializer.LoadString(stream, "utf-8"); // 加载 firstPlayerHeadIcon
        firstPlayerConsumeNum = Serializer.LoadInt(stream); // 加载 firstPlayerConsumeNum
        myRank = Serializer.LoadInt(stream); // 加载 myRank
        maxPage = Serializer.LoadShort(stream); // 加载 maxPage
        currPage = Serializer.LoadShort(stream); // 加载 currPage
        lstCount = Serializer.LoadByte(stream);
        // The count read from the stream drives this loop, and each element is added to whatever
        // lst already holds.
        for(int i = 0; i < lstCount; ++i)
        {
            RES_ConsumeCoinRankListData element = new RES_ConsumeCoinRankListData();
            Serializer.LoadMessage(stream, element);
            lst.Add(element);
        }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag; // 设置是否为子消息
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag; // 获取是否为子消息
    }

}

//消耗钻石榜数据
public sealed class RES_ConsumeCoinRankListData : RENVIVIA.IMessage
{
    /// <summary>
    /// Element type of RES_GetConsumeCoinRankList.lst. It keeps the same first five fields as the
    /// other entries and ends with an int instead of an Int16.
    /// </summary>
    public const int nMsgID = 10502; // 消息ID
    private bool bSubMessageFlag; // 是否为子消息

    public int rank; // 名次
    public Int64 number; // 玩家ID
    public string mid; // 玩家mid
    public string name; // 玩家昵称
    public string iconUrl; // 玩家头像地址
    /// <summary>
    /// This is read and written with the Int calls, so a reader expecting the Int16 layout of the
    /// other entries would misread it.
    /// </summary>
    public int consumeNum; // 消耗钻石数量

    public RES_ConsumeCoinRankListData()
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

        if(!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); // 计算 nMsgID 数据长度
        }

        nLength += Serializer.GetIntLength(rank); // 计算 rank 数据长度
        nLength += Serializer.GetLongLength(number); // 计算 number 数据长度
        nLength += Serializer.GetStringLength(mid); // 计算 mid 数据长度
        nLength += Serializer.GetStringLength(name, "utf-8"); // 计算 name 数据长度
        nLength += Serializer.GetStringLength(iconUrl, "utf-8"); // 计算 iconUrl 数据长度
        nLength += Serializer.GetIntLength(consumeNum); // 计算 consumeNum 数据长度
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if(!bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID)); // 写入 nMsgID
        }

        Serializer.SaveInt(stream, rank); // 保存 rank
        Serializer.SaveLong(stream, number); // 保存 number
        Serializer.SaveString(stream, mid); // 保存 mid
        Serializer.SaveString(stream, name, "utf-8"); // 保存 name
        Serializer.SaveString(stream, iconUrl, "utf-8"); // 保存 iconUrl
        Serializer.SaveInt(stream, consumeNum); // 保存 consumeNum
    }

    public override void Load(BinaryReader stream)
    {
        if(!bSubMessageFlag)
        {
            int temp = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // 读取 nMsgID
            if(temp != nMsgID) // 判断 nMsgID 是否合法
            {
                throw new RENVIVIAException("RES_ConsumeCoinRankListData.Load() - Invalid message identifier");
            }
        }

        rank = Serializer.LoadInt(stream); // 加载 rank
        number = Serializer.LoadLong(stream); // 加载 number
        mid = Serializer.LoadString(stream); // 加载 mid
        name = Serializer.LoadString(stream, "utf-8"); // 加载 name
        iconUrl = Serializer.LoadString(stream, "utf-8"); // 加载 iconUrl
        consumeNum = Serializer.LoadInt(stream); // 加载 consumeNum
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag; // 设置是否为子消息
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag; // 获取是否为子消息
    }

}

//领取冲刺榜奖励列表
public sealed class REQ_SprintRewardList : RENVIVIA.IMessage
{
    /// <summary>
    /// A request whose body holds only userNo. Its size is the optional header plus one long.
    /// </summary>
    public const int nMsgID = 10510; // 消息ID
    private bool bSubMessageFlag; // 是否为子消息

    public Int64 userNo; // 玩家ID

    public REQ_SprintRewardList()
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

        if(!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); // 计算 nMsgID 数据长度
        }

        // Nothing else is counted, so any field added to Save and Load must also be added here.
        nLength += Serializer.GetLongLength(userNo); // 计算 userNo 数据长度
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if(!bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID)); // 写入 nMsgID
        }

        Serializer.SaveLong(stream, userNo); // 保存 userNo
    }

    public override void Load(BinaryReader stream)
    {
        if(!bSubMessageFlag)
        {
            int temp = IPAddress.NetworkToHostOrder(stream.ReadInt32()); // 读取 nMsgID
            if(temp != nMsgID) // 判断 nMsgID 是否合法
            {
                throw new RENVIVIAException("REQ_SprintRewardList.Load() - Invalid message identifier");
            }
        }

        // userNo is the whole body, so the stream must hold nothing for this message beyond it.
        userNo = Serializer.LoadLong(stream); // 加载 userNo
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag; // 设置是否为子消息
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag; // 获取是否为子消息
    }

}
