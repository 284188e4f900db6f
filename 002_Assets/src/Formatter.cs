using System;
using System.IO;

/// <summary>
/// Writes an ISerializable with a BinaryWriter into a Base64 string (for PlayerPrefs) and reads it back.
/// </summary>
public static class Formatter
{
	public interface ISerializable
	{
		void Write(BinaryWriter stream);

		void Read(BinaryReader stream);
	}

	public static string Serialize(ISerializable obj)
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				obj.Write(binaryWriter);
				// Flush moves buffered bytes into the stream before ToArray copies them.
				binaryWriter.Flush();
				return Convert.ToBase64String(memoryStream.ToArray());
			}
		}
	}

	// null when the text is not what Serialize wrote
	public static T Deserialize<T>(string text) where T : class, ISerializable, new()
	{
		try
		{
			T obj = new T();
			// Null text, bad Base64 and reads past the end all land in the catch.
			using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(Convert.FromBase64String(text))))
			{
				// Read must consume fields in the same order and types that Write produced.
				obj.Read(binaryReader);
			}
			return obj;
		}
		catch (Exception ex)
		{
			Logger.LogWarning("Formatter.Deserialize<" + typeof(T).Name + "> : " + ex.Message);
			return null;
		}
	}
}
