/*
 * Decodes an invite reward tier from a binary stream: an int value, a one-byte count with that
 * many rewards, then a UTF-8 description.
 */
using System.Collections.Generic;
using System.IO;

public sealed class FriendInviteRewardBean
{
	public int inviteValue;
	public List<Reward> rewardList = new List<Reward>();
	public string desc;

	public FriendInviteRewardBean()
	{
	}

	public int GetLength()
	{
		return 0;
	}

	public void Load(BinaryReader stream)
	{
		this.inviteValue = RENVIVIA.Translator.Serializer.LoadInt(stream);
		byte count = RENVIVIA.Translator.Serializer.LoadByte(stream);
		// Clearing first makes a repeated Load replace the list instead of adding to it; the byte
		// count caps it at 255 rewards.
		rewardList.Clear();
		for (int i = 0; i < count; i++)
		{
			Reward reward = new Reward();
			// Here the reward type is read as an int, unlike the short read in
			// DailyLevelCollectRewardInfo, so the two layouts are not interchangeable.
			reward.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadInt(stream);
			reward.rewardAmount = (uint)RENVIVIA.Translator.Serializer.LoadInt(stream);
			this.rewardList.Add(reward);
		}
		this.desc = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	public void Save(BinaryWriter stream)
	{
	}
}
