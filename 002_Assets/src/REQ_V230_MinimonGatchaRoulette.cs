/*
 * Encodes a request whose only field is the integer payType, after the message ID. GetLength, Save
 * and Load each test the sub-message flag first, so they agree on whether the ID is present before
 * the field is handled.
 */
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class REQ_V230_MinimonGatchaRoulette : IMessage
{ 
	public const int nMsgID = 248124346;
	private bool bSubMessageFlag;
	public int payType;
	
	public REQ_V230_MinimonGatchaRoulette()
	{
		bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int l_len = 0;
		
		if (!bSubMessageFlag)
		{
			l_len += Translator.Serializer.GetIntLength(nMsgID);
		}
		
		l_len += Translator.Serializer.GetIntLength(payType);
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Translator.Serializer.SaveInt(stream, payType);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// The four ID bytes are consumed even when they do not match, and the exception leaves
			// payType unchanged.
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("REQ_V230_MinimonGatchaRoulette.Load() - Invalid message identifier");
			}
		}
		
		payType = Translator.Serializer.LoadInt(stream);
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
