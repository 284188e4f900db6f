/*
 * Response message carrying an int-to-bool map. The wire layout is: an optional big-endian message
 * ID, a big-endian entry count, then each key and flag through Serializer. GetLength must follow
 * the same layout that Save writes and Load reads. The sub-message flag drops only the ID header.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V230_MinimonPossibilityInfo : IMessage
{
    public const int nMsgID = 50065530;
    private bool bSubMessageFlag;
    
    public Dictionary<int, bool> mapPossibility = new Dictionary<int, bool>();

    public RES_V230_MinimonPossibilityInfo()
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

        if (false == bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        // Four bytes for the entry count, which Save writes as a raw big-endian int. For example,
        // a standalone message with two entries is ID length + 4 + 2 × (int length + bool length).
        nLength += 4;
        foreach (KeyValuePair<int, bool> pair in mapPossibility)
        {
            nLength += Serializer.GetIntLength(pair.Key);
            nLength += Serializer.GetBooleanLength(pair.Value);
        }

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (false == bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
        }

        // The count is written directly rather than through Serializer, so Load reads it back with
        // ReadInt32 and NetworkToHostOrder to match.
        stream.Write((int)IPAddress.HostToNetworkOrder(mapPossibility.Count));
        foreach (KeyValuePair<int, bool> pair in mapPossibility)
        {
            Serializer.SaveInt(stream, pair.Key);
            Serializer.SaveBoolean(stream, pair.Value);
        }
    }
    
    public override void Load(BinaryReader stream)
    {
        if (false == bSubMessageFlag)
        {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());

            if (id != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("RES_V230_MinimonPossibilityInfo.Load() - Invalid message identifier");
            }
        }

        // Cleared first so that reloading a reused instance replaces entries instead of merging
        // them. A duplicate key in the stream makes Add throw.
        mapPossibility.Clear();
        // A zero or negative count skips the loop and leaves the map empty.
        int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < count; ++i)
        {
            int nKey = Serializer.LoadInt(stream);
            bool bData = Serializer.LoadBoolean(stream);
            mapPossibility.Add(nKey, bData);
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
