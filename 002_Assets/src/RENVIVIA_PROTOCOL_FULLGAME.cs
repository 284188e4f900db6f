/*
 * Defines request and response message pairs for the game protocol, each an IMessage that turns
 * its public fields into bytes and back. GetLength adds up the same fields Save writes, Save
 * writes them in a fixed order, and Load reads them back in that order by position alone, so the
 * three methods must change together. Unless the sub-message flag is set, each message begins with
 * its nMsgID as a 4-byte big-endian integer, and Load rejects any other value with
 * RENVIVIAException before reading the body. Lists go out as a count followed by nested entries,
 * sized and written either through Serializer.GetMessageLength/SaveMessage/LoadMessage or through
 * RankData's own GetLength/Save/Load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;
using com.galrobex.utils;


#pragma warning disable 0219
#pragma warning disable 0414

//q61.2.1 REQ_RegionUserInfoDl
public sealed class REQ_RegionUserInfoDl : IMessage
{
    /// <summary>
    /// Identifier written as the header and checked on Load; the matching response,
    /// RES_REGIONUserInfoDl below, uses the next number, 11121.
    /// </summary>
    public const int nMsgID = 11120;
    
    /// <summary>
    /// When true, GetLength, Save and Load all skip the 4-byte header and handle the body alone;
    /// writer and reader must agree on it, or every later field is read 4 bytes off.
    /// </summary>
    private bool bSubMessageFlag;
    

    /// <summary>
    /// Written before region_username; Load reads the two strings by position, so swapping them in
    /// one method but not the other silently exchanges their values.
    /// </summary>
    public string game_uid;

    public string region_username;
    
    /// <summary>
    /// A new instance starts as a top-level message, so the header is included until
    /// SetSubMessageFlag(true) is called.
    /// </summary>
    public REQ_RegionUserInfoDl()
    {
        this.bSubMessageFlag = false;
    }
    
    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// Header size (top-level only) plus the two UTF-8 string sizes, counted under the same flag
    /// test that Save uses.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        // The "utf-8" argument must match the one passed to SaveString, or the computed length
        // would not equal the bytes written.
        nLength += Serializer.GetStringLength(this.game_uid,"utf-8");

        nLength += Serializer.GetStringLength(this.region_username,"utf-8");
        

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            // HostToNetworkOrder makes the ID big-endian before BinaryWriter writes its 4 bytes,
            // so the header reads the same on any host byte order; 11120 goes out as 00 00 2B 70.
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveString(stream, this.game_uid,"utf-8");

        Serializer.SaveString(stream, this.region_username,"utf-8");
        
    }
    
    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            // The header is converted back from network order before comparing; reading 00 00 2B
            // 70 yields 11120 and passes the check.
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                // Thrown when the stream carries another message, e.g. one starting with 11121;
                // nothing after the header is consumed.
                throw new RENVIVIAException("REQ_RegionUserInfoDl.Load() - Invalid message identifier");
            }
        }

        // LoadStringUTF8 pairs with SaveString(..., "utf-8") in Save; both strings are read in the
        // order they were written.
        this.game_uid  = Serializer.LoadStringUTF8(stream);

        this.region_username  = Serializer.LoadStringUTF8(stream);
        
    }


    /// <summary>
    /// Set this before calling GetLength or Save; changing it between the two makes the computed
    /// length differ from the bytes written by 4.
    /// </summary>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

//RES_RegionUserInfoDl
public sealed class RES_RegionUserInfoDl : IMessage
{
    /// <summary>
    /// Response identifier checked by Load; the body is empty, so the header is all a top-level
    /// instance carries.
    /// </summary>
    public const int nMsgID = 11121;
    
    private bool bSubMessageFlag;
    

    public RES_RegionUserInfoDl()
    {
        this.bSubMessageFlag = false;
    }
    
    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// With no body fields, the result is only the header size for a top-level message and zero
    /// when flagged as a sub-message.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        return nLength;
    }

    /// <summary>
    /// Writes the 4-byte header or, when flagged as a sub-message, nothing at all.
    /// </summary>
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        
    }
    
    /// <summary>
    /// Only validates the header; a sub-message instance consumes no bytes from the stream.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new RENVIVIAException("RES_RegionUserInfoDl.Load() - Invalid message identifier");
            }
        }
        
    }


    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}
//-------------------------------

public sealed class REQ_GetPlatformInfo : IMessage
{
    /// <summary>
    /// Request identifier; the response RES_GetPlatformInfo uses 11161.
    /// </summary>
    public const int nMsgID = 11160;
    
    private bool bSubMessageFlag;
    

    /// <summary>
    /// The whole body is this one UTF-8 string.
    /// </summary>
    public string info;
    
    public REQ_GetPlatformInfo()
    {
        this.bSubMessageFlag = false;
    }
    
    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// Header (unless flagged) plus the encoded size of info, mirroring Save.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        nLength += Serializer.GetStringLength(this.info,"utf-8");
        

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveString(stream, this.info,"utf-8");
        
    }
    
    /// <summary>
    /// Checks the header, then reads the single string with the UTF-8 loader that matches Save's
    /// encoding.
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new RENVIVIAException("REQ_GetPlatformInfo.Load() - Invalid message identifier");
            }
        }

        this.info  = Serializer.LoadStringUTF8(stream);
        
    }


    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

//RES_GetPlatformInfo
public sealed class RES_GetPlatformInfo : IMessage
{
    public const int nMsgID = 11161;
    
    private bool bSubMessageFlag;
    

    /// <summary>
    /// Decides which of msg or data follows it on the wire: zero means data, any other value means
    /// msg.
    /// </summary>
    public int nErrCode;

    /// <summary>
    /// Present on the wire only when nErrCode is nonzero; a Load with a zero code leaves this field
    /// as it was before.
    /// </summary>
    public string msg;

    public string data; //json 数据  第4个参数平台返回的格式字段，除 errCode、msg 字段， data 中的字段根据接入平台服务端的返回格式而定

    
    
    public RES_GetPlatformInfo()
    {
        this.bSubMessageFlag = false;
    }
    
    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// Exactly one string is counted after the error code; e.g. nErrCode 0 counts data only,
    /// nErrCode 3 counts msg only.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        nLength += Serializer.GetIntLength(this.nErrCode);

        // The two tests are complementary, so one and only one string length is added.
        if(this.nErrCode !=0)
            nLength += Serializer.GetStringLength(this.msg,"utf-8");
        if(this.nErrCode ==0)
            nLength += Serializer.GetStringLength(this.data,"utf-8");

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        // The error code is written first because Load must read it before it knows which string
        // follows.
        Serializer.SaveInt(stream, this.nErrCode);

        if(this.nErrCode !=0)
            Serializer.SaveString(stream, this.msg,"utf-8");
        
        // Mirrors the zero test in GetLength so the written bytes match the computed length.
        if(this.nErrCode ==0)
        {
            Serializer.SaveString(stream, this.data, "utf-8");
        }
    }
    
    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new RENVIVIAException("RES_GetPlatformInfo.Load() - Invalid message identifier");
            }
        }

        // Read before either string; its value selects the branch below.
        this.nErrCode = Serializer.LoadInt(stream);
        
        // A zero code reads data and leaves msg untouched; any other code reads msg and leaves
        // data untouched.
        if(this.nErrCode ==0)
        {
            this.data= Serializer.LoadStringUTF8(stream);   
        }
        else
        {
            this.msg  = Serializer.LoadStringUTF8(stream);   
        }
        
    }


    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}
//-------------------------------





/// <summary>
/// 好友排行榜信息
/// </summary>
public sealed class REQ_FriendRanking : IMessage
{
    /// <summary>
    /// Request identifier checked by Load; unlike the five-digit pairs elsewhere, its response uses
    /// 110214938 rather than the next number.
    /// </summary>
    public const int nMsgID = 17494266;
    
    private bool bSubMessageFlag;
    

    /// <summary>
    /// 玩家id
    /// </summary>
    public long nUserNo;

    /// <summary>
    /// 排行榜类型
    /// 1 好友累计赛区奖杯
    /// 2 赛区奖杯日榜   
    /// </summary>
    public byte nRankingType;

    /// <summary>
    /// 偏移量
    /// 从0开始
    /// </summary>
    public uint rankingOffset;

    /// <summary>
    /// 构造函数
    /// </summary>
    public REQ_FriendRanking()
    {
        this.bSubMessageFlag = false;
    }
    
    /// <summary>
    /// 获取C#协议标识
    /// </summary>
    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// 获取消息字节数组的长度
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        nLength += Serializer.GetLongLength(this.nUserNo);

        nLength += Serializer.GetByteLength(this.nRankingType);

        nLength += Serializer.GetUIntLength(this.rankingOffset);

        return nLength;
    }

    /// <summary>
    /// 生成字节数组
    /// </summary>
    public override void Save(BinaryWriter stream)
    {
        // Top-level instances get the big-endian ID header before the user number.
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveLong(stream, this.nUserNo);

        Serializer.SaveByte(stream, this.nRankingType);

        Serializer.SaveUInt(stream, this.rankingOffset);
        
    }
    
    /// <summary>
    /// 解析字节数组
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new RENVIVIAException("REQ_FriendRanking.Load() - Invalid message identifier");
            }
        }

        // The long, byte, uint order must match Save; reading them in any other order would mix
        // the user number's bytes into the type and offset.
        this.nUserNo = Serializer.LoadLong(stream);

        this.nRankingType = Serializer.LoadByte(stream);

        this.rankingOffset = Serializer.LoadUInt(stream);
        
    }


    /// <summary>
    /// 设置当前消息是否为子消息标识
    /// </summary>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// 获取当前消息是否为子消息标识
    /// </summary>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// 好友排行榜信息  
/// </summary>
public sealed class RES_FriendRanking : IMessage
{
    /// <summary>
    /// Response identifier checked by Load.
    /// </summary>
    public const int nMsgID = 110214938;
    
    private bool bSubMessageFlag;
    

    /// <summary>
    /// 错误码
    /// 1 失败,2 数据获取不到，  0成功
    /// </summary>
    public int errCode;

    /// <summary>
    /// 是否显示榜单
    /// </summary>
    public bool isDisplay;

    /// <summary>
    /// 排行榜类型
    /// 1 好友累计赛区奖杯
    /// 2 赛区奖杯日榜   
    /// </summary>
    public byte nRankingType;

    /// <summary>
    /// 成员列表
    /// </summary>
    public List<FRIEND_RANKINGINFO> lstFriendRanking = new List<FRIEND_RANKINGINFO>();

    /// <summary>
    /// 构造函数
    /// </summary>
    public RES_FriendRanking()
    {
        this.bSubMessageFlag = false;
    }
    
    /// <summary>
    /// 获取C#协议标识
    /// </summary>
    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// 获取消息字节数组的长度
    /// </summary>
    public override int GetLength()
    {
        // Header, then error code, display flag and ranking type, then the list: a fixed 4-byte
        // count plus each entry's message length.
        int nLength = 0;
        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        nLength += Serializer.GetIntLength(this.errCode);

        nLength += Serializer.GetBooleanLength(this.isDisplay);

        nLength += Serializer.GetByteLength(this.nRankingType);

        //成员列表长度
        nLength +=4;//表中成员个数
        // Each entry adds its own GetMessageLength, so with 3 entries the list part is 4 plus the
        // three entry lengths.
        foreach (FRIEND_RANKINGINFO vMsg in this.lstFriendRanking)
        {
            nLength += Serializer.GetMessageLength(vMsg);
        }

        return nLength;
    }

    /// <summary>
    /// 生成字节数组
    /// </summary>
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        // The scalar fields go first and the list last, so Load can read the count only after the
        // three fixed fields.
        Serializer.SaveInt(stream, this.errCode);

        Serializer.SaveBoolean(stream, this.isDisplay);

        Serializer.SaveByte(stream, this.nRankingType);

        //成员列表保存
        stream.Write(IPAddress.HostToNetworkOrder(this.lstFriendRanking.Count));//表中成员个数
        // The count written just above is an Int32 in network order, the same framing as the
        // header, followed by each entry through SaveMessage.
        foreach (FRIEND_RANKINGINFO vMsg in this.lstFriendRanking)
        {
            Serializer.SaveMessage(stream, vMsg);
        }
        
    }
    
    /// <summary>
    /// 解析字节数组
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new RENVIVIAException("RES_FriendRanking.Load() - Invalid message identifier");
            }
        }

        // Reads the three scalars in Save's order before reaching the list count.
        this.errCode = Serializer.LoadInt(stream);

        this.isDisplay = Serializer.LoadBoolean(stream);

        this.nRankingType = Serializer.LoadByte(stream);

        //成员列表读取
        int nCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // Cleared so that loading into a reused instance replaces the list instead of appending to
        // it.
        this.lstFriendRanking.Clear();
        // A count of zero, or a negative value, skips the loop and leaves the list empty.
        for (int i = 0; i < nCount; ++i) 
        {
            FRIEND_RANKINGINFO vMsg = new FRIEND_RANKINGINFO();
            // LoadMessage fills a fresh FRIEND_RANKINGINFO in place before it is added.
            Serializer.LoadMessage(stream, vMsg);
            this.lstFriendRanking.Add(vMsg);
        }
        
    }


    /// <summary>
    /// 设置当前消息是否为子消息标识
    /// </summary>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// 获取当前消息是否为子消息标识
    /// </summary>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// 分享领取排行榜奖励    REQ_ShareRankingReward
/// </summary>
public sealed class REQ_ShareRankingReward : IMessage
{
    /// <summary>
    /// Request identifier checked by Load; the response uses 111420938.
    /// </summary>
    public const int nMsgID = 198090282;
    
    private bool bSubMessageFlag;
    

    /// <summary>
    /// 玩家id
    /// </summary>
    public long userNo;

    /// <summary>
    /// 分享消息类型
    /// 1 向好友请求心
    /// 11 好友累计赛区奖杯日榜
    /// 12 自己赛区奖杯日榜
    /// </summary>
    public byte shareMsgType;

    /// <summary>
    /// 构造函数
    /// </summary>
    public REQ_ShareRankingReward()
    {
        this.bSubMessageFlag = false;
    }
    
    /// <summary>
    /// 获取C#协议标识
    /// </summary>
    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// 获取消息字节数组的长度
    /// </summary>
    public override int GetLength()
    {
        // Header (unless flagged) plus the user number and the one-byte share type.
        int nLength = 0;
        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        nLength += Serializer.GetLongLength(this.userNo);

        nLength += Serializer.GetByteLength(this.shareMsgType);

        return nLength;
    }

    /// <summary>
    /// 生成字节数组
    /// </summary>
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        // User number then share type; Load reads them back in exactly this order.
        Serializer.SaveLong(stream, this.userNo);

        Serializer.SaveByte(stream, this.shareMsgType);
    }
    
    /// <summary>
    /// 解析字节数组
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new RENVIVIAException("REQ_ShareRankingReward.Load() - Invalid message identifier");
            }
        }

        // Reads the long before the byte, matching Save.
        this.userNo = Serializer.LoadLong(stream);

        this.shareMsgType = Serializer.LoadByte(stream);
    }

    /// <summary>
    /// 设置当前消息是否为子消息标识
    /// </summary>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// 获取当前消息是否为子消息标识
    /// </summary>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// 分享领取排行榜奖励    RES_ShareRankingReward
/// </summary>
public sealed class RES_ShareRankingReward : IMessage
{
    /// <summary>
    /// Response identifier checked by Load.
    /// </summary>
    public const int nMsgID = 111420938;
    
    private bool bSubMessageFlag;
    

    /// <summary>
    /// 错误码
    /// 1 分享次数已经达到上限
    /// 2 向好友请求心消息
    /// 3 领取奖杯好友数达到上限
    /// </summary>
    public int nErrCode;

    /// <summary>
    /// 分享消息类型
    /// 1 向好友请求心
    /// 11 好友累计赛区奖杯日榜
    /// 12 自己赛区奖杯日榜
    /// </summary>
    public byte shareMsgType;

    /// <summary>
    /// 好友java当前获得的赛区奖杯
    /// </summary>
    public uint nFriendsCoin;

    /// <summary>
    /// 构造函数
    /// </summary>
    public RES_ShareRankingReward()
    {
        this.bSubMessageFlag = false;
    }
    
    /// <summary>
    /// 获取C#协议标识
    /// </summary>
    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// 获取消息字节数组的长度
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        nLength += Serializer.GetIntLength(this.nErrCode);

        nLength += Serializer.GetByteLength(this.shareMsgType);

        nLength += Serializer.GetUIntLength(this.nFriendsCoin);

        return nLength;
    }

    /// <summary>
    /// 生成字节数组
    /// </summary>
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        // Unlike RES_GetPlatformInfo, every field is written whatever the error code, so the body
        // length does not depend on nErrCode.
        Serializer.SaveInt(stream, this.nErrCode);

        Serializer.SaveByte(stream, this.shareMsgType);

        Serializer.SaveUInt(stream, this.nFriendsCoin);
    }
    
    /// <summary>
    /// 解析字节数组
    /// </summary>
    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID)
            {
                throw new RENVIVIAException("RES_ShareRankingReward.Load() - Invalid message identifier");
            }
        }

        // All three fields are read unconditionally, matching Save.
        this.nErrCode = Serializer.LoadInt(stream);

        this.shareMsgType = Serializer.LoadByte(stream);

        this.nFriendsCoin = Serializer.LoadUInt(stream);
    }

    /// <summary>
    /// 设置当前消息是否为子消息标识
    /// </summary>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /// <summary>
    /// 获取当前消息是否为子消息标识
    /// </summary>
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Asks for one page of a ranking: the body is the ranking type byte followed by the page number as
/// a short.
/// </summary>
public sealed class REQ_GetRankList : IMessage
{
    /// <summary>
    /// Request identifier; the response RES_GetRankList uses 11134.
    /// </summary>
    public const int nMsgID = 11133;

    private bool bSubMessageFlag;

    /// <summary>
    /// 排行榜类型
    /// </summary>
    public byte rankType;

    /// <summary>
    /// 当前页码
    /// </summary>
    public short curPage;

    public REQ_GetRankList()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;
        // Header counted only for a top-level message, as in Save and Load.
        if (!this.bSubMessageFlag) {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        nLength += Serializer.GetByteLength(this.rankType);

        nLength += Serializer.GetShortLength(this.curPage);

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        // Type before page; Load reads them in the same order.
        Serializer.SaveByte(stream, this.rankType);

        Serializer.SaveShort(stream, this.curPage);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag) {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID) {
                throw new RENVIVIAException("REQ_GetRankList.Load() - Invalid message identifier");
            }
        }

        // Reads the type byte, then the page short, mirroring Save.
        this.rankType = Serializer.LoadByte(stream);

        this.curPage = Serializer.LoadShort(stream);

    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Returns one page of a ranking: type byte, a counted list of RankData entries, then the page
/// number.
/// </summary>
public sealed class RES_GetRankList : IMessage
{
    public const int nMsgID = 11134;

    private bool bSubMessageFlag;

    /// <summary>
    /// 排序类型
    /// </summary>
    public byte rankType;

    /// <summary>
    /// 每页只显示自己当前（总）排名值
    /// </summary>
    public List<RankData> rankList = new List<RankData>();

    /// <summary>
    /// 当前页码,从0开始
    /// </summary>
    public short curPage;

    public RES_GetRankList()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (!this.bSubMessageFlag) {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        nLength += Serializer.GetByteLength(this.rankType);
        // The literal 1 stands for the count byte that Save writes with SaveByte before the
        // entries.
        nLength += 1;
        for (var i = 0; i < this.rankList.Count; i++) {
            var RankData_var = this.rankList[i];
            // Entries are sized through RankData.GetLength, matching the RankData.Save and
            // RankData.Load calls used for them below.
            nLength += RankData_var.GetLength();
        }

        nLength += Serializer.GetShortLength(this.curPage);

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveByte(stream, this.rankType);
        // The count is cast to byte, so the list must hold at most 255 entries for Load to read
        // back the same number; e.g. 3 entries write the byte 3.
        Serializer.SaveByte(stream, (byte)this.rankList.Count);
        for (int i = 0; i < this.rankList.Count; i++) {
            var RankData_var = this.rankList[i];
            // Each entry writes itself straight after the count, with no separate length per
            // entry, so Load depends on RankData.Load consuming exactly what Save produced.
            RankData_var.Save(stream);
        }

        Serializer.SaveShort(stream, this.curPage);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag) {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID) {
                throw new RENVIVIAException("RES_GetRankList.Load() - Invalid message identifier");
            }
        }

        this.rankType = Serializer.LoadByte(stream);
        // Cleared so a reused instance gets only the entries of this stream.
        this.rankList.Clear();
        // The count byte is widened to int, giving 0 to 255 iterations.
        int rankListCount = Serializer.LoadByte(stream);
        for (var i = 0; i < rankListCount; i++) {
            var RankData_var = new RankData();
            RankData_var.Load(stream);
            this.rankList.Add(RankData_var);
        }

        // The page number follows the list, so it can only be read after every entry has been
        // consumed.
        this.curPage = Serializer.LoadShort(stream);

    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}



/// <summary>
/// Asks for the first view of a ranking; the body is only the ranking type byte.
/// </summary>
public sealed class REQ_GetInitRankList : IMessage
{
    /// <summary>
    /// Request identifier; the response RES_GetInitRankList uses 11132.
    /// </summary>
    public const int nMsgID = 11131;

    private bool bSubMessageFlag;

    /// <summary>
    /// 排行榜类型
    /// </summary>
    public byte rankType;

    public REQ_GetInitRankList()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (!this.bSubMessageFlag) {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        // Header (unless flagged) plus the single type byte.
        nLength += Serializer.GetByteLength(this.rankType);

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveByte(stream, this.rankType);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag) {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID) {
                throw new RENVIVIAException("REQ_GetInitRankList.Load() - Invalid message identifier");
            }
        }

        // The type byte is the entire body.
        this.rankType = Serializer.LoadByte(stream);

    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// Returns the first view of a ranking: type byte, two counted RankData lists one after the other,
/// then rank, page and value fields.
/// </summary>
public sealed class RES_GetInitRankList : IMessage
{
    public const int nMsgID = 11132;

    private bool bSubMessageFlag;

    /// <summary>
    /// 排行榜类型
    /// </summary>
    public byte rankType;

    /// <summary>
    /// 每页只显示前十个等级奖杯数量靠前的玩家，包括等级，倍率等信息查看G
    /// </summary>
    public List<RankData> firstList = new List<RankData>();

    /// <summary>
    /// 当前（总）排行榜数据,结构如SRankData
    /// </summary>
    public List<RankData> rankList = new List<RankData>();

    /// <summary>
    /// 排名
    /// </summary>
    public int myRank;

    /// <summary>
    /// 最大页码,从0开始
    /// </summary>
    public short maxPage;

    /// <summary>
    /// 当前页码,从0开始
    /// </summary>
    public short curPage;

    /// <summary>
    /// 我的排名值
    /// </summary>
    public int myRankValue;

    public RES_GetInitRankList()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// Sums header, type, the two lists each with a 1-byte count, then myRank, maxPage, curPage and
    /// myRankValue, in Save's order.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!this.bSubMessageFlag) {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        nLength += Serializer.GetByteLength(this.rankType);
        // Count byte for firstList, written by SaveByte before its entries.
        nLength += 1;
        for (var i = 0; i < this.firstList.Count; i++) {
            var RankData_var = this.firstList[i];
            nLength += RankData_var.GetLength();
        }

        // Second count byte, this time for rankList.
        nLength += 1;
        for (var i = 0; i < this.rankList.Count; i++) {
            var RankData_var = this.rankList[i];
            nLength += RankData_var.GetLength();
        }

        nLength += Serializer.GetIntLength(this.myRank);

        nLength += Serializer.GetShortLength(this.maxPage);

        nLength += Serializer.GetShortLength(this.curPage);

        nLength += Serializer.GetIntLength(this.myRankValue);

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveByte(stream, this.rankType);
        // firstList's count is cast to byte, so it must hold at most 255 entries to round-trip.
        Serializer.SaveByte(stream, (byte)this.firstList.Count);
        for (int i = 0; i < this.firstList.Count; i++) {
            var RankData_var = this.firstList[i];
            RankData_var.Save(stream);
        }

        // rankList follows firstList directly; its own count byte is what lets Load tell where the
        // first list ends.
        Serializer.SaveByte(stream, (byte)this.rankList.Count);
        for (int i = 0; i < this.rankList.Count; i++) {
            var RankData_var = this.rankList[i];
            RankData_var.Save(stream);
        }

        // The four trailing fields follow both lists, in the order Load reads them.
        Serializer.SaveInt(stream, this.myRank);

        Serializer.SaveShort(stream, this.maxPage);

        Serializer.SaveShort(stream, this.curPage);

        Serializer.SaveInt(stream, this.myRankValue);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag) {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID) {
                throw new RENVIVIAException("RES_GetInitRankList.Load() - Invalid message identifier");
            }
        }

        this.rankType = Serializer.LoadByte(stream);
        // Each list is cleared before it is refilled so a reused instance holds only this stream's
        // entries.
        this.firstList.Clear();
        int firstListCount = Serializer.LoadByte(stream);
        for (var i = 0; i < firstListCount; i++) {
            var RankData_var = new RankData();
            RankData_var.Load(stream);
            this.firstList.Add(RankData_var);
        }

        this.rankList.Clear();
        // The variable named firstListCount is reused here and now holds the count of rankList
        // entries.
        firstListCount = Serializer.LoadByte(stream);
        for (var i = 0; i < firstListCount; i++) {
            var RankData_var = new RankData();
            RankData_var.Load(stream);
            this.rankList.Add(RankData_var);
        }

        // Read only after both lists are fully consumed; their counts fix where these fields
        // start.
        this.myRank = Serializer.LoadInt(stream);

        this.maxPage = Serializer.LoadShort(stream);

        this.curPage = Serializer.LoadShort(stream);

        this.myRankValue = Serializer.LoadInt(stream);

    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}


/// <summary>
/// 请求获取排行榜
/// </summary>
public sealed class REQ_GetLevelRankList : IMessage
{
    /// <summary>
    /// Request identifier; the response RES_GetLevelRankList uses 10051.
    /// </summary>
    public const int nMsgID = 10050;

    private bool bSubMessageFlag;

    /// <summary>
    /// 玩家自己的编号
    /// </summary>
    public long userNo;

    /// <summary>
    /// 请求页码，0开始
    /// </summary>
    public short currPage;

    public REQ_GetLevelRankList()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// Header (unless flagged) plus the user number and the requested page.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!this.bSubMessageFlag) {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        nLength += Serializer.GetLongLength(this.userNo);

        nLength += Serializer.GetShortLength(this.currPage);

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        // Long before short; Load reads in the same order.
        Serializer.SaveLong(stream, this.userNo);

        Serializer.SaveShort(stream, this.currPage);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag) {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID) {
                throw new RENVIVIAException("REQ_GetLevelRankList.Load() - Invalid message identifier");
            }
        }

        // Reads the user number, then the page, mirroring Save.
        this.userNo = Serializer.LoadLong(stream);

        this.currPage = Serializer.LoadShort(stream);

    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

/// <summary>
/// 获取排行榜
/// </summary>
public sealed class RES_GetLevelRankList : IMessage
{
    /// <summary>
    /// Response identifier checked by Load.
    /// </summary>
    public const int nMsgID = 10051;

    private bool bSubMessageFlag;

    /// <summary>
    /// 第一名玩家编号
    /// </summary>
    public long firstPlayerID;

    /// <summary>
    /// 第一名玩家米大师ID
    /// </summary>
    public string firstPlayerMid;

    /// <summary>
    /// 第一名玩家的名称
    /// </summary>
    public string firstPlayerName;

    /// <summary>
    /// 第一名玩家的头像图片（url）
    /// </summary>
    public string firstPlayerHeadIcon;

    /// <summary>
    /// 第一名玩家的最大等级
    /// </summary>
    public short firstPlayerMaxLevel;

    /// <summary>
    /// 当前玩家的排名
    /// </summary>
    public int myRank;

    /// <summary>
    /// 最大页数
    /// </summary>
    public short maxPage;

    /// <summary>
    /// 当前页面索引
    /// </summary>
    public short currPage;

    /// <summary>
    /// 当前页面记录的玩家计数
    /// </summary>
    public byte lstCount;

    /// <summary>
    /// 当前页面的玩家列表
    /// </summary>
    public List<RES_LevelRankListData> lst = new List<RES_LevelRankListData>();

    public RES_GetLevelRankList()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// Header, the first-place fields, rank and page fields, then the count byte and each entry's
    /// message length.
    /// </summary>
    public override int GetLength()
    {
        int nLength = 0;
        if (!this.bSubMessageFlag) {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        nLength += Serializer.GetLongLength(this.firstPlayerID);

        // Uses the string overload without an encoding argument, as do SaveString and LoadString
        // for this field; the three calls must stay matched.
        nLength += Serializer.GetStringLength(this.firstPlayerMid);

        nLength += Serializer.GetStringLength(this.firstPlayerName, "utf-8");

        nLength += Serializer.GetStringLength(this.firstPlayerHeadIcon, "utf-8");

        nLength += Serializer.GetShortLength(this.firstPlayerMaxLevel);

        nLength += Serializer.GetIntLength(this.myRank);

        nLength += Serializer.GetShortLength(this.maxPage);

        nLength += Serializer.GetShortLength(this.currPage);

        // The count comes from the lstCount field rather than lst.Count, so lstCount must equal
        // the number of entries in lst for the length and the written bytes to agree with what
        // Load reads.
        nLength += Serializer.GetByteLength(this.lstCount);
        foreach (RES_LevelRankListData vMsg in this.lst) {
            nLength += Serializer.GetMessageLength(vMsg);
        }

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag) {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveLong(stream, this.firstPlayerID);

        Serializer.SaveString(stream, this.firstPlayerMid);

        Serializer.SaveString(stream, this.firstPlayerName, "utf-8");

        Serializer.SaveString(stream, this.firstPlayerHeadIcon, "utf-8");

        Serializer.SaveShort(stream, this.firstPlayerMaxLevel);

        Serializer.SaveInt(stream, this.myRank);

        Serializer.SaveShort(stream, this.maxPage);

        Serializer.SaveShort(stream, this.currPage);

        // lstCount is written as the count, and Load runs exactly that many entry reads, so it
        // must equal lst.Count before Save.
        Serializer.SaveByte(stream, this.lstCount);
        // Entries go through SaveMessage, paired with LoadMessage on the reading side.
        foreach (RES_LevelRankListData vMsg in this.lst) {
            Serializer.SaveMessage(stream, vMsg);
        }

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag) {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (id != nMsgID) {
                throw new RENVIVIAException("RES_GetLevelRankList.Load() - Invalid message identifier");
            }
        }

        this.firstPlayerID = Serializer.LoadLong(stream);

        // Read with the encoding-less overload that matches how Save wrote this field.
        this.firstPlayerMid = Serializer.LoadString(stream);

        // The name and head icon use the "utf-8" overloads, matching Save.
        this.firstPlayerName = Serializer.LoadString(stream, "utf-8");

        this.firstPlayerHeadIcon = Serializer.LoadString(stream, "utf-8");

        this.firstPlayerMaxLevel = Serializer.LoadShort(stream);

        this.myRank = Serializer.LoadInt(stream);

        this.maxPage = Serializer.LoadShort(stream);

        this.currPage = Serializer.LoadShort(stream);

        // The count byte read here sets both the lstCount field and the number of entries read
        // below.
        this.lstCount = Serializer.LoadByte(stream);
        for (var i = 0; i < this.lstCount; i++) {
            var RES_LevelRankListData_var = new RES_LevelRankListData();
            // LoadMessage fills each fresh RES_LevelRankListData in place before it is added to
            // lst.
            Serializer.LoadMessage(stream, RES_LevelRankListData_var);
            this.lst.Add(RES_LevelRankListData_var);
        }

    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}
