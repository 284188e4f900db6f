/*
 * Decodes one invited friend's record from a binary stream: a long friend number, a byte-counted
 * list of int values, an int value, a long time and a UTF-8 string, in that order.
 */
using System.Collections.Generic;
using System.IO;

public sealed class FriendInviteRewardReceiveBean
{
	public long friend_no;
	public List<int> receivedValueList = new List<int>();
	public int friend_value;
	public long invited_time;
	public string avataUrl;

	public FriendInviteRewardReceiveBean()
	{
	}

	public int GetLength()
	{
		return 0;
	}

	public void Load(BinaryReader stream)
	{
		this.friend_no = RENVIVIA.Translator.Serializer.LoadLong(stream);
		// A byte count limits the list to 255 values; the list is cleared before reading so a
		// reused instance holds only the latest stream's values.
		byte receiveValueCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
		receivedValueList.Clear();
		for (int i = 0; i < receiveValueCount; i++)
		{
			receivedValueList.Add(RENVIVIA.Translator.Serializer.LoadInt(stream));
		}
		// These three fields follow the list, so they can only be reached after exactly
		// receiveValueCount ints have been consumed.
		this.friend_value = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.invited_time = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.avataUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	public void Save(BinaryWriter stream)
	{
	}
}
