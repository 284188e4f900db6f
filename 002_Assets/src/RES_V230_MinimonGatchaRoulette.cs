/*
 * Encodes the result of a minimon gacha roulette: a result code, minimonId, and currentRuby and
 * currentCoin as unsigned integers. GetLength, Save and Load handle the optional message ID and
 * then these four fields in one order.
 */
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RES_V230_MinimonGatchaRoulette : IMessage
{ 
	public const int nMsgID = 24780042;
	private bool bSubMessageFlag;
	public int resultCode;
	public int minimonId;
	/// <summary>
	/// Unsigned, so it is handled with the UInt serializer calls rather than the Int calls used for
	/// the two fields before it.
	/// </summary>
	public uint currentRuby;
	public uint currentCoin;
	
	public RES_V230_MinimonGatchaRoulette()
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
		
		l_len += Translator.Serializer.GetIntLength(minimonId);
		
		l_len += Translator.Serializer.GetUIntLength(currentRuby);
		
		l_len += Translator.Serializer.GetUIntLength(currentCoin);
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Translator.Serializer.SaveInt(stream, resultCode);
		
		Translator.Serializer.SaveInt(stream, minimonId);
		
		Translator.Serializer.SaveUInt(stream, currentRuby);
		
		Translator.Serializer.SaveUInt(stream, currentCoin);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("RES_V230_MinimonGatchaRoulette.Load() - Invalid message identifier");
			}
		}
		
		resultCode = Translator.Serializer.LoadInt(stream);
		
		minimonId = Translator.Serializer.LoadInt(stream);
		
		// currentRuby is read before currentCoin, matching Save; swapping them in only one method
		// would exchange the two values.
		currentRuby = Translator.Serializer.LoadUInt(stream);
		
		currentCoin = Translator.Serializer.LoadUInt(stream);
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
