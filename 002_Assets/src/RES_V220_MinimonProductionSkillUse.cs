/*
 * Encodes the response to a minimon production-skill use. It carries a result code, a reward id
 * and amount, lastSkillUseTime as a 64-bit long, and minimonDescId. GetLength, Save and Load
 * handle the optional message ID and then these five fields in one order, and only that order
 * keeps a saved buffer readable.
 */
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RES_V220_MinimonProductionSkillUse : IMessage
{ 
	public const int nMsgID = 205996810;
	private bool bSubMessageFlag;
	public int resultCode;
	public int rewardId;
	public int rewardAmount;
	/// <summary>
	/// Sized, written and read with the long variants of the serializer calls, unlike the int
	/// fields around it.
	/// </summary>
	public long lastSkillUseTime;
	public int minimonDescId;
	
	public RES_V220_MinimonProductionSkillUse()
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
		
		l_len += Translator.Serializer.GetIntLength(resultCode);
		
		l_len += Translator.Serializer.GetIntLength(rewardId);
		
		l_len += Translator.Serializer.GetIntLength(rewardAmount);
		
		l_len += Translator.Serializer.GetLongLength(lastSkillUseTime);
		
		l_len += Translator.Serializer.GetIntLength(minimonDescId);
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Translator.Serializer.SaveInt(stream, resultCode);
		
		Translator.Serializer.SaveInt(stream, rewardId);
		
		Translator.Serializer.SaveInt(stream, rewardAmount);
		
		Translator.Serializer.SaveLong(stream, lastSkillUseTime);
		
		Translator.Serializer.SaveInt(stream, minimonDescId);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("RES_V220_MinimonProductionSkillUse.Load() - Invalid message identifier");
			}
		}
		
		resultCode = Translator.Serializer.LoadInt(stream);
		
		rewardId = Translator.Serializer.LoadInt(stream);
		
		rewardAmount = Translator.Serializer.LoadInt(stream);
		
		// Read between rewardAmount and minimonDescId; reading it as an int here would shift every
		// field after it.
		lastSkillUseTime = Translator.Serializer.LoadLong(stream);
		
		minimonDescId = Translator.Serializer.LoadInt(stream);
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
