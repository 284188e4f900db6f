/*
 * Adds two int slots, serialized after BaseValue's dirty flag and key, which subclasses expose
 * under their own property names.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public class DataValue : BaseValue
{
	public DataValue()
	{
		// This runs after BaseValue's constructor, so this identifier replaces BaseValue's and is
		// the one that Load checks.
		nMsgID = (int)0x3ca8a75;
	}
	
	public override int GetLength()
	{
		return base.GetLength()
			+ Serializer.GetIntLength(_val1)
			+ Serializer.GetIntLength(_val2);
	}

	public override void Save(BinaryWriter stream)
	{
		base.Save(stream);

		Serializer.SaveInt(stream, _val1);
		Serializer.SaveInt(stream, _val2);	
	}

	public override void Load(BinaryReader stream)
	{
		base.Load(stream);

		_val1 = Serializer.LoadInt(stream);
		_val2 = Serializer.LoadInt(stream);
	}

	protected int _val1;
	protected int _val2;
}
