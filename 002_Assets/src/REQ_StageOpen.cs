/*
 * A request carrying a long user number, an unsigned short stage number and a money-type byte
 * after the identifier. GetLength sums their sizes. Save writes them as nUserNo, nUnlockStage,
 * nOpenMoneyType, and Load reads them back in that same order once the identifier has matched.
 */
using System.IO;
using RENVIVIA.Translator;
using System.Net;

public sealed class REQ_StageOpen : RENVIVIA.IMessage
{
	public const int nMsgID = 178241530;
	bool bSubMessageFlag;
	public long nUserNo;
	/// <summary>
	/// Unsigned 16-bit, so stage values range from 0 to 65535 and go through the UShort serializer
	/// calls.
	/// </summary>
	public ushort nUnlockStage;
	public byte nOpenMoneyType;

	public REQ_StageOpen()
    {
		this.bSubMessageFlag = false;
	}

	override public int GetID() 
	{
		return REQ_StageOpen.nMsgID;
	}

	override public int GetLength() 
	{
		int nLen = 0;
		if (!bSubMessageFlag) 
		{
			nLen += Serializer.GetIntLength(REQ_StageOpen.nMsgID);
		}

		nLen += Serializer.GetLongLength( nUserNo );
		nLen += Serializer.GetUShortLength( nUnlockStage );
		nLen += Serializer.GetByteLength( nOpenMoneyType );

		return nLen;
	}

	override public void Save(BinaryWriter stream) 
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(REQ_StageOpen.nMsgID));
		}
		
		Serializer.SaveLong( stream, nUserNo );
		Serializer.SaveUShort( stream, nUnlockStage );
		Serializer.SaveByte( stream, nOpenMoneyType );
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// The identifier is read as a raw Int32 and swapped from network order, mirroring the
			// swap in Save. A wrong identifier throws before any field is read.
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != REQ_StageOpen.nMsgID) 
			{
				throw new RENVIVIA.RENVIVIAException("REQ_StageOpen.Load() - Invalid message identifier");
			}
		}
		nUserNo = Serializer.LoadLong( stream ); 
		nUnlockStage = Serializer.LoadUShort( stream ); 
		nOpenMoneyType = Serializer.LoadByte( stream ); 
	}

	override public void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	override public bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
