/*
 * Holds the result of an event level. It contains a signed resultCode, then unsigned level, score,
 * medal, clear point and reward fields, with two booleans among them. GetLength, Save and Load
 * list the same nine fields in the same order after the optional ID header, and that order alone
 * defines the wire layout.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

		
public sealed class RES_V200_EventLevelResult : IMessage
{
	public const int nMsgID = 117917402;

	private bool bSubMessageFlag;

	public int resultCode;

	public uint levelId;

	public uint score;

	public bool isComplete;

	public uint medal;

	public uint clearPoint;

	public CommonRewardType clearRewardType;

	public uint clearRewardAmount;

	public bool isItemConsumeOnLevelStart;

	public RES_V200_EventLevelResult() 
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
		
		length += Serializer.GetIntLength(resultCode);
		length += Serializer.GetUIntLength(levelId);
		length += Serializer.GetUIntLength(score);
		length += Serializer.GetBooleanLength(isComplete);
		length += Serializer.GetUIntLength(medal);
		length += Serializer.GetUIntLength(clearPoint);
		// The enum is measured as its uint value, just as Save writes it.
		length += Serializer.GetUIntLength((uint)clearRewardType);
		length += Serializer.GetUIntLength(clearRewardAmount);
		length += Serializer.GetBooleanLength(isItemConsumeOnLevelStart);
		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
			stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));

		// resultCode is the only signed int in the body. The other fields go through the UInt and
		// Boolean helpers.
		Serializer.SaveInt(stream, resultCode);
		Serializer.SaveUInt(stream, levelId);
		Serializer.SaveUInt(stream, score);
		Serializer.SaveBoolean(stream, isComplete);
		Serializer.SaveUInt(stream, medal);
		Serializer.SaveUInt(stream, clearPoint);
		Serializer.SaveUInt(stream, (uint)clearRewardType);
		Serializer.SaveUInt(stream, clearRewardAmount);
		Serializer.SaveBoolean(stream, isItemConsumeOnLevelStart);
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nMessageID = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != nMessageID)
				throw new RENVIVIAException("RES_V200_EventLevelResult.Load() - Invalid message identifier");
		}

		resultCode = Serializer.LoadInt(stream);
		levelId = Serializer.LoadUInt(stream);
		score = Serializer.LoadUInt(stream);
		isComplete = Serializer.LoadBoolean(stream);
		medal = Serializer.LoadUInt(stream);
		clearPoint = Serializer.LoadUInt(stream);
		// The uint read is cast directly to the enum, so any number becomes a CommonRewardType,
		// even one that names no member.
		clearRewardType = ((CommonRewardType)(Serializer.LoadUInt(stream)));
		clearRewardAmount = Serializer.LoadUInt(stream);
		isItemConsumeOnLevelStart = Serializer.LoadBoolean(stream);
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
