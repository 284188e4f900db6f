/*
 * Field-less request whose entire encoding is its message ID, and only while the sub-message flag
 * is false. With the flag set, GetLength returns 0 and Save and Load touch no bytes. The flag
 * therefore has to be set before the message is measured, written or read.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_V170_WakeUpFriendsEventInfo : IMessage
{
	public const int nMsgID = 223215498;

    private bool bSubMessageFlag;

	public REQ_V170_WakeUpFriendsEventInfo()
	{
        bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
	
	public override int GetLength()
	{
		int length = 0;

		if( !bSubMessageFlag )
		{
			length += Serializer.GetIntLength(nMsgID);
		}

		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if( !bSubMessageFlag )
		{
			stream.Write( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

	}


	public override void Load(BinaryReader stream)
	{
		if( !bSubMessageFlag )
		{			
			int nRecvMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            // Any other identifier at the head of the stream throws RENVIVIAException. By then the
            // four ID bytes have already been read.
            if (nRecvMsgID != REQ_V170_WakeUpFriendsEventInfo.nMsgID)
            {
				throw new RENVIVIAException("REQ_V170_WakeUpFriendsEventInfo.Load() - Invalid message identifier");
            }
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
