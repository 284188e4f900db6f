/*
 * Carries one pet skin definition and serializes nine of its fields through the shared Serializer
 * in the same order in GetLength, Load and Save. The order is skin_id, open_level, skin_name,
 * skin_status, sort_index, skin_prefab, is_show, skin_type and is_skin_limit. The wire format
 * mixes shorts, bytes, one boolean and two UTF-8 strings, so each read must use the matching type
 * to stay aligned.
 */
using System.IO;

public sealed class PetSkinBean
{
	public short skin_id;
	public short open_level;
	public string skin_name;
	public byte skin_status;
	public short sort_index;
	public string skin_prefab;
	/// <summary>
	/// is_show is a byte, not a bool, and goes through the byte overloads, while is_skin_limit uses
	/// the boolean overloads.
	/// </summary>
	public byte is_show;
	public byte skin_type;
	public bool is_skin_limit;
	public int last_time;

	public PetSkinBean()
	{
	}

	public int GetLength()
	{
		int length = 0;
		length += RENVIVIA.Translator.Serializer.GetShortLength(skin_id);
		length += RENVIVIA.Translator.Serializer.GetShortLength(open_level);
		length += RENVIVIA.Translator.Serializer.GetStringLength(skin_name, "utf-8");
		// skin_status is a byte, so its size term comes from GetByteLength; swapping it for a
		// wider type would require changing all three methods.
		length += RENVIVIA.Translator.Serializer.GetByteLength(skin_status);
		length += RENVIVIA.Translator.Serializer.GetShortLength(sort_index);
		length += RENVIVIA.Translator.Serializer.GetStringLength(skin_prefab, "utf-8");
		length += RENVIVIA.Translator.Serializer.GetByteLength(is_show);
		length += RENVIVIA.Translator.Serializer.GetByteLength(skin_type);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(is_skin_limit);
		return length;
	}

	public void Load(BinaryReader stream)
	{
		this.skin_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.open_level = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.skin_name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.skin_status = RENVIVIA.Translator.Serializer.LoadByte(stream);
		// sort_index follows skin_status, so it is only read correctly if exactly one byte was
		// consumed for the status.
		this.sort_index = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.skin_prefab = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.is_show = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.skin_type = RENVIVIA.Translator.Serializer.LoadByte(stream);
		// is_skin_limit is the last value read; no further field follows it on the wire.
		this.is_skin_limit = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
	}

	public void Save(BinaryWriter stream)
	{
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.skin_id);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.open_level);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.skin_name, "utf-8");
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.skin_status);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.sort_index);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.skin_prefab, "utf-8");
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.is_show);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.skin_type);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.is_skin_limit);
	}
}
