/*
 * Encodes a request with no fields, so its encoding is only the message ID. When the sub-message
 * flag is set, GetLength returns zero and Save and Load neither write nor read any bytes.
 */
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class REQ_V240_MinimonGatchaReady : IMessage
{ 
	public const int nMsgID = 52901482;
	private bool bSubMessageFlag;
	
	public REQ_V240_MinimonGatchaReady()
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
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Load only checks the ID; there is no state to fill.
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("REQ_V240_MinimonGatchaReady.Load() - Invalid message identifier");
			}
		}
		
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
