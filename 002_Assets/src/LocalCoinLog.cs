/*
 * Coin-change log record that adds one int delta after the base type byte and timestamp.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>RENVIVIA - LocalCoinLog</summary>
public class LocalCoinLog : LocalBaseLog
{
	// --- Fields
	public	int delta;	
	
	public LocalCoinLog( ) : base()
	{
		type = LocalLogType.Coin;
	}

	public override int GetLength()
	{
		return base.GetLength() + Serializer.GetIntLength(delta);
	}

	public override void Save(BinaryWriter stream)
	{
		base.Save(stream);
		
		Serializer.SaveInt(stream, delta);
	}

	public override void Load(BinaryReader stream)
	{
		// The base fields are read first so the order matches Save.
		base.Load(stream);
		delta = Serializer.LoadInt(stream);
	}
}
