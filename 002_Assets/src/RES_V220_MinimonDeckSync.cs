/*
 * Response that returns a list of minimon records. After the message ID comes a 4-byte count in
 * network byte order, then each RENVIVIAMinimon as a nested message through the serializer. Load
 * discards the current list and fills it with freshly created records, one per counted entry.
 */
using System;
using System.Collections.Generic;

public sealed class RES_V220_MinimonDeckSync : RENVIVIA.IMessage
{
	public RES_V220_MinimonDeckSync()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 47012282;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(47012282);
		}
		// The literal 4 matches the 4-byte int Save writes for the count; for example three
		// minimons with the flag clear give the ID length, plus 4, plus the three nested message
		// lengths.
		num += 4;
		foreach (RENVIVIA.IMessage value in this.mimimons)
		{
			num += RENVIVIA.Translator.Serializer.GetMessageLength(value);
		}
		return num;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(47012282));
		}
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.mimimons.Count));
		foreach (RENVIVIA.IMessage value in this.mimimons)
		{
			RENVIVIA.Translator.Serializer.SaveMessage(stream, value);
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != 47012282)
			{
				throw new RENVIVIA.RENVIVIAException("RES_V220_MinimonDeckSync.Load() - Invalid message identifier");
			}
		}
		// Cleared first so a reused instance holds only the records from this stream.
		this.mimimons.Clear();
		// A count of zero or less leaves the loop body unrun and the list empty.
		int num2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < num2; i++)
		{
			RENVIVIAMinimon xdrminimon = new RENVIVIAMinimon();
			// LoadMessage fills the new record from the stream, and it is added only after that
			// call returns.
			RENVIVIA.Translator.Serializer.LoadMessage(stream, xdrminimon);
			this.mimimons.Add(xdrminimon);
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

	public const int nMsgID = 47012282;

	public List<RENVIVIAMinimon> mimimons = new List<RENVIVIAMinimon>();
}
