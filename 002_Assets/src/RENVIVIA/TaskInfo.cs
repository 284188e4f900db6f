/*
 * One task entry inside a day-task response: ID, name, completion flag and progress, reward type
 * and amount, an active value and a forward ID. GetLength, Save and Load process the nine fields
 * in one fixed order, preceded by the 4-byte big-endian message ID 10432 unless the sub-message
 * flag is set. RES_DayTaskList creates one instance for each counted entry and fills it through
 * Serializer.LoadMessage.
 */
using System;
using System.Net;
using System.IO;
using RENVIVIA;
 
namespace RENVIVIA
{
	public sealed class TaskInfo : IMessage
	{ 
		public const int nMsgID = 10432;
		private bool bSubMessageFlag;

		public System.Int32	id;
		public System.String name;
		public System.Boolean	isCompleted;
		public System.Int32	completeNumber;
		public System.Int32	completeTotalNum;
		/// <summary>
		/// Held as a plain int, unlike ActiveReward's enum-typed reward type, though both are
		/// written with SaveInt.
		/// </summary>
		public System.Int32	rewardType;
		public System.Int32	rewardAmount;
		/// <summary>
		/// A 16-bit value saved with SaveShort. The other numeric fields here are 32-bit.
		/// </summary>
		public System.Int16	active;
		public System.Int32	forwardId;

		public TaskInfo()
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
				length	+= RENVIVIA.Translator.Serializer.GetIntLength( (int)(RENVIVIA.TaskInfo.nMsgID));
			}

			length	+= RENVIVIA.Translator.Serializer.GetIntLength( id );
			length	+= RENVIVIA.Translator.Serializer.GetStringLength( name, "utf-8" );
			length	+= RENVIVIA.Translator.Serializer.GetBooleanLength( isCompleted );
			length	+= RENVIVIA.Translator.Serializer.GetIntLength( completeNumber );
			length	+= RENVIVIA.Translator.Serializer.GetIntLength( completeTotalNum );
			length	+= RENVIVIA.Translator.Serializer.GetIntLength( rewardType );
			length	+= RENVIVIA.Translator.Serializer.GetIntLength( rewardAmount );
			length	+= RENVIVIA.Translator.Serializer.GetShortLength( active );
			length	+= RENVIVIA.Translator.Serializer.GetIntLength( forwardId );

			return	length;
		}

		public override void Save( BinaryWriter stream )
		{
			if ( !bSubMessageFlag )
			{
				stream.Write( IPAddress.HostToNetworkOrder( RENVIVIA.TaskInfo.nMsgID  ));
			}

			RENVIVIA.Translator.Serializer.SaveInt( stream, id );
			RENVIVIA.Translator.Serializer.SaveString( stream, name, "utf-8" );
			RENVIVIA.Translator.Serializer.SaveBoolean( stream, isCompleted );
			RENVIVIA.Translator.Serializer.SaveInt( stream, completeNumber );
			RENVIVIA.Translator.Serializer.SaveInt( stream, completeTotalNum );
			RENVIVIA.Translator.Serializer.SaveInt( stream, rewardType );
			RENVIVIA.Translator.Serializer.SaveInt( stream, rewardAmount );
			// The short sits between the amount and forwardId, and Load reads it at the same
			// point. Moving a field in one method without the other shifts every later read.
			RENVIVIA.Translator.Serializer.SaveShort( stream, active );
			RENVIVIA.Translator.Serializer.SaveInt( stream, forwardId );
		}

		public override void Load( BinaryReader stream )
		{
			if ( !bSubMessageFlag )
			{
				// Only this header check can reject a mismatched stream. The field values
				// themselves are taken as read.
				int tmpVal = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				if ( tmpVal != RENVIVIA.TaskInfo.nMsgID )
				{
					throw new RENVIVIAException("TaskInfo.Load() - Invalid message identifier");
				}
			}

			this.id	= RENVIVIA.Translator.Serializer.LoadInt( stream );
			this.name	= RENVIVIA.Translator.Serializer.LoadString( stream, "utf-8" );
			this.isCompleted	= RENVIVIA.Translator.Serializer.LoadBoolean( stream );
			this.completeNumber	= RENVIVIA.Translator.Serializer.LoadInt( stream );
			this.completeTotalNum	= RENVIVIA.Translator.Serializer.LoadInt( stream );
			this.rewardType	= RENVIVIA.Translator.Serializer.LoadInt( stream );
			this.rewardAmount	= RENVIVIA.Translator.Serializer.LoadInt( stream );
			this.active	= RENVIVIA.Translator.Serializer.LoadShort( stream );
			this.forwardId	= RENVIVIA.Translator.Serializer.LoadInt( stream );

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
