/*
 * Serializes the reply to a feed request. After an optional message identifier comes nErrCode, and
 * only when it is zero do the pet details follow: pet_id, feed_times, the two wait times and
 * feed_add_hp. GetLength, Save and Load all branch on nErrCode the same way, so with a nonzero
 * code the message ends right after the code.
 */
namespace RENVIVIA
{
    /**
	 * 回应宠物喂养协议
	 */
    public sealed class RES_FeedPet : IMessage
    {
        public const int nMsgID = 10831;
        /// <summary>
        /// When true, the identifier is neither counted, written nor expected, and the message
        /// starts with nErrCode.
        /// </summary>
        private bool bSubMessageFlag;
        public int nErrCode;
        public short pet_id;
        public byte feed_times;
        public int feed_wait_time;
        public int feed_max_wait_time;
        public short feed_add_hp;

        public RES_FeedPet()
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

            length += RENVIVIA.Translator.Serializer.GetIntLength(nErrCode);
            // Example: with nErrCode 3, the length is just the identifier plus the error code, and
            // the five detail fields are not counted even if they are set.
            if (nErrCode == 0)
            {
                length += RENVIVIA.Translator.Serializer.GetShortLength(pet_id);
                length += RENVIVIA.Translator.Serializer.GetByteLength(feed_times);
                length += RENVIVIA.Translator.Serializer.GetIntLength(feed_wait_time);
                length += RENVIVIA.Translator.Serializer.GetIntLength(feed_max_wait_time);
                length += RENVIVIA.Translator.Serializer.GetShortLength(feed_add_hp);
            }
            
            return length;
        }


        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder((int)nMsgID));
            }

            Translator.Serializer.SaveInt(stream, nErrCode);
            // A nonzero code writes nothing further, so leftover detail values on this object do
            // not reach the stream.
            if (nErrCode == 0)
            {
                Translator.Serializer.SaveShort(stream, pet_id);
                Translator.Serializer.SaveByte(stream, feed_times);
                Translator.Serializer.SaveInt(stream, feed_wait_time);
                Translator.Serializer.SaveInt(stream, feed_max_wait_time);
                Translator.Serializer.SaveShort(stream, feed_add_hp);
            }

        }


        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int sharpMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (sharpMsgID != nMsgID)
                {
                    throw new RENVIVIAException("RES_FeedPet.Load() - Invalid message identifier");
                }
            }

            nErrCode = Translator.Serializer.LoadInt(stream);
            // On a nonzero code the detail fields are not read and keep whatever values this
            // instance held before, so they are meaningful only when nErrCode is zero.
            if (nErrCode == 0)
            {
                pet_id = Translator.Serializer.LoadShort(stream);
                // feed_times is a single byte, so it holds 0 to 255.
                feed_times = Translator.Serializer.LoadByte(stream);
                feed_wait_time = Translator.Serializer.LoadInt(stream);
                feed_max_wait_time = Translator.Serializer.LoadInt(stream);
                feed_add_hp = Translator.Serializer.LoadShort(stream);
            }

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
