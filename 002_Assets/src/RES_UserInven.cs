/*
 * Response that carries a set of rewards keyed by reward type. On the wire, after the message ID,
 * comes a 16-bit count and then, for each reward, its type as a short and its amount as an int.
 * GetLength, Save and Load all follow that layout. Load rebuilds rewardDic from scratch and logs
 * the count and each entry as it reads them.
 */
using System;
using System.Collections.Generic;

public sealed class RES_UserInven : RENVIVIA.IMessage
{
	public RES_UserInven()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 62176986;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(62176986);
		}
		// The count is cast to short, so it keeps its value only up to 32767; Save casts it the
		// same way.
		num += RENVIVIA.Translator.Serializer.GetShortLength((short)this.rewardDic.Count);
		foreach (KeyValuePair<CommonRewardType, Reward> keyValuePair in this.rewardDic)
		{
			num += RENVIVIA.Translator.Serializer.GetShortLength((short)keyValuePair.Value.rewardType);
			// rewardAmount is a uint sent as an int: 3000000000 travels as -1294967296, and Load's
			// cast back to uint restores 3000000000.
			num += RENVIVIA.Translator.Serializer.GetIntLength((int)keyValuePair.Value.rewardAmount);
		}
		return num;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(62176986));
		}
		stream.Write(System.Net.IPAddress.HostToNetworkOrder((short)this.rewardDic.Count));
		foreach (KeyValuePair<CommonRewardType, Reward> keyValuePair in this.rewardDic)
		{
			RENVIVIA.Translator.Serializer.SaveShort(stream, (short)keyValuePair.Value.rewardType);
			RENVIVIA.Translator.Serializer.SaveInt(stream, (int)keyValuePair.Value.rewardAmount);
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		Logger.Log("---------- ValueItem.rew");
		if (!this.bSubMessageFlag)
		{
			int num = RENVIVIA.Translator.Serializer.LoadInt(stream);
			if (num != 62176986)
			{
				throw new RENVIVIA.RENVIVIAException("RES_UserInven.Load() - Invalid message identifier");
			}
		}
		// Cleared first, so loading into a reused instance leaves only the rewards from this
		// stream.
		this.rewardDic.Clear();
		int num2 = (int)RENVIVIA.Translator.Serializer.LoadShort(stream);
		Logger.Log("-lstUserItem_ItemCount  -" + num2);
		for (int i = 0; i < num2; i++)
		{
			Reward reward = new Reward();
			reward.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadShort(stream);
			reward.rewardAmount = (uint)RENVIVIA.Translator.Serializer.LoadInt(stream);
			// Dictionary.Add throws ArgumentException if the stream holds the same reward type
			// twice, and the rewards read before that point stay in the dictionary.
			this.rewardDic.Add(reward.rewardType, reward);
			Logger.Log(string.Concat(new object[]
			{
				"---------- ValueItem.rewardType ",
				reward.rewardType,
				"  ValueItem.rewardAmount",
				reward.rewardAmount
			}));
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

	private bool bSubMessageFlag;

	public const int nMsgID = 62176986;

	/// <summary>
	/// Keyed by each reward's own rewardType, so there is at most one reward per type.
	/// </summary>
	public Dictionary<CommonRewardType, Reward> rewardDic = new Dictionary<CommonRewardType, Reward>();
}
