/*
 * Builds and parses a request with no body, so the only bytes on the wire are the message ID
 * header. With the sub-message flag set, GetLength returns 0, Save writes nothing and Load reads
 * nothing, so the message is then empty.
 */
using System.Net;
using System.IO;

using RENVIVIA;
using Serializer = RENVIVIA.Translator.Serializer;


public sealed class REQ_PlayDailyLevelLevelMain : IMessage
{
    public const int nMsgID = 10906; 
    
    private bool bSubMessageFlag;            
    
    public REQ_PlayDailyLevelLevelMain()
    {
        bSubMessageFlag = false;   
    }    
    
    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;
        
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); 
        }    

        return nLength;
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
            // The ID is read as a four-byte int and byte-swapped back from network order. Any
            // other value throws RENVIVIAException, and this is the only check this message can
            // make.
            int nIdentifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != nIdentifier)
            {
                throw new RENVIVIAException("REQ_PlayDailyLevelLevelMain.Load() - Invalid message identifier");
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
