/*
 * Carries a single int item ID after the optional big-endian message ID header. Save writes it,
 * Load reads it back after verifying the header, and GetLength adds its length to the header's.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

		
public sealed class RES_LuckyBagNotify : IMessage
{
	public const int nMsgID = 143030010;

	private bool bSubMessageFlag;

	public int luckyBagItemId;

	public RES_LuckyBagNotify() 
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

		if (!this.bSubMessageFlag)
			length += Serializer.GetIntLength(nMsgID);
		
		length += Serializer.GetIntLength(luckyBagItemId);
		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
			stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));

		Serializer.SaveInt(stream, luckyBagItemId);
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nMessageID = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != nMessageID)
				throw new RENVIVIAException("RES_LuckyBagNotify.Load() - Invalid message identifier");
		}

		// The only body field, so it starts right after the header, or at the start of the data
		// when the sub-message flag is set.
		luckyBagItemId = Serializer.LoadInt(stream);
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
