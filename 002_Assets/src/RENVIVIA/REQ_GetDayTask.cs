/*
 * Request message carrying a user number, a one-byte reward type and a task ID. Save, Load and
 * GetLength handle the fields in one fixed order (long, byte, int), preceded by the message ID
 * 10440 unless the sub-message flag is set. The three methods must stay in step for the reader and
 * writer to agree.
 */
using System;
using System.Net;
using System.IO;
using RENVIVIA;
 
namespace RENVIVIA
{
	public sealed class REQ_GetDayTask : IMessage
	{ 
		public const int nMsgID = 10440;
		private bool bSubMessageFlag;

		public System.Int64	userNo;
		/// <summary>
		/// Unlike the enum-typed reward type in ActiveReward, this one travels as a single byte, so
		/// only values 0 to 255 can be sent.
		/// </summary>
		public System.Byte rewardType;
		public System.Int32	taskId;

		public REQ_GetDayTask()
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
				length	+= RENVIVIA.Translator.Serializer.GetIntLength( (int)(RENVIVIA.REQ_GetDayTask.nMsgID));
			}

			length	+= RENVIVIA.Translator.Serializer.GetLongLength( userNo );
			length	+= RENVIVIA.Translator.Serializer.GetByteLength( rewardType );
			length	+= RENVIVIA.Translator.Serializer.GetIntLength( taskId );

			return	length;
		}

		public override void Save( BinaryWriter stream )
		{
			if ( !bSubMessageFlag )
			{
				stream.Write( IPAddress.HostToNetworkOrder( RENVIVIA.REQ_GetDayTask.nMsgID  ));
			}

			RENVIVIA.Translator.Serializer.SaveLong( stream, userNo );
			RENVIVIA.Translator.Serializer.SaveByte( stream, rewardType );
			RENVIVIA.Translator.Serializer.SaveInt( stream, taskId );
		}

		public override void Load( BinaryReader stream )
		{
			if ( !bSubMessageFlag )
			{
				int tmpVal = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				// The ID is compared after converting it back from network order. Any other value,
				// including the ID of another message type, stops the load.
				if ( tmpVal != RENVIVIA.REQ_GetDayTask.nMsgID )
				{
					throw new RENVIVIAException("REQ_GetDayTask.Load() - Invalid message identifier");
				}
			}

			this.userNo	= RENVIVIA.Translator.Serializer.LoadLong( stream );
			this.rewardType	= RENVIVIA.Translator.Serializer.LoadByte( stream );
			this.taskId	= RENVIVIA.Translator.Serializer.LoadInt( stream );

		}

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
