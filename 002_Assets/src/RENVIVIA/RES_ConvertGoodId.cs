/*
 * Serializes a reply holding a single goods id string. While the sub-message flag is clear, the
 * string follows a big-endian message id that Load verifies.
 */
using System.IO;
using System.Net;
using RENVIVIA.Translator;
namespace RENVIVIA { 
public sealed class RES_ConvertGoodId : IMessage
{
	public const int nMsgID = 11300;
	private bool bSubMessageFlag; 

	/// <summary>
	/// Starting at string.Empty means GetLength and Save on a fresh instance get an empty string
	/// rather than null.
	/// </summary>
	public string goodsId = string.Empty;

	public RES_ConvertGoodId() 
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nSize = 0;
		if (!bSubMessageFlag)
		{
			nSize += Serializer.GetIntLength(nMsgID);
		}
				
		nSize += Serializer.GetStringLength(goodsId);
		return nSize;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}
				
		Serializer.SaveString(stream, goodsId);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMessageID != nMsgID)
			{
				throw new RENVIVIAException("RES_ConvertGoodId.Load() - Invalid message identifier");
			}
		}
		goodsId = Serializer.LoadString(stream);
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
}
