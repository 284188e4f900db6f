/*
 * Converts a request carrying one play-level number to and from a binary stream. GetLength, Save
 * and Load follow the same order. First comes a 4-byte message ID, written in network byte order
 * with HostToNetworkOrder. The ID is skipped when the sub-message flag is set. The level follows
 * through Serializer. Sender and receiver must set the flag the same way, or Load reads the level
 * bytes as the ID.
 */
using RENVIVIA;
using System.IO;
using System.Net;
using RENVIVIA.Translator;

//  1 : AUTO GENERATED(DO NOT MODIFY THIS FILE.)
public sealed class REQ_PlayLevelMain : IMessage
{
    /// <summary>
    /// Save writes this value as the header. Load compares the first int it reads against it and
    /// throws RENVIVIAException on a mismatch.
    /// </summary>
    public const  int nMsgID = 241100922;
    
    public ushort  nPlayLevel;
    
    bool bSubMessageFlag = false;
    public REQ_PlayLevelMain()
    {
        bSubMessageFlag  = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (false == bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }
        nLength += Serializer.GetUShortLength(nPlayLevel);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if(false == bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveUShort(stream, nPlayLevel);
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if(false == bSubMessageFlag)
        {
            int n = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (n != nMsgID)
            {
                throw new RENVIVIAException("REQ_PlayLevelMain.Load() - Invalid message identifier");
            }
        }
        nPlayLevel = Serializer.LoadUShort(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
};
