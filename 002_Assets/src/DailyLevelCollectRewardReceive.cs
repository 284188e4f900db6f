/*
 * Holds two ints and moves them to and from a binary stream through the shared Serializer. Load
 * and Save use the same order, receive_info then collect_sum, and GetLength sums their encoded
 * sizes, so any added field must go into all three at the same position.
 */
using System.IO;

public sealed class DailyLevelCollectRewardReceive
{
	public int receive_info;
	public int collect_sum;

	public DailyLevelCollectRewardReceive()
	{
	}

	public int GetLength()
	{
		int length = 0;
		length += RENVIVIA.Translator.Serializer.GetIntLength(receive_info);
		length += RENVIVIA.Translator.Serializer.GetIntLength(collect_sum);
		return length;
	}

	public void Load(BinaryReader stream)
	{
		this.receive_info = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.collect_sum = RENVIVIA.Translator.Serializer.LoadInt(stream);
	}

	public void Save(BinaryWriter stream)
	{
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.receive_info);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.collect_sum);
	}
}
