using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public class BaseValue : BaseMessage
{
	public  BaseValue( )
	{
		// Subclass constructors run after this one and overwrite this id with their own.
		nMsgID = (int)0xe3142e;
	}
	
    public bool dirty;
    public int key;

	public override int GetLength()
	{
		return base.GetLength()
			+ Serializer.GetBooleanLength(dirty)
			+ Serializer.GetIntLength(key);
	}
	
	/// <summary>Saves the message data into a given stream.</summary>
	/// <exception cref="System.IO.IOException">
	/// If some I/O error occurs.
	/// </exception>
	public override void Save(BinaryWriter stream)
	{
		// Field order must stay the same in Save, Load and GetLength: id, then dirty, then key.
		base.Save(stream);
		
		Serializer.SaveBoolean(stream, dirty);
		Serializer.SaveInt(stream, key);	
	}
	
	/// <summary>Loads the message data from a given stream.</summary>
	/// <exception cref="System.IO.IOException">
	/// If some I/O error occurs.
	/// </exception>
	public override void Load(BinaryReader stream)
	{
		base.Load(stream);
		
		dirty = Serializer.LoadBoolean(stream);
		key = Serializer.LoadInt(stream);
	}
}
