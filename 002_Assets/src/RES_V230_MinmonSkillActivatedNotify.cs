/*
 * Encodes a notification naming minimonId and a list of integer skill IDs. GetLength, Save and
 * Load handle the optional message ID, then minimonId, then a four-byte big-endian count followed
 * by each skill ID through the serializer's int calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RES_V230_MinmonSkillActivatedNotify : IMessage
{ 
	public const int nMsgID = 208094778;
	private bool bSubMessageFlag;
	public int minimonId;
	public List<int> skillIds = new List<int>();
	
	public RES_V230_MinmonSkillActivatedNotify()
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
		
		l_len += Translator.Serializer.GetIntLength(minimonId);
		
		// Four bytes for the int count written ahead of the IDs; for an empty list only these four
		// bytes are added.
		l_len += 4;
		foreach(var item in skillIds)
		{
			l_len += Translator.Serializer.GetIntLength(item);
		}
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Translator.Serializer.SaveInt(stream, minimonId);
		
		stream.Write(IPAddress.HostToNetworkOrder(skillIds.Count));
		foreach(int item in skillIds)
		{
			Translator.Serializer.SaveInt(stream, item);
		}
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("RES_V230_MinmonSkillActivatedNotify.Load() - Invalid message identifier");
			}
		}
		
		minimonId = Translator.Serializer.LoadInt(stream);
		
		// Clearing first means only the IDs from this buffer remain. A count of zero or less
		// leaves the list empty.
		skillIds.Clear();
		int skillIds_ItemCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < skillIds_ItemCount; ++i)
		{
			int item = Translator.Serializer.LoadInt(stream);
			skillIds.Add(item);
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
