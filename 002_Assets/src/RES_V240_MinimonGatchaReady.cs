/*
 * Encodes gacha conditions: two integer discount amounts, one for ruby and one for coin, then four
 * flags, chance-up and double-chance for ruby and then for coin. GetLength, Save and Load handle
 * the optional message ID and then these six fields in one fixed order. The four booleans are
 * adjacent and share a type, so a reorder in only one method would mix up their values rather than
 * raise an error.
 */
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RES_V240_MinimonGatchaReady : IMessage
{ 
	public const int nMsgID = 58497306;
	private bool bSubMessageFlag;
	public int rubyDiscountAmount;
	public int coinDiscountAmount;
	/// <summary>
	/// The four flags go in this order in all three methods: ruby chance-up, ruby double-chance,
	/// coin chance-up, coin double-chance.
	/// </summary>
	public bool rubyChanceUp;
	public bool rubyDoubleChance;
	public bool coinChanceUp;
	public bool coinDoubleChance;
	
	public RES_V240_MinimonGatchaReady()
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
		
		l_len += Translator.Serializer.GetIntLength(rubyDiscountAmount);
		
		l_len += Translator.Serializer.GetIntLength(coinDiscountAmount);
		
		l_len += Translator.Serializer.GetBooleanLength(rubyChanceUp);
		
		l_len += Translator.Serializer.GetBooleanLength(rubyDoubleChance);
		
		l_len += Translator.Serializer.GetBooleanLength(coinChanceUp);
		
		l_len += Translator.Serializer.GetBooleanLength(coinDoubleChance);
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Translator.Serializer.SaveInt(stream, rubyDiscountAmount);
		
		Translator.Serializer.SaveInt(stream, coinDiscountAmount);
		
		Translator.Serializer.SaveBoolean(stream, rubyChanceUp);
		
		Translator.Serializer.SaveBoolean(stream, rubyDoubleChance);
		
		Translator.Serializer.SaveBoolean(stream, coinChanceUp);
		
		Translator.Serializer.SaveBoolean(stream, coinDoubleChance);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// A wrong ID throws before any field is read, so the discounts and flags keep their
			// earlier values.
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("RES_V240_MinimonGatchaReady.Load() - Invalid message identifier");
			}
		}
		
		rubyDiscountAmount = Translator.Serializer.LoadInt(stream);
		
		coinDiscountAmount = Translator.Serializer.LoadInt(stream);
		
		rubyChanceUp = Translator.Serializer.LoadBoolean(stream);
		
		rubyDoubleChance = Translator.Serializer.LoadBoolean(stream);
		
		coinChanceUp = Translator.Serializer.LoadBoolean(stream);
		
		coinDoubleChance = Translator.Serializer.LoadBoolean(stream);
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
