/*
 * Uses the same wire layout as the status list: the DataValue fields, an int count, then that many
 * single bytes.
 */
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// 用于存储actid和stageid
/// </summary>
public class BonusLevelReward : DataValue
{
	public List<byte> value = new List<byte>();
	
	public BonusLevelReward() : base()
	{
		
	}
	
	public override int GetLength()
	{
		int fixedLen = base.GetLength();
		int count = value.Count;
		// For three entries the length is the base length plus one int plus three byte lengths,
		// which matches exactly what Save writes.
		fixedLen += Serializer.GetIntLength(count);
		for (int i = 0; i < count; i++)
		{
			fixedLen += Serializer.GetByteLength(value[i]);
		}
		
		return fixedLen;	
	}
	
	public override void Save(BinaryWriter stream)
	{
		base.Save(stream);
		
		int count = value.Count;
		Serializer.SaveInt(stream, count);
		for (int i = 0; i < count; i++)
		{
			Serializer.SaveByte(stream, value[i]);
		}
	}
	
	public override void Load(BinaryReader stream)
	{
		base.Load(stream);
		value.Clear();
		int count = Serializer.LoadInt(stream);
		for (int i = 0; i < count; i++)
		{
			byte val = Serializer.LoadByte(stream);
			value.Add(val);
		}
	}
}
