/*
 * A request with no body. Its identifier goes through Serializer.SaveInt and Serializer.LoadInt
 * rather than the IPAddress byte swap used by most messages in this set. Load throws if the value
 * read is not nMsgID, and the sub-message flag skips the identifier in every method.
 */
using System.IO;
using RENVIVIA.Translator;

public sealed class REQ_SyncLoginData : RENVIVIA.IMessage
{
	public const int nMsgID = 11024;
	bool bSubMessageFlag;

	public REQ_SyncLoginData()
	{
		this.bSubMessageFlag = false;
	}

	override public int GetID()
	{
		return REQ_SyncLoginData.nMsgID;
	}

	override public int GetLength()
	{
		int nLen = 0;
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(REQ_SyncLoginData.nMsgID);
		}

		return nLen;
	}

	override public bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}

	override public void Load(BinaryReader LoadStream)
	{
		if (!bSubMessageFlag)
		{
			// With the flag set, nothing is read, so the stream position stays where it was.
			int nID = Serializer.LoadInt(LoadStream);
			if (nID != REQ_SyncLoginData.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("REQ_SyncLoginData.Load() - Invalid message identifier");
			}
		}
	}

	override public void Save(BinaryWriter saveStream)
	{
		if (!bSubMessageFlag)
		{
			Serializer.SaveInt(saveStream, REQ_SyncLoginData.nMsgID);
		}
	}

	override public void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
}
