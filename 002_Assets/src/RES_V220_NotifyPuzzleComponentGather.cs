/*
 * Encodes a notification carrying one flag, isPuzzleComplete, after an optional message ID.
 * GetLength, Save and Load each check the sub-message flag first, so the three agree on whether
 * the ID is present.
 */
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RES_V220_NotifyPuzzleComponentGather : IMessage
{ 
	public const int nMsgID = 76359962;
	private bool bSubMessageFlag;
	public bool isPuzzleComplete;
	
	public RES_V220_NotifyPuzzleComponentGather()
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
		
		l_len += Translator.Serializer.GetBooleanLength(isPuzzleComplete);
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Translator.Serializer.SaveBoolean(stream, isPuzzleComplete);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// The ID is read as big-endian and compared; a different ID throws and
			// isPuzzleComplete keeps its earlier value.
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("RES_V220_NotifyPuzzleComponentGather.Load() - Invalid message identifier");
			}
		}
		
		isPuzzleComplete = Translator.Serializer.LoadBoolean(stream);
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
