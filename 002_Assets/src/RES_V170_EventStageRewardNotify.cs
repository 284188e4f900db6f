/*
 * Notification carrying a single RENVIVIAFixedReward as a nested message after the optional
 * message ID. GetLength, Save and Load hand the reward to the Serializer message calls, so this
 * class adds only the ID framing and the sub-message flag check around it.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V170_EventStageRewardNotify : IMessage
{
	public const int nMsgID = 205972602;

    private bool bSubMessageFlag;

	/// <summary>
	/// Created up front because Load fills this existing object instead of assigning a new one.
	/// </summary>
	public RENVIVIAFixedReward reward = new RENVIVIAFixedReward();

	public RES_V170_EventStageRewardNotify()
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

		length += Serializer.GetMessageLength( reward );

		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if( !bSubMessageFlag )
		{
			stream.Write( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		Serializer.SaveMessage( stream, reward );
	}


	public override void Load(BinaryReader stream)
	{
		if( !bSubMessageFlag )
		{			
			int nRecvMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if (nRecvMsgID != RES_V170_EventStageRewardNotify.nMsgID)
            {
				throw new RENVIVIAException("RES_V170_EventStageRewardNotify.Load() - Invalid message identifier");
            }
		}

		// The field keeps pointing at the same reward object across loads, so a caller holding
		// that reference sees whatever LoadMessage puts into it.
		Serializer.LoadMessage(stream, reward);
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
