/*
 * Level-result log record: after the base fields it writes the level, the score, a one-byte medal
 * and a nested in-game statistics message, and Load reads them back in that order.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>RENVIVIA - LocalLevelLog</summary>
public class LocalLevelLog : LocalBaseLog
{
	// --- Fields
	public int level;
	public int score;
	public byte medal;
	public RENVIVIAInGameStat inGameStat;
	
	public LocalLevelLog( ) : base()
	{
		type = LocalLogType.Level;
	}
	
	public override int GetLength()
	{			
		return base.GetLength() + Serializer.GetIntLength(level) + Serializer.GetIntLength(score)
             + Serializer.GetByteLength(medal) + Serializer.GetMessageLength(inGameStat);
	}
	
	public override void Save(BinaryWriter stream)
	{
		base.Save(stream);
		
		Serializer.SaveInt(stream, level);
		Serializer.SaveInt(stream, score);

        Serializer.SaveByte(stream, medal);

        Serializer.SaveMessage(stream, inGameStat);
	}
	
	public override void Load(BinaryReader stream)
	{
		base.Load(stream);
		
		level = Serializer.LoadInt(stream);
        score = Serializer.LoadInt(stream);

        medal = Serializer.LoadByte(stream);

        // A new statistics object is created on each load, so no values from an earlier load carry
        // over; the serializer then fills it as a nested message.
        inGameStat = new RENVIVIAInGameStat();
        Serializer.LoadMessage(stream, inGameStat);
	}
}
