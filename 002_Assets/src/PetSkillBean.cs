/*
 * Carries one pet skill definition and serializes it through the shared Serializer. The wire order
 * differs from the field declaration order: skill_id and skill_type, then the byte skill_add_type,
 * then the name and description strings, then next_skill_id, next_skill_open_level and
 * last_skill_id as shorts, and finally skill_args. GetLength, Load and Save all follow that wire
 * order. A maintainer who reorders fields to match the declarations would break compatibility with
 * existing data.
 */
using System.IO;

public sealed class PetSkillBean
{
	public short skill_id;
	public short skill_type;
	public string skill_name;
	public string skill_desc;
	public byte skill_add_type;
	public short next_skill_id;
	public short next_skill_open_level;
	public short last_skill_id;
	public string skill_args;

	public PetSkillBean()
	{
	}

	public int GetLength()
	{
		int length = 0;
		length += RENVIVIA.Translator.Serializer.GetShortLength(skill_id);
		length += RENVIVIA.Translator.Serializer.GetShortLength(skill_type);
		// skill_add_type is measured third here, before the strings, to match its position in Load
		// and Save rather than its declaration order.
		length += RENVIVIA.Translator.Serializer.GetByteLength(skill_add_type);
		length += RENVIVIA.Translator.Serializer.GetStringLength(skill_name, "utf-8");
		length += RENVIVIA.Translator.Serializer.GetStringLength(skill_desc, "utf-8");
		length += RENVIVIA.Translator.Serializer.GetShortLength(next_skill_id);
		length += RENVIVIA.Translator.Serializer.GetShortLength(next_skill_open_level);
		length += RENVIVIA.Translator.Serializer.GetShortLength(last_skill_id);
		length += RENVIVIA.Translator.Serializer.GetStringLength(skill_args, "utf-8");
		return length;
	}

	public void Load(BinaryReader stream)
	{
		this.skill_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.skill_type = RENVIVIA.Translator.Serializer.LoadShort(stream);
		// The byte is read before skill_name, so the writer must emit it between skill_type and
		// the name string.
		this.skill_add_type = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.skill_name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.skill_desc = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		// These three shorts follow the two strings, so their offset shifts with the encoded
		// length of skill_name and skill_desc.
		this.next_skill_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.next_skill_open_level = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.last_skill_id = RENVIVIA.Translator.Serializer.LoadShort(stream);
		// skill_args is read last as a single UTF-8 string; nothing here splits it.
		this.skill_args = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	public void Save(BinaryWriter stream)
	{
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.skill_id);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.skill_type);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.skill_add_type);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.skill_name, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.skill_desc, "utf-8");
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.next_skill_id);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.next_skill_open_level);
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.last_skill_id);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.skill_args, "utf-8");
	}
}
