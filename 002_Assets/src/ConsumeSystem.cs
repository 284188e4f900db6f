/*
 * Defines notification messages that carry item lists, integer balances, a reward dictionary and
 * timer values, and each implements IMessage with matching GetLength, Save and Load methods. Each
 * message begins with its int message ID unless the sub-message flag is set, in which case the ID
 * is left out so the message can sit inside another. Save and Load must handle fields in the same
 * order, and GetLength must count the same fields, so a field added to one of the three must be
 * added to all of them. When the ID is present and does not match, Load throws RENVIVIAException
 * before reading any field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using Serializer = RENVIVIA.Translator.Serializer;


/// <summary>
/// Carries a list of RefreshReward entries. Each entry serializes itself, so this class only frames
/// the list with a one-byte count.
/// </summary>
public sealed class RES_NewAddInven : IMessage
{
    public const int nMsgID = 11019;
    /// <summary>
    /// When true, GetLength, Save and Load all skip the message ID, so the writer and the reader
    /// must set the flag to the same value.
    /// </summary>
    private bool bSubMessageFlag;


    public List<RefreshReward> newAllItemList = new List<RefreshReward>();


	public RES_NewAddInven()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 11019;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(11019);
		}
		// One byte for the list count that Save writes. For example, two entries cost the ID
		// length, plus 1, plus the GetLength of both entries.
		num += 1;
		for (int i = 0; i < this.newAllItemList.Count; i++)
		{
			RefreshReward refreshReward = this.newAllItemList[i];
			num += refreshReward.GetLength();
		}
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// The ID is converted to network byte order before this raw four-byte write, which
			// matches the NetworkToHostOrder check in Load.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(11019));
		}
		// The count is cast to a byte, so the list must hold 255 entries or fewer for Load to read
		// all of them back.
		RENVIVIA.Translator.Serializer.SaveByte(stream, (byte)this.newAllItemList.Count);
		for (int i = 0; i < this.newAllItemList.Count; i++)
		{
			RefreshReward refreshReward = this.newAllItemList[i];
			refreshReward.Save(stream);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 11019)
		{
			throw new RENVIVIAException("RES_NewAddInven.Load() - Invalid message identifier");
		}
		// Clearing first lets one instance be reused for several reads without keeping entries
		// from an earlier message.
		this.newAllItemList.Clear();
		// Load reads exactly this many RefreshReward entries, one after another, with no separator
		// between them.
		int num = (int)RENVIVIA.Translator.Serializer.LoadByte(stream);
		for (int i = 0; i < num; i++)
		{
			RefreshReward refreshReward = new RefreshReward();
			refreshReward.Load(stream);
			this.newAllItemList.Add(refreshReward);
		}
	}


    /// <summary>
    /// Call this before GetLength, Save or Load, because each of them checks the flag to decide
    /// whether the ID is present.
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

/// <summary>
/// Carries a single int value after the optional message ID.
/// </summary>
public sealed class RES_RefreshRuby : IMessage
{
    public const int nMsgID = 11015;
    private bool bSubMessageFlag;

    public int ruby;

    public RES_RefreshRuby()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 11015;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(11015);
        }
        // The result is the ID length, when the ID is included, plus the length of one int.
        num += Serializer.GetIntLength(this.ruby);
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.ruby);
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 11015)
        {
            throw new RENVIVIAException("RES_RefreshRuby.Load() - Invalid message identifier");
        }
        this.ruby = RENVIVIA.Translator.Serializer.LoadInt(stream);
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

//友情点变化时通知客户端
public sealed class RES_RefreshFriendCoin : IMessage
{
    /// <summary>
    /// Same layout as RES_RefreshRuby: the optional ID followed by one int.
    /// </summary>
    public const int nMsgID = 11013;
    private bool bSubMessageFlag;
    //友情点
    public int friendCoin;

    public RES_RefreshFriendCoin()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 11013;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(11013);
        }
        num += Serializer.GetIntLength(this.friendCoin);
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.friendCoin);
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 11013)
        {
            throw new RENVIVIAException("RES_RefreshFriendCoin.Load() - Invalid message identifier");
        }
        this.friendCoin = RENVIVIA.Translator.Serializer.LoadInt(stream);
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

//物品发生变化的时候通知玩家
public class RES_RefreshInven : IMessage
{
    public const int nMsgID = 11017;
    private bool bSubMessageFlag;
    /// <summary>
    /// Keyed by reward type, so each type appears at most once. Each key equals its entry's
    /// rewardType, because Load builds the key from that field.
    /// </summary>
    public Dictionary<CommonRewardType, Reward> rewardDic = new Dictionary<CommonRewardType, Reward>();

    public RES_RefreshInven()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 11017;
    }

    public override int GetLength()
    {
        int length = 0;
        if (!bSubMessageFlag){
            length += Serializer.GetIntLength(11017);
        }
        // One count byte, then a short type and an int amount for each entry, matching Save. For
        // example, three entries cost the byte length plus three short-plus-int lengths.
        length += Serializer.GetByteLength((byte)this.rewardDic.Count);
        foreach (KeyValuePair<CommonRewardType, Reward> kv in this.rewardDic)
        {
            length += Serializer.GetShortLength((short)kv.Value.rewardType);
            length += Serializer.GetIntLength((int)kv.Value.rewardAmount);
        }
        return length;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }

    public override void Load(BinaryReader LoadStream)
    {
        if (!bSubMessageFlag)
        {
            // Here the ID goes through Serializer.LoadInt, which pairs with Serializer.SaveInt in
            // Save, so both sides must use the same call.
            int msgId = Serializer.LoadInt(LoadStream);
            if (msgId != 11017)
            {
                throw new RENVIVIAException("RES_RefreshInven.Load() - Invalid message identifier");
            }
        }
        rewardDic.Clear();

        int rewardItemCount = Serializer.LoadByte(LoadStream);
        Logger.Log("-lstUserItem_ItemCount  -" + rewardItemCount);
        for (int i = 0; i < rewardItemCount; i++)
        {
            Reward ValueItem = new Reward();
            ValueItem.rewardType = (CommonRewardType)Serializer.LoadShort(LoadStream);
            // The amount travels as a signed int and is cast back to uint. Both casts keep the bit
            // pattern, so amounts above int.MaxValue come back unchanged.
            ValueItem.rewardAmount = (uint)Serializer.LoadInt(LoadStream);
            // Dictionary.Add throws ArgumentException if the stream holds the same reward type
            // twice.
            rewardDic.Add(ValueItem.rewardType, ValueItem);
            Logger.Log("---------- ValueItem.rewardType " + ValueItem.rewardType + "  ValueItem.rewardAmount" + ValueItem.rewardAmount);
        }
    }
    public override void Save(BinaryWriter saveStream)
	{
		if (!this.bSubMessageFlag)
		{
			Serializer.SaveInt(saveStream, 11017);
		}
		// A dictionary enumerates in no guaranteed order, but each entry carries its own type, so
		// Load does not depend on the order.
		RENVIVIA.Translator.Serializer.SaveByte(saveStream, (byte)this.rewardDic.Count);
		foreach (KeyValuePair<CommonRewardType, Reward> current in this.rewardDic)
		{
            RENVIVIA.Translator.Serializer.SaveShort(saveStream, (short)current.Value.rewardType);
			RENVIVIA.Translator.Serializer.SaveInt(saveStream, (int)current.Value.rewardAmount);
		}
	}

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
}


public class RES_RefreshHeart : IMessage
{
    /// <summary>
    /// Carries a short, a long and two bools after the optional ID, and Load reads them in exactly
    /// the order Save writes them.
    /// </summary>
    public const int nMsgID = 11021;
    private bool bSubMessageFlag;

    //体力值
    public short heart;
    //体力值恢复剩余时间
    public long heartRemainSecs;
    //是否开启体力无限
    public bool isInfiniteHeartEnabled;
    //是否开启恢复时间
    public bool isTimeBaseHeartEnabled;

    public RES_RefreshHeart()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 11021;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(11021);
        }
        // The length follows the field order of Save: short, long, bool, bool.
        num += Serializer.GetShortLength(this.heart);
        num += Serializer.GetLongLength(this.heartRemainSecs);
        num += Serializer.GetBooleanLength(this.isInfiniteHeartEnabled);
        num += Serializer.GetBooleanLength(this.isTimeBaseHeartEnabled);
        return num;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }

    public override void Load(BinaryReader LoadStream)
    {
        if (!this.bSubMessageFlag)
        {
            int num = Serializer.LoadInt(LoadStream);
            if (num != 11021)
            {
                throw new RENVIVIAException("RES_RefreshHeart.Load() - Invalid message identifier");
            }
        }
        this.heart = Serializer.LoadShort(LoadStream);
        this.heartRemainSecs = Serializer.LoadLong(LoadStream);
        this.isInfiniteHeartEnabled = Serializer.LoadBoolean(LoadStream);
        this.isTimeBaseHeartEnabled = Serializer.LoadBoolean(LoadStream);
    }

    public override void Save(BinaryWriter saveStream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(saveStream, 11021);
        }
        Serializer.SaveShort(saveStream, this.heart);
        Serializer.SaveLong(saveStream, this.heartRemainSecs);
        Serializer.SaveBoolean(saveStream, this.isInfiniteHeartEnabled);
        Serializer.SaveBoolean(saveStream, this.isTimeBaseHeartEnabled);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
}


public class RES_RefreshMoveBuff : IMessage
{
    public const int nMsgID = 11023;
    private bool bSubMessageFlag;
    /// <summary>
    /// The only payload field: one long written after the optional ID.
    /// </summary>
    public long moveBuffRemainMills;

    public RES_RefreshMoveBuff()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 11023;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(11023);
        }
        num += Serializer.GetLongLength(this.moveBuffRemainMills);
        return num;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }

    public override void Load(BinaryReader LoadStream)
    {
        // The ID check and the read share one condition. When the flag is set, no int is consumed
        // and the long is read at once.
        if (!this.bSubMessageFlag && Serializer.LoadInt(LoadStream) != 11023)
        {
            throw new RENVIVIAException("RES_RefreshMoveBuff.Load() - Invalid message identifier");
        }

        moveBuffRemainMills = Serializer.LoadLong(LoadStream);
    }

    public override void Save(BinaryWriter saveStream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(saveStream, 11023);
        }
        Serializer.SaveLong(saveStream, this.moveBuffRemainMills);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
}
