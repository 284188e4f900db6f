/*
 * Holds an int rank and a received flag, written and read through the shared Serializer in that
 * order. GetLength adds the encoded size of each of the two fields in that same order.
 */
using System.IO;

public sealed class DailyLevelRewardReceiveBean
{
	public int levelRank;
	public bool isReceive;

	public DailyLevelRewardReceiveBean()
	{
	}

	public int GetLength()
	{
		int length = 0;
		length += RENVIVIA.Translator.Serializer.GetIntLength(levelRank);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(isReceive);
		return length;
	}

	public void Load(BinaryReader stream)
	{
		this.levelRank = RENVIVIA.Translator.Serializer.LoadInt(stream);
		// The flag is read right after the int, so a writer must emit the int first for the
		// boolean to land on the right byte.
		this.isReceive = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
	}

	public void Save(BinaryWriter stream)
	{
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.levelRank);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isReceive);
	}
}
