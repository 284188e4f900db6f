/*
 * Carries three account strings and serializes them through the Serializer's UTF-8 string methods
 * in the order game_uid, username, userpwd. GetLength sums the same three strings in the same
 * order. sortIndex is not part of any of the three methods.
 */
using System.IO;

public sealed class RegionUserInfoBean
{
	public string game_uid;
	public string username;
	public string userpwd;
	public int sortIndex;

	public RegionUserInfoBean()
	{
	}

	public int GetLength()
	{
		int length = 0;
		// GetLength measures with the "utf-8" overload while Load and Save call the UTF8-named
		// methods; both are used for the same three fields in the same order.
		length += RENVIVIA.Translator.Serializer.GetStringLength(game_uid, "utf-8");
		length += RENVIVIA.Translator.Serializer.GetStringLength(username, "utf-8");
		length += RENVIVIA.Translator.Serializer.GetStringLength(userpwd, "utf-8");
		return length;
	}

	public void Load(BinaryReader stream)
	{
		// The three strings are length-delimited back to back, so reading them in any other order
		// swaps their values.
		this.game_uid = RENVIVIA.Translator.Serializer.LoadStringUTF8(stream);
		this.username = RENVIVIA.Translator.Serializer.LoadStringUTF8(stream);
		this.userpwd = RENVIVIA.Translator.Serializer.LoadStringUTF8(stream);
	}

	public void Save(BinaryWriter stream)
	{
		RENVIVIA.Translator.Serializer.SaveStringUTF8(stream, game_uid);
		RENVIVIA.Translator.Serializer.SaveStringUTF8(stream, username);
		RENVIVIA.Translator.Serializer.SaveStringUTF8(stream, userpwd);
	}
}
