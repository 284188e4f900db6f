/*
 * Response message with an error code field and a list of Reward entries preceded by a one-byte
 * count. Save writes the count and then each Reward through Serializer.SaveMessage, while Load
 * reads each entry as two unsigned ints, a reward type and an amount. The two sides line up only
 * if SaveMessage writes a Reward as those same two values. None of the three methods encodes the
 * error field; it exists only in memory.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
 
namespace RENVIVIA
{
	public sealed class RES_GetTaskReward : IMessage
	{ 
		public const int nMsgID = 10411;
		private bool bSubMessageFlag;

		public System.Int32	error;
		/// <summary>
		/// Must equal packsDatalst.Count. Save writes this byte and then every list entry, while
		/// Load reads exactly this many entries, from 0 to 255.
		/// </summary>
		public System.Byte	lstCount;
		public List<Reward> packsDatalst = new List<Reward>();

		public RES_GetTaskReward()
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
				length	+= RENVIVIA.Translator.Serializer.GetIntLength( (int)(RENVIVIA.RES_GetTaskReward.nMsgID));
			}

			length	+= RENVIVIA.Translator.Serializer.GetByteLength( lstCount);
			for (int i = 0; i < packsDatalst.Count ; i++ )
			{
				length += RENVIVIA.Translator.Serializer.GetMessageLength(packsDatalst[i]);
			}

			return	length;
		}

		public override void Save( BinaryWriter stream )
		{
			if ( !bSubMessageFlag )
			{
				stream.Write( IPAddress.HostToNetworkOrder( RENVIVIA.RES_GetTaskReward.nMsgID  ));
			}

			RENVIVIA.Translator.Serializer.SaveByte( stream, lstCount );
			foreach ( IMessage item in this.packsDatalst )
			{
				RENVIVIA.Translator.Serializer.SaveMessage( stream, item );
			}
		}

		public override void Load( BinaryReader stream )
		{
			if ( !bSubMessageFlag )
			{
				int tmpVal = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				if ( tmpVal != RENVIVIA.RES_GetTaskReward.nMsgID )
				{
					throw new RENVIVIAException("RES_GetTaskReward.Load() - Invalid message identifier");
				}
			}

			this.lstCount	= RENVIVIA.Translator.Serializer.LoadByte( stream );
			for ( int i = 0; i < lstCount; i++ )
			{
				Reward aryElement = new Reward();
				// The unsigned value is cast to the enum without any range check.
				aryElement.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadUInt(stream);
				aryElement.rewardAmount = RENVIVIA.Translator.Serializer.LoadUInt(stream);
				packsDatalst.Add(aryElement);
			}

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
