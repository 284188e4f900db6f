using System;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Names DataValue's generic slots: key is the reward type, _val1 the current count and _val2 the
/// change sent by the server.
/// </summary>
public class UserAsset : DataValue
{
	public UserAsset() : base()
	{
		
	}

	/// <summary>
	/// 奖励类型
	/// </summary>
	/// <value>The type.</value>
	public CommonRewardType type
	{
		get{ return (CommonRewardType)this.key; }
		set{ this.key = (int)value; }
	}
	
	/// <summary>
	/// 当前数量
	/// </summary>
	/// <value>The count.</value>
	public int count
	{
		get{ return this._val1; }
		set{ this._val1 = value; }
	}
	
	/// <summary>
	/// 变化数值（服务器下发时使用）
	/// </summary>
	/// <value>The delta.</value>
	public int delta
	{
		get { return this._val2; }
		set{ this._val2 = value; }
	}
	
	/// <summary>
	/// Int变成CommonRewardType读取
	/// </summary>
	/// <returns>The int common reward type.</returns>
	/// <param name="stream">Stream.</param>
	public static CommonRewardType LoadIntCommonRewardType(BinaryReader stream)
	{
		// These helpers store a reward type as an int, unlike the short or ushort used for it in
		// item logs and item sync.
		return (CommonRewardType)Serializer.LoadInt(stream);
	}

	/// <summary>
	/// CommonRewardType按int型存储
	/// </summary>
	/// <param name="stream">Stream.</param>
	/// <param name="type">Type.</param>
	public static void SaveIntCommonRewardType(BinaryWriter stream, CommonRewardType type)
	{
		Serializer.SaveInt(stream, (int)type);
	}

	/// <summary>
	/// CommonRewardType作为int类型存储数量
	/// </summary>
	/// <param name="type">Type.</param>
	public static int GetIntCommonRewardTypeLength(CommonRewardType type)
	{
		return Serializer.GetIntLength((int)type);
	}
}
