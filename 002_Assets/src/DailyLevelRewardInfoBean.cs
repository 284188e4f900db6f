/*
 * Holds a short min and max plus a reward list, and sizes, reads and writes them through the
 * Serializer in one order: min, max, a one-byte count, then a short type and an int amount per
 * reward.
 */
using System.Collections.Generic;
using System.IO;

public sealed class DailyLevelRewardInfoBean
{
	public short min;
	public short max;
	/// <summary>
	/// As a byte this allows at most 255 rewards; Save writes this many entries, so rewardList must
	/// hold at least that many.
	/// </summary>
	public byte rewardListCount;
	public List<Reward> rewardList = new List<Reward>();

	public DailyLevelRewardInfoBean()
	{
	}

	/// <summary>
	/// Sums the serialized size of each field, in the order Save writes them.
	/// </summary>
	public int GetLength()
	{
		int length = 0;
		length += RENVIVIA.Translator.Serializer.GetShortLength(min);
		length += RENVIVIA.Translator.Serializer.GetShortLength(max);
		length += RENVIVIA.Translator.Serializer.GetByteLength(rewardListCount);
		for (int i = 0; i < rewardList.Count; i++)
		{
			length += RENVIVIA.Translator.Serializer.GetShortLength((short)rewardList[i].rewardType);
			length += RENVIVIA.Translator.Serializer.GetIntLength((int)rewardList[i].rewardAmount);
		}
		return length;
	}

	/// <summary>
	/// Appends to rewardList rather than replacing it.
	/// </summary>
	public void Load(BinaryReader stream)
	{
		this.min = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.max = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.rewardListCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
		for (int i = 0; i < rewardListCount; i++)
		{
			Reward reward = new Reward();
			reward.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadShort(stream);
			// The amount travels as an int and is cast back to uint, keeping its bits, so
			// 4294967295 is stored as -1.
			reward.rewardAmount = (uint)RENVIVIA.Translator.Serializer.LoadInt(stream);
			this.rewardList.Add(reward);
		}
	}

	public void Save(BinaryWriter stream)
	{
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.min);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.max);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.rewardListCount);
		for (int i = 0; i < rewardListCount; i++)
		{
			RENVIVIA.Translator.Serializer.SaveShort(stream, (short)rewardList[i].rewardType);
			RENVIVIA.Translator.Serializer.SaveInt(stream, (int)rewardList[i].rewardAmount);
		}
	}
}
