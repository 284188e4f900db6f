/*
 * Carries two ints, goal and then count, after the optional ID header. Save writes them in that
 * order, Load reads them back in that order after checking the ID, and GetLength adds their
 * lengths. Swapping the pair in only one method would deliver goal as count on the other side,
 * with no error raised.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

		
public sealed class RES_LuckyBagLevelProgress : IMessage
{
	public const int nMsgID = 201317642;

	private bool bSubMessageFlag;

	public int goal;

	public int count;

	public RES_LuckyBagLevelProgress() 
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
		
		length += Serializer.GetIntLength(goal);
		length += Serializer.GetIntLength(count);
		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
			stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));

		// The order must match Load: goal first, then count.
		Serializer.SaveInt(stream, goal);
		Serializer.SaveInt(stream, count);
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nMessageID = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != nMessageID)
				throw new RENVIVIAException("RES_LuckyBagLevelProgress.Load() - Invalid message identifier");
		}

		goal = Serializer.LoadInt(stream);
		count = Serializer.LoadInt(stream);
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
