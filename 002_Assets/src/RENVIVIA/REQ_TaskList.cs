/*
 * Request message whose only payload is a user number. On the wire it is the big-endian message ID
 * 10400, left out when the sub-message flag is set, followed by the number as Serializer writes a
 * long. Load mirrors Save and throws RENVIVIAException on an ID mismatch before it reads the
 * number.
 */
using System;
using System.Net;
using System.IO;
using RENVIVIA;
 
namespace RENVIVIA
{
	public sealed class REQ_TaskList : IMessage
	{ 
		public const int nMsgID = 10400;
		private bool bSubMessageFlag;

		public System.Int64	userNo;

		public REQ_TaskList()
		{
			bSubMessageFlag	= false;
		}

		public override int	GetID()
		{
			return nMsgID;
		}

		public override int	GetLength()
		{
			int 	length = 0;
			if ( !bSubMessageFlag )
			{
				length	+= RENVIVIA.Translator.Serializer.GetIntLength( (int)(RENVIVIA.REQ_TaskList.nMsgID));
			}

			length	+= RENVIVIA.Translator.Serializer.GetLongLength( userNo );

			return	length;
		}

		public override void Save( BinaryWriter stream )
		{
			if ( !bSubMessageFlag )
			{
				stream.Write( IPAddress.HostToNetworkOrder( RENVIVIA.REQ_TaskList.nMsgID  ));
			}

			RENVIVIA.Translator.Serializer.SaveLong( stream, userNo );
		}

		public override void Load( BinaryReader stream )
		{
			if ( !bSubMessageFlag )
			{
				int tmpVal = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				if ( tmpVal != RENVIVIA.REQ_TaskList.nMsgID )
				{
					throw new RENVIVIAException("REQ_TaskList.Load() - Invalid message identifier");
				}
			}

			this.userNo	= RENVIVIA.Translator.Serializer.LoadLong( stream );

		}

		/// <summary>
		/// Set this before calling GetLength, Save or Load, since all three read the flag to decide
		/// whether the ID header is present.
		/// </summary>
		public override void SetSubMessageFlag( bool bSubMessageFlag )
		{
			this.bSubMessageFlag	= bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
} 
