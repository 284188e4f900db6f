/*
 * Encodes and decodes a message made of two maps, each from a short key to a list of bytes. Each
 * map goes out as a short entry count, then for every entry the key, a one-byte list count and the
 * bytes. Load rebuilds both dictionaries from scratch and sorts every byte list in ascending
 * order. Values read back may therefore be in a different order than they were saved. A big-endian
 * ID header comes first unless the sub-message flag is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RES_MapRewardReceiveStatus : IMessage
{ 
	public const int nMsgID = 10800;

	private bool bSubMessageFlag;

public Dictionary<short, List<byte>> rewardMap;
public Dictionary<short, List<byte>> receiveStatusMap;

	public RES_MapRewardReceiveStatus()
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

		if (!bSubMessageFlag) {length += Translator.Serializer.GetIntLength(RES_MapRewardReceiveStatus.nMsgID);}
// The literal 2 is the short entry count that Save writes before the map.
length += 2;
// Walks the dictionary in the same enumeration order Save uses; the total length does not depend
// on that order.
foreach(KeyValuePair<short, List<byte>> var_Item in this.rewardMap)
{
	length += Translator.Serializer.GetShortLength(var_Item.Key);
	{
		int nListBaseLength = 0;
		int nListLoopCount = var_Item.Value.Count;
		nListBaseLength += Translator.Serializer.GetByteLength((byte)nListLoopCount);
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 nListBaseLength += Translator.Serializer.GetByteLength(var_Item.Value[i]);
		 }
	length += nListBaseLength;
	}
}
length += 2;
foreach(KeyValuePair<short, List<byte>> var_Item in this.receiveStatusMap)
{
	length += Translator.Serializer.GetShortLength(var_Item.Key);
	{
		int nListBaseLength = 0;
		int nListLoopCount = var_Item.Value.Count;
		nListBaseLength += Translator.Serializer.GetByteLength((byte)nListLoopCount);
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 nListBaseLength += Translator.Serializer.GetByteLength(var_Item.Value[i]);
		 }
	length += nListBaseLength;
	}
}

		return length;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {stream.Write(IPAddress.HostToNetworkOrder(RES_MapRewardReceiveStatus.nMsgID));}
// The count is cast to short. A map with more than 32767 entries gets a negative count, and Load's
// loop then reads no entries.
Translator.Serializer.SaveShort(stream, (short)this.rewardMap.Count);
foreach(KeyValuePair<short, List<byte>> var_Item in this.rewardMap)
{
	Translator.Serializer.SaveShort(stream, var_Item.Key);
	{
		int nListLoopCount = var_Item.Value.Count;
		Translator.Serializer.SaveByte(stream, (byte)nListLoopCount);
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 Translator.Serializer.SaveByte(stream, var_Item.Value[i]);
		 }
	}
}
Translator.Serializer.SaveShort(stream, (short)this.receiveStatusMap.Count);
foreach(KeyValuePair<short, List<byte>> var_Item in this.receiveStatusMap)
{
	Translator.Serializer.SaveShort(stream, var_Item.Key);
	{
		int nListLoopCount = var_Item.Value.Count;
		Translator.Serializer.SaveByte(stream, (byte)nListLoopCount);
		for (int i=0; i<nListLoopCount; i+=1)
		 {
		 Translator.Serializer.SaveByte(stream, var_Item.Value[i]);
		 }
	}
}
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID)
			{
				throw new RENVIVIAException("RES_MapRewardReceiveStatus.Load() - Invalid message identifier");
			}
		}
		this.rewardMap = new Dictionary<short, List<byte>>();
		short nKey;
		List<byte> nValue;
		// A zero or negative count skips the loop and leaves the map empty.
		int nCount = Translator.Serializer.LoadShort(stream);
		for (int i=0; i<nCount; i+=1)
		 {
		 nKey = Translator.Serializer.LoadShort(stream);
		 int nListLoopCount = Translator.Serializer.LoadByte(stream);
		 nValue = new List<byte>();
		 for (int j=0; j<nListLoopCount; j+=1)
		  {
		  byte nValueItem = Translator.Serializer.LoadByte(stream);
		  nValue.Add(nValueItem);
		  }
		 // Sorting stores a wire list of 5, 1, 3 as 1, 3, 5, so the sender's order is not kept.
		 nValue.Sort();
		// Dictionary.Add throws ArgumentException if the same key appears twice in the stream.
		this.rewardMap.Add(nKey, nValue);
		 }
		this.receiveStatusMap = new Dictionary<short, List<byte>>();
		nCount = Translator.Serializer.LoadShort(stream);
		for (int i=0; i<nCount; i+=1)
		 {
		 nKey = Translator.Serializer.LoadShort(stream);
		 int nListLoopCount = Translator.Serializer.LoadByte(stream);
		 nValue = new List<byte>();
		 for (int j=0; j<nListLoopCount; j+=1)
		  {
		  byte nValueItem = Translator.Serializer.LoadByte(stream);
		  nValue.Add(nValueItem);
		  }
		 nValue.Sort();
		this.receiveStatusMap.Add(nKey, nValue);
		 }
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
}
