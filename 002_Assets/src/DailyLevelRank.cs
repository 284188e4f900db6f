/*
 * Carries one score ranking row: a long user number, three strings, then score and rank as ints,
 * encoded through the shared Serializer. GetLength, Load and Save list the fields in the same
 * order. The layout matches DailyLevelKingRank except that an int score takes the slot of its
 * short count, so a reader for one cannot parse the other.
 */
using System.IO;

public sealed class DailyLevelRank
{
	public long userNum;
	public string userMid;
	public string name;
	public string avatarUrl;
	public int score;
	public int rank;

	public DailyLevelRank()
	{
	}

	public int GetLength()
	{
		int length = 0;
		length += RENVIVIA.Translator.Serializer.GetLongLength(this.userNum);
		length += RENVIVIA.Translator.Serializer.GetStringLength(this.userMid, "utf-8");
		length += RENVIVIA.Translator.Serializer.GetStringLength(this.name, "utf-8");
		length += RENVIVIA.Translator.Serializer.GetStringLength(this.avatarUrl, "utf-8");
		// Each length term sits in the same position as the matching Save call, which keeps the
		// total aligned with the bytes written.
		length += RENVIVIA.Translator.Serializer.GetIntLength(this.score);
		length += RENVIVIA.Translator.Serializer.GetIntLength(this.rank);
		return length;
	}

	public void Load(BinaryReader stream)
	{
		this.userNum = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.userMid = RENVIVIA.Translator.Serializer.LoadString(stream);
		this.name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.avatarUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.score = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.rank = RENVIVIA.Translator.Serializer.LoadInt(stream);
	}

	public void Save(BinaryWriter stream)
	{
		// The stream has no field markers, so reordering any of these calls without changing Load
		// shifts every later value onto the wrong bytes.
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.userNum);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.userMid, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.name, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.avatarUrl, "utf-8");
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.score);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.rank);
	}
}
