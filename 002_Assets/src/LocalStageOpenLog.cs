/*
 * Stage-unlock log record that carries the unlocked stage number as a short after the base fields.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>RENVIVIA - LocalStageOpenLog</summary>
public class LocalStageOpenLog : LocalBaseLog
{
	// --- Fields
	public short	unlockStage;	
	
	public LocalStageOpenLog( ) : base()
	{
		type = LocalLogType.StageOpen;
	}
	
	public override int GetLength()
	{
		return base.GetLength() + Serializer.GetShortLength(unlockStage) ;
	}
	
	public override void Save(BinaryWriter stream)
	{
		base.Save(stream);
		
		// A short covers stage numbers from -32768 to 32767.
		Serializer.SaveShort(stream, unlockStage);		
	}
	
	public override void Load(BinaryReader stream)
	{
		base.Load(stream);
		unlockStage = Serializer.LoadShort(stream);
	}
}
