/*
 * One task row within a task-list response: ID, name, a one-byte type, description, finished flag,
 * and progress as finishCount and finishTotal. GetLength sums the encoded size of each field, Save
 * writes the fields in declaration order and Load reads them back in that order. When the
 * sub-message flag is clear, the fields are preceded by the 4-byte message ID 10402.
 * RES_TaskList.Load also reads these seven fields itself in the same order, so any reordering here
 * must be matched there.
 */
using System;
using System.Net;
using System.IO;
using RENVIVIA;
 
namespace RENVIVIA
{
	public sealed class RES_TaskListData : IMessage
	{ 
		public const int nMsgID = 10402;
		private bool bSubMessageFlag;

		public System.Int32	id;
		public System.String name;
		public System.Byte	type;
		public System.String desc;
		public System.Boolean	isFinish;
		public System.Int32	finishCount;
		public System.Int32	finishTotal;

		public RES_TaskListData()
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
				// The header is counted with the int-length helper because Save writes it as a
				// 4-byte int.
				length	+= RENVIVIA.Translator.Serializer.GetIntLength( (int)(RENVIVIA.RES_TaskListData.nMsgID));
			}

			length	+= RENVIVIA.Translator.Serializer.GetIntLength( id );
			// Strings are sized in UTF-8, the same encoding that Save and Load use, so a name with
			// non-ASCII characters takes more bytes than it has characters.
			length	+= RENVIVIA.Translator.Serializer.GetStringLength( name, "utf-8" );
			length	+= RENVIVIA.Translator.Serializer.GetByteLength( type );
			length	+= RENVIVIA.Translator.Serializer.GetStringLength( desc, "utf-8" );
			length	+= RENVIVIA.Translator.Serializer.GetBooleanLength( isFinish );
			length	+= RENVIVIA.Translator.Serializer.GetIntLength( finishCount );
			length	+= RENVIVIA.Translator.Serializer.GetIntLength( finishTotal );

			return	length;
		}

		public override void Save( BinaryWriter stream )
		{
			if ( !bSubMessageFlag )
			{
				stream.Write( IPAddress.HostToNetworkOrder( RENVIVIA.RES_TaskListData.nMsgID  ));
			}

			RENVIVIA.Translator.Serializer.SaveInt( stream, id );
			RENVIVIA.Translator.Serializer.SaveString( stream, name, "utf-8" );
			RENVIVIA.Translator.Serializer.SaveByte( stream, type );
			RENVIVIA.Translator.Serializer.SaveString( stream, desc, "utf-8" );
			RENVIVIA.Translator.Serializer.SaveBoolean( stream, isFinish );
			RENVIVIA.Translator.Serializer.SaveInt( stream, finishCount );
			RENVIVIA.Translator.Serializer.SaveInt( stream, finishTotal );
		}

		public override void Load( BinaryReader stream )
		{
			if ( !bSubMessageFlag )
			{
				int tmpVal = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				if ( tmpVal != RENVIVIA.RES_TaskListData.nMsgID )
				{
					throw new RENVIVIAException("RES_TaskListData.Load() - Invalid message identifier");
				}
			}

			this.id	= RENVIVIA.Translator.Serializer.LoadInt( stream );
			this.name	= RENVIVIA.Translator.Serializer.LoadString( stream, "utf-8" );
			this.type	= RENVIVIA.Translator.Serializer.LoadByte( stream );
			this.desc	= RENVIVIA.Translator.Serializer.LoadString( stream, "utf-8" );
			this.isFinish	= RENVIVIA.Translator.Serializer.LoadBoolean( stream );
			this.finishCount	= RENVIVIA.Translator.Serializer.LoadInt( stream );
			this.finishTotal	= RENVIVIA.Translator.Serializer.LoadInt( stream );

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
