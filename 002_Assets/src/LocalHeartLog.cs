/*
 * Heart-change log record whose delta follows the base fields as a single byte.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>RENVIVIA - LocalHeartLog</summary>
public class LocalHeartLog : LocalBaseLog
{
	// --- Fields
	public byte delta;	
	
	public LocalHeartLog( ) : base()
	{
		type = LocalLogType.Heart;
	}
	
	public override int GetLength()
	{
		return base.GetLength() + Serializer.GetByteLength(delta);
	}
	
	public override void Save(BinaryWriter stream)
	{
		base.Save(stream);
		
		Serializer.SaveByte(stream, delta);
	}
	
	public override void Load(BinaryReader stream)
	{
		base.Load(stream);
		// Because it is a byte, the stored delta ranges from 0 to 255.
		delta = Serializer.LoadByte(stream);
	}
}
