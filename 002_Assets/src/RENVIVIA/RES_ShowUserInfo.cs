/*
 * Serializes a player profile reply. It holds a result code, identity strings, three short
 * counters, a list of RES_ShowAchievementData entries and three boolean flags. Save writes every
 * field unconditionally. Load has two early exits: it stops after a nonzero resultcode, and it
 * stops after isFriend when that flag is false. The achievement entries are nested messages, read
 * and sized through Serializer's message helpers. The achievementCount field, not the list size,
 * tells Load how many entries to read.
 */
using System.IO;
using System.Net;
using RENVIVIA.Translator;
using System.Collections.Generic;
namespace RENVIVIA { 
public sealed class RES_ShowUserInfo : IMessage
{
	/// <summary>
	/// Declared ahead of the id constant, but on the wire it is the first field after the id.
	/// </summary>
	public int resultcode;
	public const int nMsgID = 10471;
	private bool bSubMessageFlag; 

	public long playerNo;
	public string playerMid;
	public string playerName;
	public string headIconUrl;
	public short maxLevel;
	public short goldCount;
	public short achievementCount;
	/// <summary>
	/// Load appends to this list rather than replacing it, so a reused instance accumulates
	/// entries.
	/// </summary>
	public List<RES_ShowAchievementData> achievementList = new List<RES_ShowAchievementData>();
	public bool isFriend;
	public bool isReqHeart;
	public bool isSendHeart;

	public RES_ShowUserInfo() 
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nSize = 0;
		if (!bSubMessageFlag)
		{
			nSize += Serializer.GetIntLength(nMsgID);
		}
				
		nSize += Serializer.GetIntLength(resultcode);
		nSize += Serializer.GetLongLength(playerNo);
		nSize += Serializer.GetStringLength(playerMid, "utf-8");
		nSize += Serializer.GetStringLength(playerName, "utf-8");
		nSize += Serializer.GetStringLength(headIconUrl, "utf-8");
		nSize += Serializer.GetShortLength(maxLevel);
		nSize += Serializer.GetShortLength(goldCount);
		// Save writes achievementCount as given and then every list item, so a sender must keep it
		// equal to achievementList.Count. Load reads exactly achievementCount entries.
		nSize += Serializer.GetShortLength(achievementCount);
		int nListCount0 = achievementList.Count;
		for(int ix = 0; ix < nListCount0; ++ix)
		{
			nSize += Serializer.GetMessageLength(achievementList[ix]);
		}
		nSize += Serializer.GetBooleanLength(isFriend);
		nSize += Serializer.GetBooleanLength(isReqHeart);
		nSize += Serializer.GetBooleanLength(isSendHeart);
		return nSize;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}
				
		Serializer.SaveInt(stream, resultcode);
		Serializer.SaveLong(stream, playerNo);
		Serializer.SaveString(stream, playerMid, "utf-8");
		Serializer.SaveString(stream, playerName, "utf-8");
		Serializer.SaveString(stream, headIconUrl, "utf-8");
		Serializer.SaveShort(stream, maxLevel);
		Serializer.SaveShort(stream, goldCount);
		Serializer.SaveShort(stream, achievementCount);
		foreach (var item in achievementList)
		{
			Serializer.SaveMessage(stream, item);
		}
		Serializer.SaveBoolean(stream, isFriend);
		Serializer.SaveBoolean(stream, isReqHeart);
		Serializer.SaveBoolean(stream, isSendHeart);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMessageID != nMsgID)
			{
				throw new RENVIVIAException("RES_ShowUserInfo.Load() - Invalid message identifier");
			}
		}
		resultcode = Serializer.LoadInt(stream);
		// A nonzero resultcode ends Load here, leaving every profile field at its previous value.
		if (resultcode != 0) return;
		playerNo = Serializer.LoadLong(stream);
		playerMid = Serializer.LoadString(stream);
		playerName = Serializer.LoadString(stream, "utf-8");
		headIconUrl = Serializer.LoadString(stream, "utf-8");
		maxLevel = Serializer.LoadShort(stream);
		goldCount = Serializer.LoadShort(stream);
		achievementCount = Serializer.LoadShort(stream);
		for(int ix = 0; ix < achievementCount; ++ix)
		{
			RES_ShowAchievementData objAchievementList = new RES_ShowAchievementData();
			// Each entry is filled by LoadMessage from the bytes that follow. For example, with
			// achievementCount 3, three RES_ShowAchievementData objects are read in sequence
			// before isFriend.
			Serializer.LoadMessage(stream, objAchievementList);
			achievementList.Add(objAchievementList);
		}
		isFriend = Serializer.LoadBoolean(stream);
		// When isFriend is false, isReqHeart and isSendHeart are not read and stay at their
		// previous values, false on a new instance.
		if(!isFriend) return;
		isReqHeart = Serializer.LoadBoolean(stream);
		isSendHeart = Serializer.LoadBoolean(stream);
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
}
