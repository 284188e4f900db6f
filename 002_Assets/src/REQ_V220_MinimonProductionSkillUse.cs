/*
 * Encodes a request carrying one integer, minimonDescId, after the message ID. GetLength, Save and
 * Load handle the optional ID and then that field in the same order. With the sub-message flag
 * set, all three skip the ID, so the writer and the reader must agree on the flag.
 */
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class REQ_V220_MinimonProductionSkillUse : IMessage
{ 
	public const int nMsgID = 190804426;
	private bool bSubMessageFlag;
	public int minimonDescId;
	
	public REQ_V220_MinimonProductionSkillUse()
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
		
		l_len += Translator.Serializer.GetIntLength(minimonDescId);
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Translator.Serializer.SaveInt(stream, minimonDescId);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Reads the ID back from big-endian order. A mismatch throws before minimonDescId is
			// touched.
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("REQ_V220_MinimonProductionSkillUse.Load() - Invalid message identifier");
			}
		}
		
		minimonDescId = Translator.Serializer.LoadInt(stream);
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
