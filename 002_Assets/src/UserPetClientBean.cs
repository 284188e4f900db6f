/*
 * Carries one pet's live state and encodes it through the shared Serializer. After a fixed run of
 * shorts, a byte, two ints and a byte, a boolean decides whether a reward (type and amount as
 * ints) follows. Then come three counted sections: a byte count of extra skill shorts, the current
 * skin id, a byte count of special skins (short id plus int time each) and a short count of skin
 * id shorts. Load clears all three lists and replaces reward, so an instance can be reused. Save
 * writes each count from the list size rather than from the count fields.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;

public sealed class UserPetClientBean
{
	public List<short> pet_extra_skillList = new List<short>();
	public List<PetSpecialSkinData> pet_special_skinList = new List<PetSpecialSkinData>();
	public List<short> skin_idList = new List<short>();
	public short pet_id;
	public string pet_name;
	public short pet_level;
	public short pet_hp;
	public short pet_exp;
	public short pet_max_exp;
	public short pet_owner_skill_id;
	public byte feed_times;
	/// <summary>
	/// Both wait times start at -1 and keep that value until Load reads real values over them.
	/// </summary>
	public int last_feed_wait_time = -1;
	public int last_feed_max_wait_time = -1;
	public byte receive_reward_times;
	/// <summary>
	/// isHaveReward gates the reward bytes on the wire; after Load, reward is non-null exactly when
	/// this flag is true.
	/// </summary>
	public bool isHaveReward;
	public Reward reward;
	/// <summary>
	/// petExtraSkillCount, petSpSkinCount and skinIdCount hold the counts read by Load; Save writes
	/// list sizes instead of these fields.
	/// </summary>
	public byte petExtraSkillCount;
	public short pet_skin_id;
	public byte petSpSkinCount;
	public short skinIdCount;

	public UserPetClientBean()
	{
	}

	public int GetLength()
	{
		int length = 0;
		length += RENVIVIA.Translator.Serializer.GetShortLength(this.pet_id);
		length += RENVIVIA.Translator.Serializer.GetStringLength(this.pet_name, "utf-8");
		length += RENVIVIA.Translator.Serializer.GetShortLength(this.pet_level);
		length += RENVIVIA.Translator.Serializer.GetShortLength(this.pet_hp);
		length += RENVIVIA.Translator.Serializer.GetShortLength(this.pet_exp);
		length += RENVIVIA.Translator.Serializer.GetShortLength(this.pet_max_exp);
		length += RENVIVIA.Translator.Serializer.GetShortLength(this.pet_owner_skill_id);
		length += RENVIVIA.Translator.Serializer.GetByteLength(this.feed_times);
		length += RENVIVIA.Translator.Serializer.GetIntLength(this.last_feed_wait_time);
		length += RENVIVIA.Translator.Serializer.GetIntLength(this.last_feed_max_wait_time);
		length += RENVIVIA.Translator.Serializer.GetByteLength(this.receive_reward_times);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isHaveReward);
		// The reward contributes to the length only when the flag is set, matching the conditional
		// block in Load and Save.
		if (this.isHaveReward)
		{
			length += RENVIVIA.Translator.Serializer.GetUIntLength((uint)this.reward.rewardType);
			length += RENVIVIA.Translator.Serializer.GetUIntLength(this.reward.rewardAmount);
		}
		length += RENVIVIA.Translator.Serializer.GetByteLength(petExtraSkillCount);
		// Each list adds one short per entry after its count term, and each special skin adds a
		// short plus an int.
		for (int i = 0; i < pet_extra_skillList.Count; i++)
		{
			length += RENVIVIA.Translator.Serializer.GetShortLength(pet_extra_skillList[i]);
		}
		length += RENVIVIA.Translator.Serializer.GetShortLength(pet_skin_id);
		length += RENVIVIA.Translator.Serializer.GetByteLength(petSpSkinCount);
		for (int i = 0; i < pet_special_skinList.Count; i++)
		{
			PetSpecialSkinData specialSkinData = pet_special_skinList[i];
			length += RENVIVIA.Translator.Serializer.GetShortLength(specialSkinData.skin_id);
			length += RENVIVIA.Translator.Serializer.GetIntLength(specialSkinData.last_time);
		}
		length += RENVIVIA.Translator.Serializer.GetShortLength(skinIdCount);
		for (int i = 0; i < skin_idList.Count; i++)
		{
			short skinId = skin_idList[i];
			length += RENVIVIA.Translator.Serializer.GetShortLength(skinId);
		}
		return length;
	}

	public void Load(BinaryReader stream)
	{
		this.pet_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.pet_name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.pet_level = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.pet_hp = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.pet_exp = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.pet_max_exp = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.pet_owner_skill_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.feed_times = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.last_feed_wait_time = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.last_feed_max_wait_time = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.receive_reward_times = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.isHaveReward = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		// With no reward on the wire, reward is set to null so a value from an earlier Load cannot
		// survive into this one.
		if (isHaveReward)
		{
			this.reward = new Reward();
			// The stored amount is a uint read through the int path: for example, 3000000000
			// arrives as -1294967296 and the cast back to uint restores 3000000000.
			this.reward.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadInt(stream);
			this.reward.rewardAmount = (uint)RENVIVIA.Translator.Serializer.LoadInt(stream);
		}
		else
		{
			this.reward = null;
		}
		// Clearing before each counted read makes Load replace list contents instead of appending
		// to them.
		pet_extra_skillList.Clear();
		this.petExtraSkillCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
		for (int i = 0; i < this.petExtraSkillCount; i++)
		{
			short skill = RENVIVIA.Translator.Serializer.LoadShort(stream);
			this.pet_extra_skillList.Add(skill);
		}
		// pet_skin_id sits between the two byte-counted sections, so it is read only after exactly
		// petExtraSkillCount shorts.
		this.pet_skin_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		pet_special_skinList.Clear();
		this.petSpSkinCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
		for (int i = 0; i < this.petSpSkinCount; i++)
		{
			PetSpecialSkinData specialSkinData = new PetSpecialSkinData();
			specialSkinData.skin_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
			specialSkinData.last_time = RENVIVIA.Translator.Serializer.LoadInt(stream);
			this.pet_special_skinList.Add(specialSkinData);
		}
		skin_idList.Clear();
		// This count is a short, not a byte, so up to 32767 skin ids can follow; a negative count
		// reads no entries.
		this.skinIdCount = RENVIVIA.Translator.Serializer.LoadShort(stream);
		for (int i = 0; i < skinIdCount; i++)
		{
			short skinId = RENVIVIA.Translator.Serializer.LoadShort(stream);
			this.skin_idList.Add(skinId);
		}
	}

	public void Save(BinaryWriter stream)
	{
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.pet_id);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.pet_name);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.pet_level);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.pet_hp);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.pet_exp);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.pet_max_exp);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.pet_owner_skill_id);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.feed_times);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.last_feed_wait_time);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.last_feed_max_wait_time);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.receive_reward_times);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isHaveReward);
		// When isHaveReward is true, reward must be non-null, or these two lines throw a
		// NullReferenceException.
		if (this.isHaveReward)
		{
			RENVIVIA.Translator.Serializer.SaveInt(stream, (int)this.reward.rewardType);
			// rewardAmount is cast to int unchecked; a value above int.MaxValue is written as a
			// negative int and restored by Load's uint cast.
			RENVIVIA.Translator.Serializer.SaveInt(stream, (int)this.reward.rewardAmount);
		}

		// The count is cast to a byte, so the list must hold at most 255 entries; with 256 the
		// byte written is 0 while 256 shorts still follow, and Load would misread everything after
		// it.
		RENVIVIA.Translator.Serializer.SaveByte(stream, (byte)pet_extra_skillList.Count);
		foreach (short skill in pet_extra_skillList)
		{
			RENVIVIA.Translator.Serializer.SaveShort(stream, skill);
		}
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.pet_skin_id);
		// Each special skin is written inline as a short and an int, matching the two reads in
		// Load rather than PetSpecialSkinData.Save.
		RENVIVIA.Translator.Serializer.SaveByte(stream, (byte)pet_special_skinList.Count);
		foreach (PetSpecialSkinData skinData in pet_special_skinList)
		{
			RENVIVIA.Translator.Serializer.SaveShort(stream, skinData.skin_id);
			RENVIVIA.Translator.Serializer.SaveInt(stream, skinData.last_time);
		}
		// The short cast requires at most 32767 skin ids for Load to read back the same count.
		RENVIVIA.Translator.Serializer.SaveShort(stream, (short)skin_idList.Count);
		for (int i = 0; i < skin_idList.Count; i++)
		{
			RENVIVIA.Translator.Serializer.SaveShort(stream, skin_idList[i]);
		}
	}
}
