/*
 * Defines request and response message classes that turn a fixed set of fields into a binary
 * stream and back through the RENVIVIA.IMessage contract. Each message class pairs GetLength, Save
 * and Load, which walk the same fields in the same order. A field added to one of them must be
 * added to the other two at the same position, or every later field is read from the wrong offset.
 * Unless the sub-message flag is set, a stream starts with the class's nMsgID, and Load throws
 * RENVIVIAException when the ID read back differs. SignReward and RepairSignCost are plain holders
 * with getters and setters. RES_SignInfo writes its SignReward entries field by field inside its
 * own body, not as separate messages.
 */
using System.IO;
using System.Collections.Generic;

//系统时间戳
public sealed class RES_ServerTime : RENVIVIA.IMessage
{
    /// <summary>
    /// Written first on the wire when the message is top-level and compared against the first int
    /// that Load reads; each class in this file has a distinct value, so the check also tells
    /// message kinds apart.
    /// </summary>
    public  const int  nMsgID = 10241;
    /// <summary>
    /// When true, GetLength, Save and Load all skip the leading message ID, so the writer and
    /// reader must agree on this flag or every body field shifts by one int.
    /// </summary>
    private bool	   bSubMessageFlag;	

	public long  serverTime;
	
#region Interface Methods
	//构造函数
	public RES_ServerTime()
	{
		// A new instance starts as a top-level message, so the ID is counted, written and checked
		// until SetSubMessageFlag(true) is called.
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		// l adds up sizes from the Serializer helpers in the same field order that Save writes, so
		// the result matches the bytes Save produces.
		int		l = 0;
		// The ID is counted only for a top-level message; as a sub-message only the body fields
		// count.
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		// serverTime is the only body field, so the total is the ID part plus the length of one
		// long.
		l += RENVIVIA.Translator.Serializer.GetLongLength(serverTime);
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			// The ID is byte-swapped by HostToNetworkOrder before BinaryWriter writes it, and Load
			// undoes this with NetworkToHostOrder on the ReadInt32 result, so these two calls must
			// stay paired.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	
		// Body fields follow the ID in the order that GetLength counts them and Load reads them.
		RENVIVIA.Translator.Serializer.SaveLong(stream,	serverTime);
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			// Despite its name, this variable holds the message ID read back from the stream,
			// swapped the same way Save swapped it.
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A mismatch means the stream holds another message type or is out of step, so Load
			// stops before reading any body field.
			if (nMsgLen != nMsgID)									
			{														
				string ex = "RES_ServerTime.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		serverTime	= RENVIVIA.Translator.Serializer.LoadLong(stream);
		
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		// Nothing else in the class changes the flag after construction, so it stays false unless
		// a caller sets it here before the length is taken or the stream is written or read.
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											

//公告请求
public sealed class REQ_Notice : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10220;
    private bool	   bSubMessageFlag;	

#region Interface Methods
	//构造函数
	public REQ_Notice()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	

		// With no body fields, a top-level REQ_Notice is only its ID, and as a sub-message its
		// length is zero.
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			// Nothing follows the ID, so with the sub-message flag set Save writes no bytes at
			// all.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	

	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		// Load only checks the ID, because there are no fields to fill.
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "REQ_Notice.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											

//结果
public sealed class RES_Notice : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10221;
    private bool	   bSubMessageFlag;	

	public string  noticeStr;
	
#region Interface Methods
	//构造函数
	public RES_Notice()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		// The string's length depends on the utf-8 encoding name passed in, so the same name must
		// be used here, in Save and in Load.
		l += RENVIVIA.Translator.Serializer.GetStringLength(noticeStr,	 "utf-8");
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	
		RENVIVIA.Translator.Serializer.SaveString(stream,	noticeStr,	 "utf-8");
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "RES_Notice.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		// The string is read back with the same utf-8 encoding that Save used, directly after the
		// ID.
		noticeStr	= RENVIVIA.Translator.Serializer.LoadString(stream,	"utf-8");
		
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											

//每日奖励请求
public sealed class REQ_EveryReward : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10210;
    private bool	   bSubMessageFlag;	

	public long  userNo;	

#region Interface Methods
	//构造函数
	public REQ_EveryReward()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		l += RENVIVIA.Translator.Serializer.GetLongLength(userNo);
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	
		// userNo is the single body field, written as a long after the ID.
		RENVIVIA.Translator.Serializer.SaveLong(stream,	userNo);
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "REQ_EveryReward.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		userNo	= RENVIVIA.Translator.Serializer.LoadLong(stream);
		
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											

//每日奖励返回
public sealed class RES_EveryReward : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10211;
    private bool	   bSubMessageFlag;	

	public bool  hasReceive;

	/// <summary>
	/// Written and read as the element count for packsDatalst. Save does not derive it from the
	/// list, so the caller keeps it equal to packsDatalst.Count; only then does a reader consume
	/// exactly the items that were saved.
	/// </summary>
	public byte  lstCount;	//礼包数量

	/// <summary>
	/// Starts empty. Load appends to it without clearing, so loading into a reused instance keeps
	/// earlier items ahead of the new ones.
	/// </summary>
	public List<Reward>  packsDatalst  = new List<Reward>();	//礼包数据	

#region Interface Methods
	//构造函数
	public RES_EveryReward()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		// hasReceive comes first, then the count byte, then the rewards, matching the order of
		// Save and Load.
		l += RENVIVIA.Translator.Serializer.GetBooleanLength(hasReceive);
		l += RENVIVIA.Translator.Serializer.GetByteLength(lstCount);
		// Sums GetMessageLength over the actual list items, not over lstCount. For example,
		// hasReceive true, lstCount 2 and two rewards give the ID length plus one boolean, one
		// byte and two GetMessageLength results.
		for (int j = 0; j < packsDatalst.Count; j++)
		{
			l += RENVIVIA.Translator.Serializer.GetMessageLength(packsDatalst[j]);
		}
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	
		RENVIVIA.Translator.Serializer.SaveBoolean(stream,	hasReceive);
		RENVIVIA.Translator.Serializer.SaveByte(stream,	lstCount);
		// Items go out through SaveMessage in list order, and Load rebuilds them in the same
		// order.
		foreach (RENVIVIA.IMessage item in packsDatalst)
		{
			RENVIVIA.Translator.Serializer.SaveMessage(stream, item);
		}
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "RES_EveryReward.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		hasReceive	= RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		lstCount	= RENVIVIA.Translator.Serializer.LoadByte(stream);
		// lstCount, just read from the stream, bounds the loop, so a byte count limits this
		// message to at most 255 rewards.
		for (int j = 0; j < lstCount; j++)
		{
			// A fresh Reward is created for each element and filled by LoadMessage before it is
			// added to the list.
			Reward packsDataTmp = new Reward();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, packsDataTmp);
			this.packsDatalst.Add(packsDataTmp);
		}
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											

//意见请求
public sealed class REQ_Advice : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10190;
    private bool	   bSubMessageFlag;	

	public long  userNo;	

	public byte  type;	

	public string  data;
	
#region Interface Methods
	//构造函数
	public REQ_Advice()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		// The body is userNo, then type, then data; GetLength, Save and Load all keep this long,
		// byte, string order.
		l += RENVIVIA.Translator.Serializer.GetLongLength(userNo);
		l += RENVIVIA.Translator.Serializer.GetByteLength(type);
		l += RENVIVIA.Translator.Serializer.GetStringLength(data,	 "utf-8");
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	
		RENVIVIA.Translator.Serializer.SaveLong(stream,	userNo);
		RENVIVIA.Translator.Serializer.SaveByte(stream,	type);
		RENVIVIA.Translator.Serializer.SaveString(stream,	data,	 "utf-8");
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "REQ_Advice.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		userNo	= RENVIVIA.Translator.Serializer.LoadLong(stream);
		type	= RENVIVIA.Translator.Serializer.LoadByte(stream);
		// data is decoded with the same utf-8 encoding name that Save and GetLength use.
		data	= RENVIVIA.Translator.Serializer.LoadString(stream,	"utf-8");
		
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											

//结果
public sealed class RES_Advice : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10191;
    private bool	   bSubMessageFlag;	

	public int  error;
	
#region Interface Methods
	//构造函数
	public RES_Advice()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		// error is the only body field and is counted as one int.
		l += RENVIVIA.Translator.Serializer.GetIntLength(error);
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	
		// error is written with SaveInt and read back with LoadInt, so the pair must stay matched.
		RENVIVIA.Translator.Serializer.SaveInt(stream,	error);
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "RES_Advice.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		error	= RENVIVIA.Translator.Serializer.LoadInt(stream);
		
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											

//bug cdkey  活动状态请求 不需要任何参数
public sealed class REQ_ActivityStatus : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10200;
    private bool	   bSubMessageFlag;	

#region Interface Methods
	//构造函数
	public REQ_ActivityStatus()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	

		// Like REQ_Notice, this message is only its ID, and as a sub-message its length is zero.
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	

	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		// Load only verifies the ID, because the message carries no fields.
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "REQ_ActivityStatus.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											

//BUG cdkey  活动状态返回
public sealed class RES_ActivityStatus : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10201;
    private bool	   bSubMessageFlag;	

	public bool  bugState;	

	public bool  CDKeyState;
	
#region Interface Methods
	//构造函数
	public RES_ActivityStatus()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		// The two booleans are counted in the order that Save writes them.
		l += RENVIVIA.Translator.Serializer.GetBooleanLength(bugState);
		l += RENVIVIA.Translator.Serializer.GetBooleanLength(CDKeyState);
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	
		// bugState is written first and then CDKeyState. Load reads them back by position, so
		// swapping the order here would swap their values on the reading side.
		RENVIVIA.Translator.Serializer.SaveBoolean(stream,	bugState);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream,	CDKeyState);
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "RES_ActivityStatus.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		bugState	= RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		CDKeyState	= RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											

//签到奖励元素
public class SignReward
{
    private byte day_seq;//第几天      
    /// <summary>
    /// RES_SignInfo neither writes nor reads this field, so after a Load it keeps its default
    /// value.
    /// </summary>
    private string sign_reward;//第几天奖励          
    private bool special_day;//是否特殊日     
    /// <summary>
    /// Created empty with each instance and never replaced, because there is no setter; callers
    /// fill it through getRewardList.
    /// </summary>
    private List<Reward> rewardList = new List<Reward>();//领奖列表
    //构造函数
    public SignReward() { }
    //成员访问
    public byte getDay_seq()
    {
        return day_seq;
    }

    public void setDay_seq(byte day_seq)
    {
        this.day_seq = day_seq;
    }

    public string getSign_reward()
    {
        return sign_reward;
    }

    public void setSign_reward(string sign_reward)
    {
        this.sign_reward = sign_reward;
    }

    /// <summary>
    /// Returns the list itself rather than a copy, so RES_SignInfo.Load adds rewards directly into
    /// this object.
    /// </summary>
    public List<Reward> getRewardList()
    {
        return rewardList;
    }

    public bool getSpecial_day()
    {
        return special_day;
    }

    public void setSpecial_day(bool special_day)
    {
        this.special_day = special_day;
    }
};

public class RepairSignCost
{
    private byte repair_times;//节点
    private string cost_reward;

    private Reward reward;

    //构造函数
    public RepairSignCost() { }
    //成员访问
    public byte getRepair_times()
    {
        return repair_times;
    }

    public void setRepair_times(byte repair_times)
    {
        this.repair_times = repair_times;
    }
    public string getCost_reward()
    {
        return cost_reward;
    }

    public void setCost_reward(string cost_reward)
    {
        this.cost_reward = cost_reward;
    }
    public Reward getReward()
    {
        return reward;
    }
    public void setReward(Reward reward)
    {
        this.reward = reward;
    }

};

//签到信息请求
public sealed class REQ_SignInfo : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10170;
    private bool	   bSubMessageFlag;	

	public long  userNo;	

#region Interface Methods
	//构造函数
	public REQ_SignInfo()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		l += RENVIVIA.Translator.Serializer.GetLongLength(userNo);
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	
		RENVIVIA.Translator.Serializer.SaveLong(stream,	userNo);
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "REQ_SignInfo.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		userNo	= RENVIVIA.Translator.Serializer.LoadLong(stream);
		
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											

//签到信息返回
public sealed class RES_SignInfo : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10171;
    private bool	   bSubMessageFlag;	

	public bool  canSign;	

	public byte  signDay;	

	public byte  repairDay;	

	/// <summary>
	/// Must be non-null before GetLength or Save, which read its fields directly. A successful Load
	/// replaces it with a new Reward.
	/// </summary>
	public Reward repairCost;

	/// <summary>
	/// Load clears this list before filling it, so repeated loads into one instance do not
	/// accumulate entries.
	/// </summary>
	public List<SignReward> rewards = new List<SignReward>();
	
#region Interface Methods
	//构造函数
	public RES_SignInfo()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		// The fixed part is canSign, signDay, repairDay and then repairCost, in the order that
		// Save and Load use.
		l += RENVIVIA.Translator.Serializer.GetBooleanLength(canSign);
		l += RENVIVIA.Translator.Serializer.GetByteLength(signDay);
		l += RENVIVIA.Translator.Serializer.GetByteLength(repairDay);
		// repairCost is counted as two int lengths, type then amount, with no presence flag in
		// front.
		l += RENVIVIA.Translator.Serializer.GetIntLength((int)repairCost.rewardType);
		l += RENVIVIA.Translator.Serializer.GetIntLength((int)repairCost.rewardAmount);
		// This 1 stands for the single byte that Save writes for rewards.Count.
		l += 1;
		// For example, two entries with 3 rewards and 1 reward add 2 day bytes, 2 size bytes, 8
		// int lengths for the 4 type-and-amount pairs, and 2 booleans.
		for(int i = 0;i < rewards.Count; i++)
		{
			SignReward signReward = rewards[i];
			l += RENVIVIA.Translator.Serializer.GetByteLength(signReward.getDay_seq());
			// This 1 stands for the per-entry byte that holds the size of that entry's reward
			// list.
			l += 1;
			int size = signReward.getRewardList().Count;
			for(int j = 0 ; j < size ;j++ ){
				l += RENVIVIA.Translator.Serializer.GetIntLength((int)signReward.getRewardList()[j].rewardType);
				l += RENVIVIA.Translator.Serializer.GetIntLength((int)signReward.getRewardList()[j].rewardAmount);
			}
			l += RENVIVIA.Translator.Serializer.GetBooleanLength(signReward.getSpecial_day());
		}
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter SaveStream)
	{
        if (!bSubMessageFlag)										
		{															
			// The ID goes through SaveInt here, while Load reads it with ReadInt32 and
			// NetworkToHostOrder. The ID check only passes when SaveInt produces the byte order
			// that Load expects.
			RENVIVIA.Translator.Serializer.SaveInt(SaveStream , nMsgID);
			
		}	
		RENVIVIA.Translator.Serializer.SaveBoolean(SaveStream , canSign);
		RENVIVIA.Translator.Serializer.SaveByte(SaveStream , signDay);
		RENVIVIA.Translator.Serializer.SaveByte(SaveStream , repairDay);
		// Type is cast to int and amount is written as an int, giving two int fields with no
		// nested message header.
		RENVIVIA.Translator.Serializer.SaveInt(SaveStream , (int)repairCost.rewardType);
		RENVIVIA.Translator.Serializer.SaveInt(SaveStream , (int)repairCost.rewardAmount);
		// The entry count is cast to byte, so the format carries at most 255 entries, and Load
		// reads exactly this many.
		RENVIVIA.Translator.Serializer.SaveByte(SaveStream , (byte)rewards.Count);
		for(int i = 0;i < rewards.Count; i++)
		{
			SignReward signReward = rewards[i];
			RENVIVIA.Translator.Serializer.SaveByte(SaveStream , signReward.getDay_seq());
			int size = signReward.getRewardList().Count;
			// Each entry's reward list size is likewise sent as one byte before its
			// type-and-amount pairs, so a list can hold at most 255 rewards.
			RENVIVIA.Translator.Serializer.SaveByte(SaveStream , (byte)size);
			for(int j = 0 ; j < size ;j++ ){
				RENVIVIA.Translator.Serializer.SaveInt(SaveStream , (int)signReward.getRewardList()[j].rewardType);
				RENVIVIA.Translator.Serializer.SaveInt(SaveStream , (int)signReward.getRewardList()[j].rewardAmount);
			}
			// The special-day flag closes each entry and day_seq opens it; sign_reward is not
			// sent.
			RENVIVIA.Translator.Serializer.SaveBoolean(SaveStream , signReward.getSpecial_day());
		}
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			// The ID is read with NetworkToHostOrder, so it must arrive in the byte order that the
			// writer's SaveInt produced.
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "RES_SignInfo.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		canSign	= RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		signDay	= RENVIVIA.Translator.Serializer.LoadByte(stream);
		repairDay	= RENVIVIA.Translator.Serializer.LoadByte(stream);

		// A new Reward is built from two LoadUInt reads, with the type cast to CommonRewardType,
		// and then assigned, so repairCost is non-null after a successful Load.
		Reward _repairCost = new Reward();
		_repairCost.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadUInt(stream);
		_repairCost.rewardAmount = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		repairCost = _repairCost;


        
        rewards.Clear();
		// This byte is the entry count that Save wrote from rewards.Count.
		byte count = RENVIVIA.Translator.Serializer.LoadByte(stream);

		for(int i = 0;i < count; i++)
		{
			// Each entry is rebuilt in wire order: day_seq, list size, that many type-and-amount
			// pairs, then the special-day flag.
			SignReward signReward = new SignReward();
			signReward.setDay_seq(RENVIVIA.Translator.Serializer.LoadByte(stream));
			byte size = RENVIVIA.Translator.Serializer.LoadByte(stream);
			for(int j = 0 ; j < size ;j++ ){
				Reward reward = new Reward();
				reward.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadUInt(stream);
				reward.rewardAmount = RENVIVIA.Translator.Serializer.LoadUInt(stream);
				signReward.getRewardList().Add(reward);
			}
			signReward.setSpecial_day(RENVIVIA.Translator.Serializer.LoadBoolean(stream));
			rewards.Add(signReward);
		}
		
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											




//签到请求
public sealed class REQ_Sign : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10180;
    private bool	   bSubMessageFlag;	

	public long  userNo;	

#region Interface Methods
	//构造函数
	public REQ_Sign()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		// userNo is the only body field, counted as one long.
		l += RENVIVIA.Translator.Serializer.GetLongLength(userNo);
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	
		RENVIVIA.Translator.Serializer.SaveLong(stream,	userNo);
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "REQ_Sign.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		userNo	= RENVIVIA.Translator.Serializer.LoadLong(stream);
		
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											

//签到返回
public sealed class RES_Sign : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10181;
    private bool	   bSubMessageFlag;	

	/// <summary>
	/// Zero marks success, and only then do canSign and signDay follow on the wire; any other value
	/// ends the body after this field.
	/// </summary>
	public int  nErrCode;	

	public bool  canSign;	

	public byte  signDay;	
	
	
#region Interface Methods
	//构造函数
	public RES_Sign()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		l += RENVIVIA.Translator.Serializer.GetIntLength(nErrCode);
		// The success fields are counted only when nErrCode is 0. For example, with nErrCode 5 on
		// a top-level message the length is the ID length plus one int length.
		if(nErrCode == 0)
		{
			l += RENVIVIA.Translator.Serializer.GetBooleanLength(canSign);
			l += RENVIVIA.Translator.Serializer.GetByteLength(signDay);
		}
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	
		RENVIVIA.Translator.Serializer.SaveInt(stream,	nErrCode);
		// The same condition as in GetLength and Load guards these writes, so a failed response
		// carries only the ID and the error code.
		if(nErrCode == 0)
		{
			RENVIVIA.Translator.Serializer.SaveBoolean(stream,	canSign);
			RENVIVIA.Translator.Serializer.SaveByte(stream,	signDay);
		}
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "RES_Sign.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		nErrCode	= RENVIVIA.Translator.Serializer.LoadInt(stream);
		// On a nonzero error, canSign and signDay are not read and keep whatever values the
		// instance already had.
		if(nErrCode == 0)
		{
			canSign	= RENVIVIA.Translator.Serializer.LoadBoolean(stream);
			signDay	= RENVIVIA.Translator.Serializer.LoadByte(stream);
		}
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											


/*!
 * 补签请求
 */
public class REQ_RepairSign : RENVIVIA.IMessage
{
    public const int nMsgID = 10741;
    private bool bSubMessageFlag;

    /// <summary>
    /// Sent as a long right after the ID and read back the same way.
    /// </summary>
    public long nUserNo;//玩家编号  [V]

    public REQ_RepairSign()
    {
        bSubMessageFlag = false;
    }
    override public int GetID()
    {
        return nMsgID;
    }
    override public int GetLength()
    {
        int l = 0;
        if (!bSubMessageFlag)
        {
            l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        l += RENVIVIA.Translator.Serializer.GetLongLength(nUserNo);
        return l;
    }
    override public bool GetSubMessageFlag()
    {
        return
            bSubMessageFlag;
    }
    override public void Load(BinaryReader LoadStream)
    {
        if (!bSubMessageFlag)
        {
            // This class reads the ID with Serializer.LoadInt and writes it with SaveInt, so it
            // relies on that pair rather than on NetworkToHostOrder.
            int nMsgLen = RENVIVIA.Translator.Serializer.LoadInt(LoadStream)
            ;
            if (nMsgLen != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("REQ_RepairSign.Load() - Invalid message identifier");
            }
        }
        nUserNo = RENVIVIA.Translator.Serializer.LoadLong(LoadStream)
    ;
    }
    override public void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            // The ID is written with SaveInt, matching the LoadInt read in Load.
            RENVIVIA.Translator.Serializer.SaveInt(stream, nMsgID);

        }
        RENVIVIA.Translator.Serializer.SaveLong(stream, nUserNo);
    }
    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag
    ;
    }

};



/*!
 * 补签返回
 */
public class RES_RepairSign : RENVIVIA.IMessage
{
    public const int nMsgID = 10742;
    private bool bSubMessageFlag;

    /// <summary>
    /// Zero means success. Only then do signDay, repairDay and the repairCost block follow;
    /// otherwise the body ends here.
    /// </summary>
    public int nErrCode;//返回错误  [V]

    public byte signDay;//当前签到天数  [V]

    public byte repairDay;//还可以补签天数 [V]

    /// <summary>
    /// May be null. On success a boolean presence flag precedes its two uint fields, so the reader
    /// knows whether they follow.
    /// </summary>
    public Reward repairCost;//补签消耗 , 为成功返回补签结果  [V]

    public RES_RepairSign()
    {
        bSubMessageFlag = false;
    }
    override public int GetID()
    {
        return nMsgID;
    }
    override public int GetLength()
    {
        int l = 0;
        if (!bSubMessageFlag)
        {
            l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        }
        l += RENVIVIA.Translator.Serializer.GetIntLength(nErrCode);
        // For example, nErrCode 0 with repairCost set adds two byte lengths, one boolean and two
        // uint lengths after the error code; with repairCost null only the boolean follows the two
        // bytes.
        if (nErrCode == 0)
        {
            l += RENVIVIA.Translator.Serializer.GetByteLength(signDay);
            l += RENVIVIA.Translator.Serializer.GetByteLength(repairDay);
            // The presence flag is counted in both branches, and the type and amount are counted
            // only when repairCost is set.
            if (repairCost != null)
            {
                l += RENVIVIA.Translator.Serializer.GetBooleanLength(true);
                l += RENVIVIA.Translator.Serializer.GetUIntLength((uint)repairCost.rewardType);
                l += RENVIVIA.Translator.Serializer.GetUIntLength(repairCost.rewardAmount);
            }
            else
            {
                l += RENVIVIA.Translator.Serializer.GetBooleanLength(false);
            }
        }

        return l;
    }
    override public bool GetSubMessageFlag()
    {
        return
            bSubMessageFlag
    ;
    }
    override public void Load(BinaryReader LoadStream)
    {
        if (!bSubMessageFlag)
        {
            int nMsgLen = RENVIVIA.Translator.Serializer.LoadInt(LoadStream)
            ;
            if (nMsgLen != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("RES_RepairSign.Load() - Invalid message identifier");
            }
        }
        nErrCode = RENVIVIA.Translator.Serializer.LoadInt(LoadStream)
    ;
        // On a nonzero error nothing else is read, matching Save, which then writes only the error
        // code.
        if (nErrCode == 0)
        {
            signDay = RENVIVIA.Translator.Serializer.LoadByte(LoadStream);

            repairDay = RENVIVIA.Translator.Serializer.LoadByte(LoadStream);

            // When the flag read is false, repairCost is not assigned and keeps any earlier value
            // from a reused instance.
            if(RENVIVIA.Translator.Serializer.LoadBoolean(LoadStream))
            {
                Reward reward = new Reward();
                // The type arrives as a uint and is cast back to CommonRewardType, the reverse of
                // the cast in Save.
                reward.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadUInt(LoadStream);
                reward.rewardAmount = RENVIVIA.Translator.Serializer.LoadUInt(LoadStream);
                repairCost = reward;
            }
        }
    }
    override public void Save(BinaryWriter saveStream)
    {
        if (!bSubMessageFlag)
        {
            RENVIVIA.Translator.Serializer.SaveInt(saveStream, nMsgID);

        }
        // Written before the condition so the reader can decide from it whether any success fields
        // follow.
        RENVIVIA.Translator.Serializer.SaveInt(saveStream, nErrCode);
        if (nErrCode == 0)
        {
            RENVIVIA.Translator.Serializer.SaveByte(saveStream , signDay);

            RENVIVIA.Translator.Serializer.SaveByte(saveStream, repairDay);

            // The true or false written here is the flag that Load tests before it reads the two
            // uint fields.
            if(repairCost != null)
            {
                RENVIVIA.Translator.Serializer.SaveBoolean(saveStream, true);
                // Type is cast to uint for writing; amount follows as a uint, matching the two
                // LoadUInt calls in Load.
                RENVIVIA.Translator.Serializer.SaveUInt(saveStream , (uint)repairCost.rewardType);
                RENVIVIA.Translator.Serializer.SaveUInt(saveStream, repairCost.rewardAmount);
            }
            else
            {
                // Only the false flag is written, so the reader leaves repairCost as it was.
                RENVIVIA.Translator.Serializer.SaveBoolean(saveStream, false);
            }
        }
    }
    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag
    ;
    }

};


/*!
 * 修改用户图像
 */
public sealed class REQ_ModifyUserImage : RENVIVIA.IMessage
{
    public  const int  nMsgID = 10160;
    private bool	   bSubMessageFlag;	

	public long  userNo;	

	public string  userSpriteUrl;
	
#region Interface Methods
	//构造函数
	public REQ_ModifyUserImage()
	{
		bSubMessageFlag = false;
	}
	//获得 Message ID
	public override int  GetID()
	{
		return nMsgID;
	}

	//获得 Message 长度
	public override int  GetLength()
	{
		int		l = 0;
		if (!bSubMessageFlag)										
		{																
			l += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);		
		}	
		l += RENVIVIA.Translator.Serializer.GetLongLength(userNo);
		// userSpriteUrl is counted with the utf-8 encoding name that Save and Load also use.
		l += RENVIVIA.Translator.Serializer.GetStringLength(userSpriteUrl,	 "utf-8");
		return l;
	}
		
	//Message序列化成2进制数组
	//@param	stream(out):	序列化好的2进制数组
	//@throw	RENVIVIAException:	XDR库异常，无法正确序列化消息（2进制格式不正确）
	public override void  Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)										
		{															
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			
		}	
		// userNo comes first and then the utf-8 string, the same order that GetLength counts and
		// Load reads.
		RENVIVIA.Translator.Serializer.SaveLong(stream,	userNo);
		RENVIVIA.Translator.Serializer.SaveString(stream,	userSpriteUrl,	 "utf-8");
	}
	
	//反序列化
	//@param		stream(in):		2进制数组
	//@throw		RENVIVIAException:	XDR库异常，无法反序列化（2进制格式不正确）
	public override void  Load(BinaryReader stream)
	{	
		if (!bSubMessageFlag)									
		{														
			int		nMsgLen	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgLen != nMsgID)									
			{														
				string ex = "REQ_ModifyUserImage.Load() - Invalid message identifier";
				throw new RENVIVIA.RENVIVIAException(ex);								
			}														
		}
		userNo	= RENVIVIA.Translator.Serializer.LoadLong(stream);
		// The string is decoded right after userNo, using the same utf-8 encoding name that Save
		// used.
		userSpriteUrl	= RENVIVIA.Translator.Serializer.LoadString(stream,	"utf-8");
		
	}
	
	//设置子消息集合中的标志位
	//当这个类的对象作为子消息时，这个标志位设置为true，否则为false
	//@param	bSubMessageFlag:	true表示为子消息。否则为false。
	public override void	SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	//获取消息集合中的标志位
	//@return	子消息集合中的标志位
	public override bool	GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
#endregion	// Interface Methods
}											
