/*
 * Serializes one achievement entry: an int id, three strings and a one-byte star level.
 * RES_ShowUserInfo reads a list of these through Serializer's message helpers. All three strings
 * pass the "utf-8" encoding argument in GetLength, Save and Load alike, so the computed length,
 * the written bytes and the read-back text use one encoding. While the sub-message flag is clear,
 * a big-endian message id leads.
 */
using System.IO;
using System.Net;
using RENVIVIA.Translator;
namespace RENVIVIA { 
public sealed class RES_ShowAchievementData : IMessage
{
	public const int nMsgID = 10472;
	private bool bSubMessageFlag; 

	public int id;
	public string name;
	public string imageName;
	public string desc;
	public byte completeStarLv;

	public RES_ShowAchievementData() 
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nSize = 0;
		if (!bSubMessageFlag)
		{
			nSize += Serializer.GetIntLength(nMsgID);
		}
				
		nSize += Serializer.GetIntLength(id);
		// The encoding is passed here as well as to SaveString, so the length counts the same
		// encoded bytes that Save produces.
		nSize += Serializer.GetStringLength(name, "utf-8");
		nSize += Serializer.GetStringLength(imageName, "utf-8");
		nSize += Serializer.GetStringLength(desc, "utf-8");
		nSize += Serializer.GetByteLength(completeStarLv);
		return nSize;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}
				
		Serializer.SaveInt(stream, id);
		Serializer.SaveString(stream, name, "utf-8");
		Serializer.SaveString(stream, imageName, "utf-8");
		Serializer.SaveString(stream, desc, "utf-8");
		Serializer.SaveByte(stream, completeStarLv);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMessageID != nMsgID)
			{
				throw new RENVIVIAException("RES_ShowAchievementData.Load() - Invalid message identifier");
			}
		}
		id = Serializer.LoadInt(stream);
		name = Serializer.LoadString(stream, "utf-8");
		imageName = Serializer.LoadString(stream, "utf-8");
		desc = Serializer.LoadString(stream, "utf-8");
		// completeStarLv is a single byte, so values run from 0 to 255.
		completeStarLv = Serializer.LoadByte(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
}
