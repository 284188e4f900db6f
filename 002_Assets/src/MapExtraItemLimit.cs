/*
 * Holds four ints for one item limit (id, count, start and end) and serializes them through the
 * shared Serializer. Load, Save and GetLength all use the order itemId, limitCount, startTime,
 * endTime.
 */
using System.IO;

public sealed class MapExtraItemLimit
{
	public int itemId;
	public int limitCount;
	public int startTime;
	public int endTime;

	public MapExtraItemLimit()
	{
	}

	public int GetLength()
	{
		int length = 0;
		length += RENVIVIA.Translator.Serializer.GetIntLength(this.itemId);
		length += RENVIVIA.Translator.Serializer.GetIntLength(this.limitCount);
		length += RENVIVIA.Translator.Serializer.GetIntLength(this.startTime);
		length += RENVIVIA.Translator.Serializer.GetIntLength(this.endTime);
		return length;
	}

	public void Load(BinaryReader stream)
	{
		this.itemId = RENVIVIA.Translator.Serializer.LoadInt(stream);
		// Each value is a plain int with no length prefix, so this record has a fixed layout of
		// four ints however the Serializer sizes them.
		this.limitCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.startTime = RENVIVIA.Translator.Serializer.LoadInt(stream);
		// endTime is last on the wire; appending a field after it keeps older readers aligned for
		// the first four values.
		this.endTime = RENVIVIA.Translator.Serializer.LoadInt(stream);
	}

	public void Save(BinaryWriter stream)
	{
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.itemId);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.limitCount);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.startTime);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.endTime);
	}
}
