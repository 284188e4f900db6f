/*
 * Response message carrying an inventory map of unsigned ids to unsigned amounts. Save writes an
 * optional big-endian message ID, a big-endian entry count, then each key and value as uints
 * through Serializer. Load reverses this and checks the ID. GetLength mirrors the same layout, so
 * it must change whenever Save or Load changes.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V250_InventorySync : IMessage
{
    public const int nMsgID = 138840090;
    private bool bSubMessageFlag;
    
    public Dictionary<uint, uint> inventory = new Dictionary<uint, uint>();

    public RES_V250_InventorySync()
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

        // Four bytes for the count prefix. For example, a standalone message with three entries is
        // ID length + 4 + 3 × 2 × uint length.
        nLength += 4;
        foreach (KeyValuePair<uint, uint> pair in inventory)
        {
            nLength += Serializer.GetUIntLength(pair.Key);
            nLength += Serializer.GetUIntLength(pair.Value);
        }

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (false == bSubMessageFlag)
        {
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
        }

        // The count is a signed int on the wire even though the entries are uints. Load reads it
        // the same way.
        stream.Write((int)IPAddress.HostToNetworkOrder(inventory.Count));
        foreach (KeyValuePair<uint, uint> pair in inventory)
        {
            Serializer.SaveUInt(stream, pair.Key);
            Serializer.SaveUInt(stream, pair.Value);
        }
    }
    
    public override void Load(BinaryReader stream)
    {
        if (false == bSubMessageFlag)
        {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());

            if (id != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("RES_V250_InventorySync.Load() - Invalid message identifier");
            }
        }

        // Emptied before reading so that a reused instance reflects only this stream. A repeated
        // key makes Add throw partway through the load.
        inventory.Clear();
        int count = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < count; ++i)
        {
            // The key is read before the value, matching the write order in Save.
            uint nKey = Serializer.LoadUInt(stream);
            uint nData = Serializer.LoadUInt(stream);
            inventory.Add(nKey, nData);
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
