using System.IO;
using System.Net;
using RENVIVIA.Translator;
using System.Collections.Generic;
namespace RENVIVIA { 
/// <summary>
/// Serializes a reward reply: an error code, a one-byte count and that many Reward sub-messages,
/// each written and read through Serializer's message helpers. GetLength adds each Reward's length
/// from GetMessageLength. Load stops after the error code when it is nonzero. Otherwise it reads
/// the count and builds that many Reward objects from the stream.
/// </summary>
public sealed class RES_GetFirstPaymentReward : IMessage
{
	public const int nMsgID = 10031;
	private bool bSubMessageFlag; 

	public int error;
	/// <summary>
	/// Load uses this byte, not the list, to decide how many Rewards to read, so a sender must set
	/// it to rewardInfo.Count. It can express at most 255 entries.
	/// </summary>
	public byte rewardCount;
	public List<Reward> rewardInfo = new List<Reward>();

	public RES_GetFirstPaymentReward() 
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
				
		nSize += Serializer.GetIntLength(error);
		nSize += Serializer.GetByteLength(rewardCount);
		int nListCount0 = rewardInfo.Count;
		for(int ix = 0; ix < nListCount0; ++ix)
		{
			nSize += Serializer.GetMessageLength(rewardInfo[ix]);
		}
		return nSize;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}
				
		Serializer.SaveInt(stream, error);
		// rewardCount is written as given, and the loop then writes every list entry. If the two
		// differ, the reader takes a different number of Rewards than were sent.
		Serializer.SaveByte(stream, rewardCount);
		foreach (var item in rewardInfo)
		{
			Serializer.SaveMessage(stream, item);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMessageID != nMsgID)
			{
				throw new RENVIVIAException("RES_GetFirstPaymentReward.Load() - Invalid message identifier");
			}
		}
		error = Serializer.LoadInt(stream);
		// With a nonzero error, neither the count nor any Reward is read, and rewardInfo stays as
		// it was.
		if (error != 0) return;
		rewardCount = Serializer.LoadByte(stream);
		for(int ix = 0; ix < rewardCount; ++ix)
		{
			Reward objRewardInfo = new Reward();
			Serializer.LoadMessage(stream, objRewardInfo);
			// Entries are appended, so a reused instance keeps any earlier Rewards ahead of the
			// new ones.
			rewardInfo.Add(objRewardInfo);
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
}
