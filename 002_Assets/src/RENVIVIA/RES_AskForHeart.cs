/*
 * Decodes and encodes the reply to REQ_AskForHeart, whose id is one less, as an error code
 * followed by friendNo. Save always writes both fields, but Load stops after the error code when
 * it is nonzero.
 */
using System.IO;
using System.Net;
using RENVIVIA.Translator;
namespace RENVIVIA { 
public sealed class RES_AskForHeart : IMessage
{
	public const int nMsgID = 10071;
	private bool bSubMessageFlag; 

	public int error;
	public long friendNo;

	public RES_AskForHeart() 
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
				
		nSize += Serializer.GetIntLength(error);
		nSize += Serializer.GetLongLength(friendNo);
		return nSize;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}
				
		Serializer.SaveInt(stream, error);
		Serializer.SaveLong(stream, friendNo);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMessageID != nMsgID)
			{
				throw new RENVIVIAException("RES_AskForHeart.Load() - Invalid message identifier");
			}
		}
		error = Serializer.LoadInt(stream);
		// For example, with error 5 Load reads the error int and nothing more, so friendNo keeps
		// its previous value, which is 0 on a new instance.
		if(error != 0)
			return;
		friendNo = Serializer.LoadLong(stream);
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
