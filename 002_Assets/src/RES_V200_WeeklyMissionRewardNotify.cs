/*
 * Notifies a weekly mission reward. It holds a completion flag, reward type and amount as uints,
 * mission, block and hyper types as ints, a target condition string, and then a level range start
 * and a goal. GetLength, Save and Load follow that order after the optional ID header. All three
 * pass the same "utf-8" encoding name for the string.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

		
public sealed class RES_V200_WeeklyMissionRewardNotify : IMessage
{
	public const int nMsgID = 129638938;

	private bool bSubMessageFlag;

	public bool isAllComplete;

	/// <summary>
	/// rewardType is kept as a plain uint, not cast to CommonRewardType.
	/// </summary>
	public uint rewardType;

	public uint rewardAmount;
    
    public int missionType;

    public int blockType;

    public int hyperType;
    
    public string targetLevelCondition;
    
    public int missionLevelRangeBegin;
    
    public int goal;

	public RES_V200_WeeklyMissionRewardNotify() 
	{ 
		this.bSubMessageFlag = false; 
	}
	
	public override int GetID()
    {
		return nMsgID; 
    }

    public override int GetLength()
	{
		int length = 0;

		if (!this.bSubMessageFlag)
			length += Serializer.GetIntLength(nMsgID);
		
		length += Serializer.GetBooleanLength(isAllComplete);
		length += Serializer.GetUIntLength(rewardType);
		length += Serializer.GetUIntLength(rewardAmount);
		length += Serializer.GetIntLength(missionType);
		length += Serializer.GetIntLength(blockType);
		length += Serializer.GetIntLength(hyperType);
		// The string's size depends on its encoded bytes, so it must be measured with the same
		// encoding that Save uses.
		length += Serializer.GetStringLength(targetLevelCondition, "utf-8");
		length += Serializer.GetIntLength(missionLevelRangeBegin);
		length += Serializer.GetIntLength(goal);

		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
			stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));

		Serializer.SaveBoolean(stream, isAllComplete);
		Serializer.SaveUInt(stream, rewardType);
		Serializer.SaveUInt(stream, rewardAmount);
		Serializer.SaveInt(stream, missionType);
		Serializer.SaveInt(stream, blockType);
		Serializer.SaveInt(stream, hyperType);
		// The string sits between fixed fields, so a different encoding here would shift every
		// later field when it is read.
		Serializer.SaveString(stream, targetLevelCondition, "utf-8");
		Serializer.SaveInt(stream, missionLevelRangeBegin);
		Serializer.SaveInt(stream, goal);
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nMessageID = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != nMessageID)
				throw new RENVIVIAException("RES_V200_WeeklyMissionRewardNotify.Load() - Invalid message identifier");
		}

		isAllComplete = Serializer.LoadBoolean(stream);
		rewardType = Serializer.LoadUInt(stream);
		rewardAmount = Serializer.LoadUInt(stream);
		missionType = Serializer.LoadInt(stream);
		blockType = Serializer.LoadInt(stream);
		hyperType = Serializer.LoadInt(stream);
		// The string is decoded with the same encoding name as Save. missionLevelRangeBegin and
		// goal are read right after its bytes.
		targetLevelCondition = Serializer.LoadString(stream, "utf-8");
		missionLevelRangeBegin = Serializer.LoadInt(stream);
		goal = Serializer.LoadInt(stream);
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
