/*
 * Decodes one keyed reward entry from a binary stream by calling the shared Serializer in a fixed
 * order: an int key, a one-byte count, then that many rewards.
 */
using System.Collections.Generic;
using System.IO;

public sealed class DailyLevelCollectRewardInfo
{
	public int _key;
	public List<Reward> _rewardList = new List<Reward>();

	public DailyLevelCollectRewardInfo()
	{
	}

	public int GetLength()
	{
		int length = 0;
		return length;
	}

	public void Load(BinaryReader stream)
	{
		this._key = RENVIVIA.Translator.Serializer.LoadInt(stream);
		// The count is a single byte, so one entry holds at most 255 rewards; Load appends without
		// clearing _rewardList, so each call adds to what an earlier call read.
		byte rewardCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
		for(int i = 0; i < rewardCount; i++)
		{
			Reward reward = new Reward();
			// The reward type is read as a 16-bit value before the enum cast, so the stream holds
			// a short per type here, not the int that other reward readers in these files expect.
			reward.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadShort(stream);
			reward.rewardAmount = (uint)RENVIVIA.Translator.Serializer.LoadInt(stream);
			this._rewardList.Add(reward);
		}
	}

	public void Save(BinaryWriter stream)
	{
	}
}
