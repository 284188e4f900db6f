/*
 * Serializes a request to claim a sticker reward, whose only payload is the reward id
 * stickerRewardId. GetLength, Save and Load share one layout: an optional network-order message
 * identifier followed by that int.
 */
using System;
namespace RENVIVIA
{
    /**
	 * 请求领取Line贴纸
	 */
    public sealed class REQ_LineStickerDownload : IMessage
    {
        public const int nMsgID = 202920522;
        /// <summary>
        /// Private and false from construction; SetSubMessageFlag(true) drops the identifier from
        /// all three layout methods at once.
        /// </summary>
        private bool bSubMessageFlag;
        //领取的奖励ID
        public Int32 stickerRewardId;

        public REQ_LineStickerDownload()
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
                // Counted only under the same condition on which Save writes it, so the reported
                // length covers the same parts Save writes.
                length += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
            }

            length += RENVIVIA.Translator.Serializer.GetIntLength(stickerRewardId);

            return length;
        }


        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder((int)nMsgID));
            }

            Translator.Serializer.SaveInt(stream, stickerRewardId);

        }


        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // Reads four raw bytes and converts them from network order before comparing; a
                // mismatch raises RENVIVIAException with those bytes already consumed.
                int sharpMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (sharpMsgID != nMsgID)
                {
                    throw new RENVIVIAException("REQ_LineStickerDownload.Load() - Invalid message identifier");
                }
            }

            stickerRewardId = Translator.Serializer.LoadInt(stream);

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
