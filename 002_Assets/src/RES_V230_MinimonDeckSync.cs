/*
 * Response giving the equipped minimon's id and the full list of minimon records. After the
 * message ID come equippedMinimonId, then a 4-byte count in network byte order, then each
 * RENVIVIAMinimon as a nested message through the serializer. Load sets the id, clears the list
 * and rebuilds it from freshly created records.
 */
using System;
using System.Collections.Generic;

public sealed class RES_V230_MinimonDeckSync : RENVIVIA.IMessage
{
	public RES_V230_MinimonDeckSync()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 65826762;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(65826762);
		}
		// equippedMinimonId is counted before the list, matching its position ahead of the count
		// in Save and Load.
		num += RENVIVIA.Translator.Serializer.GetIntLength(this.equippedMinimonId);
		// The literal 4 matches the 4-byte int Save writes for the count; with two records the
		// list part is 4 plus both nested lengths.
		num += 4;
		foreach (RENVIVIA.IMessage value in this.minimons)
		{
			num += RENVIVIA.Translator.Serializer.GetMessageLength(value);
		}
		return num;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(65826762));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.equippedMinimonId);
		// The count goes through HostToNetworkOrder, so Load must undo it with NetworkToHostOrder
		// before looping.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.minimons.Count));
		foreach (RENVIVIA.IMessage value in this.minimons)
		{
			RENVIVIA.Translator.Serializer.SaveMessage(stream, value);
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 65826762)
			{
				throw new RENVIVIA.RENVIVIAException("RES_V230_MinimonDeckSync.Load() - Invalid message identifier");
			}
		}
		this.equippedMinimonId = RENVIVIA.Translator.Serializer.LoadInt(stream);
		// Cleared before reading so a reused instance does not keep records from an earlier load;
		// a count of zero or less leaves it empty.
		this.minimons.Clear();
		int num2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < num2; i++)
		{
			// A new record per entry keeps every list element distinct for LoadMessage to fill.
			RENVIVIAMinimon xdrminimon = new RENVIVIAMinimon();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, xdrminimon);
			this.minimons.Add(xdrminimon);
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

	private bool bSubMessageFlag;

	public const int nMsgID = 65826762;

	public int equippedMinimonId;

	public List<RENVIVIAMinimon> minimons = new List<RENVIVIAMinimon>();
}
