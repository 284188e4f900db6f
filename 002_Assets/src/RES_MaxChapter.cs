/*
 * Encodes a response carrying one unsigned value, maxChapter, after the message ID unless the
 * sub-message flag is set. GetLength, Save and Load cover the same fields in the same order.
 */
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RES_MaxChapter : IMessage
{ 
	public const int nMsgID = 160220186;
	private bool bSubMessageFlag;
	public uint maxChapter;
	
	public RES_MaxChapter()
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
		
		l_len += Translator.Serializer.GetUIntLength(maxChapter);
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Translator.Serializer.SaveUInt(stream, maxChapter);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// A buffer that starts with any other ID makes Load throw, and by then those four
			// bytes have already been consumed.
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("RES_MaxChapter.Load() - Invalid message identifier");
			}
		}
		
		maxChapter = Translator.Serializer.LoadUInt(stream);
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
