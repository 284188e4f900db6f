/*
 * Holds a short skin id and an int time and serializes them in that order. UserPetClientBean reads
 * and writes the same two fields inline rather than calling these methods, so both must change
 * together.
 */
using System.IO;

public sealed class PetSpecialSkinData
{
	public short skin_id;
	public int last_time;

	public PetSpecialSkinData()
	{
	}

	/// <summary>
	/// The total is one short plus one int, as the Serializer sizes them.
	/// </summary>
	public int GetLength()
	{
		int length = 0;
		length += RENVIVIA.Translator.Serializer.GetShortLength(skin_id);
		length += RENVIVIA.Translator.Serializer.GetIntLength(last_time);
		return length;
	}

	public void Load(BinaryReader stream)
	{
		this.skin_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.last_time = RENVIVIA.Translator.Serializer.LoadInt(stream);
	}

	public void Save(BinaryWriter stream)
	{
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.skin_id);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.last_time);
	}
}
