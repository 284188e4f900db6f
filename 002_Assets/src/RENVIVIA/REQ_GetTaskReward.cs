/*
 * Request message with a user number and a one-byte reward count, written after the message ID
 * 10410 unless the sub-message flag is set. GetLength, Save and Load walk the same two fields in
 * the same order, and Load rejects a stream whose leading ID differs.
 */
using System;
using System.Net;
using System.IO;
using RENVIVIA;
 
namespace RENVIVIA
{
	public sealed class REQ_GetTaskReward : IMessage
	{ 
		public const int nMsgID = 10410;
		private bool bSubMessageFlag;

		public System.Int64	userNo;
		/// <summary>
		/// Stored in a byte, so the count sent ranges from 0 to 255. A caller holding an int must
		/// narrow it with an explicit cast before assigning it here.
		/// </summary>
		public System.Byte	taskRewardCount;

		public REQ_GetTaskReward()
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
				length	+= RENVIVIA.Translator.Serializer.GetIntLength( (int)(RENVIVIA.REQ_GetTaskReward.nMsgID));
			}

			length	+= RENVIVIA.Translator.Serializer.GetLongLength( userNo );
			length	+= RENVIVIA.Translator.Serializer.GetByteLength( taskRewardCount );

			return	length;
		}

		public override void Save( BinaryWriter stream )
		{
			if ( !bSubMessageFlag )
			{
				stream.Write( IPAddress.HostToNetworkOrder( RENVIVIA.REQ_GetTaskReward.nMsgID  ));
			}

			RENVIVIA.Translator.Serializer.SaveLong( stream, userNo );
			RENVIVIA.Translator.Serializer.SaveByte( stream, taskRewardCount );
		}

		public override void Load( BinaryReader stream )
		{
			if ( !bSubMessageFlag )
			{
				int tmpVal = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				if ( tmpVal != RENVIVIA.REQ_GetTaskReward.nMsgID )
				{
					throw new RENVIVIAException("REQ_GetTaskReward.Load() - Invalid message identifier");
				}
			}

			this.userNo	= RENVIVIA.Translator.Serializer.LoadLong( stream );
			this.taskRewardCount	= RENVIVIA.Translator.Serializer.LoadByte( stream );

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
