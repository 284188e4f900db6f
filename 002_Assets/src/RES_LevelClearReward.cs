/*
 * Decodes and encodes a level-clear reward response: an error code, a reward type and a list of
 * nested Reward messages. GetLength, Save and Load walk the fields in the same order. Each reward
 * is handled by the serializer's nested-message calls after a four-byte count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RES_LevelClearReward : IMessage
{ 
	public const int nMsgID = 37066394;
	private bool bSubMessageFlag;
	public int nErrCode;
	public uint levelClearRewardType;
	public List<Reward> rewardList = new List<Reward>();
	
	public RES_LevelClearReward()
	{
		bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int l_len = 0;
		
		if (!bSubMessageFlag)
		{
			l_len += Translator.Serializer.GetIntLength(nMsgID);
		}
		
		l_len += Translator.Serializer.GetIntLength(nErrCode);
		
		l_len += Translator.Serializer.GetUIntLength(levelClearRewardType);
		
		// Four bytes for the int count that Save writes in big-endian order ahead of the rewards.
		l_len += 4;
		foreach(IMessage item in rewardList)
		{
			l_len += Translator.Serializer.GetMessageLength(item);
		}
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Translator.Serializer.SaveInt(stream, nErrCode);
		
		Translator.Serializer.SaveUInt(stream, levelClearRewardType);
		
		stream.Write(IPAddress.HostToNetworkOrder(rewardList.Count));
		foreach(IMessage item in rewardList)
		{
			Translator.Serializer.SaveMessage(stream, item);
		}
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("RES_LevelClearReward.Load() - Invalid message identifier");
			}
		}
		
		nErrCode = Translator.Serializer.LoadInt(stream);
		
		levelClearRewardType = Translator.Serializer.LoadUInt(stream);
		
		// Clearing first makes a reused instance hold only the rewards from this buffer. With a
		// count of zero or less the loop never runs and the list stays empty.
		rewardList.Clear();
		int rewardList_ItemCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < rewardList_ItemCount; ++i)
		{
			// A fresh Reward is made for each entry so that entries already in the list are never
			// overwritten.
			Reward item = new Reward();
			Translator.Serializer.LoadMessage(stream, item);
			rewardList.Add(item);
		}
	}
	
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
