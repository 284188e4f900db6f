/*
 * Item-change log record that holds the reward kind and an int delta after the base fields.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>RENVIVIA - LocalItemLog</summary>
public class LocalItemLog : LocalBaseLog
{
	// --- Fields
	public CommonRewardType id;
	public	int delta;	
	
	public LocalItemLog( ) : base()
	{
		type = LocalLogType.Item;
	}
	
	public override int GetLength()
	{
		return base.GetLength() + Serializer.GetShortLength((short)id) + Serializer.GetIntLength(delta);
	}
	
	public override void Save(BinaryWriter stream)
	{
		base.Save(stream);
		
		// The reward kind is narrowed to a short, so its numeric value must fit in 16 bits to come
		// back unchanged through Load.
		Serializer.SaveShort(stream, (short)id);
		Serializer.SaveInt(stream, delta);
	}
	
	public override void Load(BinaryReader stream)
	{
		base.Load(stream);
		id = (CommonRewardType)Serializer.LoadShort(stream);
		delta = Serializer.LoadInt(stream);
	}
}
