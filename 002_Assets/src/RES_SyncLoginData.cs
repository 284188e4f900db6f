/*
 * A response with no body whose identifier is written and read through Serializer.SaveInt and
 * Serializer.LoadInt. Load throws when the value differs from nMsgID. The sub-message flag removes
 * the identifier from length, save and load together.
 */
using System.IO;
using RENVIVIA.Translator;

public sealed class RES_SyncLoginData : RENVIVIA.IMessage
{
	public const int nMsgID = 11025;
	bool bSubMessageFlag;

	public RES_SyncLoginData()
	{
		this.bSubMessageFlag = false;
	}

	override public int GetID()
	{
		return RES_SyncLoginData.nMsgID;
	}

	override public int GetLength()
	{
		int nLen = 0;
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(RES_SyncLoginData.nMsgID);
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
			// The identifier is read with the same helper Save used, so the byte order on both
			// sides matches.
			int nID = Serializer.LoadInt(LoadStream);
			if (nID != RES_SyncLoginData.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("RES_SyncLoginData.Load() - Invalid message identifier");
			}
		}
	}

	override public void Save(BinaryWriter saveStream)
	{
		if (!bSubMessageFlag)
		{
			Serializer.SaveInt(saveStream, RES_SyncLoginData.nMsgID);
		}
	}

	override public void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
}
