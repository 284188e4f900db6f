/*
 * Carries one pet definition and serializes it through the shared Serializer: a short id, three
 * UTF-8 strings, then two shorts. GetLength, Load and Save use the same field order. The three
 * strings sit between fixed-size shorts, so the byte offset of owner_skill_id depends on the
 * encoded lengths of all three strings.
 */
using System.IO;

public sealed class PetBean
{
	public short pet_id;
	/// <summary>
	/// Kept as a single string on the wire; no splitting or parsing of it happens here.
	/// </summary>
	public string skin_ids;
	public string pet_name;
	public string pet_desc;
	public short owner_skill_id;
	public short default_skin_id;

	public PetBean()
	{
	}

	public int GetLength()
	{
		int length = 0;
		length += RENVIVIA.Translator.Serializer.GetShortLength(pet_id);
		length += RENVIVIA.Translator.Serializer.GetStringLength(skin_ids, "utf-8");
		length += RENVIVIA.Translator.Serializer.GetStringLength(pet_name, "utf-8");
		length += RENVIVIA.Translator.Serializer.GetStringLength(pet_desc, "utf-8");
		length += RENVIVIA.Translator.Serializer.GetShortLength(owner_skill_id);
		length += RENVIVIA.Translator.Serializer.GetShortLength(default_skin_id);
		return length;
	}

	public void Load(BinaryReader stream)
	{
		this.pet_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		// The strings are read back to back, so each must have been written with the same UTF-8
		// encoding for the next one to start at the right byte.
		this.skin_ids = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.pet_name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.pet_desc = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		// The two trailing shorts come after all variable-length strings and are located only by
		// reading past them.
		this.owner_skill_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.default_skin_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
	}

	public void Save(BinaryWriter stream)
	{
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.pet_id);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.skin_ids, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.pet_name, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.pet_desc, "utf-8");
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.owner_skill_id);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.default_skin_id);
	}
}
