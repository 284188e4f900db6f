/*
 * Builds a request that carries only its message ID. Save writes nMsgID big-endian, and Load reads
 * it back and throws RENVIVIAException on a mismatch. GetLength reports the header's size, or zero
 * when the sub-message flag suppresses the header.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

		
public sealed class REQ_V200_WeeklyMissionStatus : IMessage
{
	public const int nMsgID = 147417018;

	private bool bSubMessageFlag;

	public REQ_V200_WeeklyMissionStatus() 
	{ 
		this.bSubMessageFlag = false; 
	}
	
	public override int GetID()
    {
		return nMsgID; 
    }

    public override int GetLength()
	{
		int length = 0;

		if (!this.bSubMessageFlag)
			length += Serializer.GetIntLength(nMsgID);
		
		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
			stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			// The value is swapped from network order before it is compared, mirroring
			// HostToNetworkOrder in Save.
			int nMessageID = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != nMessageID)
				throw new RENVIVIAException("REQ_V200_WeeklyMissionStatus.Load() - Invalid message identifier");
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}
