/*
 * Serializes a server timestamp reply holding one Int64, serverTimeStamp. Save writes an optional
 * network-order identifier and then the long. Load checks the identifier and reads the long back,
 * and GetLength sums the same two parts.
 */
using System;
namespace RENVIVIA
{
    /**
	 * 回应服务器时间戳
	 */
    public sealed class RES_TimeSync : IMessage
    {
        public const int nMsgID = 255162090;
        /// <summary>
        /// When true, the message is just the timestamp with no identifier before it.
        /// </summary>
        private bool bSubMessageFlag;
        //服务器时间戳
        public Int64 serverTimeStamp;

        public RES_TimeSync()
        {
            bSubMessageFlag = false;
        }

        #region IMessage 成员

        public override int GetID()
        {
            return nMsgID;
        }

        public override int GetLength()
        {
            int length = 0;
            if (!bSubMessageFlag)
            {
                length += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
            }

            length += RENVIVIA.Translator.Serializer.GetLongLength(serverTimeStamp);

            return length;
        }


        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder((int)nMsgID));
            }

            // The timestamp is passed on as a raw Int64; this class applies no unit or time zone
            // conversion.
            Translator.Serializer.SaveLong(stream, serverTimeStamp);

        }


        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int sharpMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (sharpMsgID != nMsgID)
                {
                    throw new RENVIVIAException("RES_TimeSync.Load() - Invalid message identifier");
                }
            }

            // The identifier check above must pass first; a mismatch throws before serverTimeStamp
            // is touched.
            serverTimeStamp = Translator.Serializer.LoadLong(stream);

        }

        #endregion

        #region Sub protocol compatible functions

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }

        #endregion

    }
}
