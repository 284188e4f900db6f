/*
 * Carries a player's pet task state and encodes it through the shared Serializer. The layout is a
 * short-counted list of skin id shorts, a byte, an always-present revive reward as two ints, the
 * selected pet id, and a task id. When the task id is not -1, a task block follows: type, three
 * UTF-8 strings, three ints and a flag that gates an optional task reward. GetLength, Load and
 * Save share this branching, so the task fields and task_reward exist on the wire only when a task
 * is present.
 */
using System.Collections.Generic;
using System.IO;

public sealed class UserPetInfoClientBean
{
	public List<short> skin_idList = new List<short>();
	public short skinIdCount;
	/// <summary>
	/// revive_reward is created up front because Load writes into its fields without allocating it,
	/// and GetLength and Save read it unconditionally.
	/// </summary>
	public Reward revive_reward = new Reward();
	public byte task_times;
	public short select_pet_id;
	public short task_id;
	public short task_type;
	public string task_args;
	/// <summary>
	/// These defaults remain on a fresh instance when the stream carries task_id -1, since Load
	/// then skips the whole task block.
	/// </summary>
	public string task_name = string.Empty;
	public string task_desc = string.Empty;
	public int task_num = -1;
	public int task_need_num = -1;
	public int task_forward_id = -1;
	/// <summary>
	/// After Load with a task present, task_reward is non-null exactly when this flag is true.
	/// </summary>
	public bool isHaveTaskReward;
	public Reward task_reward;

	public UserPetInfoClientBean()
	{
	}

	public int GetLength()
	{
		int length = 0;
		length += RENVIVIA.Translator.Serializer.GetShortLength(skinIdCount);
		for (int i = 0; i < skin_idList.Count; i++)
		{
			length += RENVIVIA.Translator.Serializer.GetShortLength(skin_idList[i]);
		}
		length += RENVIVIA.Translator.Serializer.GetByteLength(task_times);
		length += RENVIVIA.Translator.Serializer.GetUIntLength((uint)this.revive_reward.rewardType);
		length += RENVIVIA.Translator.Serializer.GetUIntLength(this.revive_reward.rewardAmount);
		length += RENVIVIA.Translator.Serializer.GetShortLength(this.select_pet_id);
		length += RENVIVIA.Translator.Serializer.GetShortLength(this.task_id);
		// A task_id of -1 means no task block follows; every other value, including other
		// negatives, adds the full block.
		if (task_id != -1)
		{
			length += RENVIVIA.Translator.Serializer.GetShortLength(task_type);
			length += RENVIVIA.Translator.Serializer.GetStringLength(task_args, "utf-8");
			length += RENVIVIA.Translator.Serializer.GetStringLength(task_name, "utf-8");
			length += RENVIVIA.Translator.Serializer.GetStringLength(task_desc, "utf-8");
			length += RENVIVIA.Translator.Serializer.GetIntLength(task_num);
			length += RENVIVIA.Translator.Serializer.GetIntLength(task_need_num);
			length += RENVIVIA.Translator.Serializer.GetIntLength(task_forward_id);
			length += RENVIVIA.Translator.Serializer.GetBooleanLength(isHaveTaskReward);
			if (isHaveTaskReward)
			{
				length += RENVIVIA.Translator.Serializer.GetIntLength((int)task_reward.rewardType);
				length += RENVIVIA.Translator.Serializer.GetIntLength((int)task_reward.rewardAmount);
			}
		}

		return length;
	}

	public void Load(BinaryReader stream)
	{
		// Only the skin list is reset; when task_id is -1 the task fields keep whatever values a
		// previous Load left in a reused instance.
		skin_idList.Clear();
		this.skinIdCount = RENVIVIA.Translator.Serializer.LoadShort(stream);
		for (int i = 0; i < this.skinIdCount; i++)
		{
			short skinId = RENVIVIA.Translator.Serializer.LoadShort(stream);
			this.skin_idList.Add(skinId);
		}
		this.task_times = RENVIVIA.Translator.Serializer.LoadByte(stream);
		// The revive reward is always present and read into the existing object, so its reference
		// stays the same across loads.
		this.revive_reward.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.revive_reward.rewardAmount = (uint)RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.select_pet_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.task_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		// This -1 check must match the one in Save, or the reader and writer disagree on whether
		// the task block exists.
		if (task_id != -1)
		{
			this.task_type = RENVIVIA.Translator.Serializer.LoadShort(stream);
			this.task_args = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
			this.task_name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
			this.task_desc = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
			this.task_num = RENVIVIA.Translator.Serializer.LoadInt(stream);
			this.task_need_num = RENVIVIA.Translator.Serializer.LoadInt(stream);
			this.task_forward_id = RENVIVIA.Translator.Serializer.LoadInt(stream);
			this.isHaveTaskReward = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
			if (isHaveTaskReward)
			{
				this.task_reward = new Reward();
				this.task_reward.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadInt(stream);
				this.task_reward.rewardAmount = (uint)RENVIVIA.Translator.Serializer.LoadInt(stream);
			}
			else
			{
				// Without a reward on the wire, task_reward is set to null so a reward from an
				// earlier Load does not remain.
				this.task_reward = null;
			}
		}
	}

	public void Save(BinaryWriter stream)
	{
		RENVIVIA.Translator.Serializer.SaveShort(stream, skinIdCount);
		// The loop runs skinIdCount times and indexes skin_idList, so skinIdCount must not exceed
		// the list's size or an ArgumentOutOfRangeException is thrown.
		for (int i = 0; i < skinIdCount; i++)
		{
			RENVIVIA.Translator.Serializer.SaveShort(stream, skin_idList[i]);
		}
		RENVIVIA.Translator.Serializer.SaveByte(stream, task_times);
		RENVIVIA.Translator.Serializer.SaveInt(stream, (int)this.revive_reward.rewardType);
		RENVIVIA.Translator.Serializer.SaveInt(stream, (int)this.revive_reward.rewardAmount);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.select_pet_id);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.task_id);
		// The task block is written only for a real task, so a reader that sees -1 goes on
		// directly to whatever follows this record.
		if (this.task_id != -1)
		{
			RENVIVIA.Translator.Serializer.SaveShort(stream, this.task_type);
			RENVIVIA.Translator.Serializer.SaveString(stream, this.task_args, "utf-8");
			RENVIVIA.Translator.Serializer.SaveString(stream, this.task_name, "utf-8");
			RENVIVIA.Translator.Serializer.SaveString(stream, this.task_desc, "utf-8");
			RENVIVIA.Translator.Serializer.SaveInt(stream, this.task_num);
			RENVIVIA.Translator.Serializer.SaveInt(stream, this.task_need_num);
			RENVIVIA.Translator.Serializer.SaveInt(stream, this.task_forward_id);
			RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isHaveTaskReward);
			// When isHaveTaskReward is true, task_reward must be non-null, or these writes throw a
			// NullReferenceException.
			if (this.isHaveTaskReward)
			{
				RENVIVIA.Translator.Serializer.SaveInt(stream, (int)this.task_reward.rewardType);
				RENVIVIA.Translator.Serializer.SaveInt(stream, (int)this.task_reward.rewardAmount);
			}
		}
	}
}
