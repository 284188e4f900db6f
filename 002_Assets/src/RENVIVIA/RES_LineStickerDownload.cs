/*
 * Serializes the reply to a sticker reward claim, which carries a result code and a download
 * address. After an optional network-order identifier, Save writes resultCode as an int and
 * downloadUrl as a string in UTF-8. Load reads them in that order, and GetLength sums the same
 * parts using the same encoding name.
 */
using System;
namespace RENVIVIA
{
    /**
	 * 回应领取Line贴纸
	 */
    public sealed class RES_LineStickerDownload : IMessage
    {
        public const int nMsgID = 260231914;
        /// <summary>
        /// Set through SetSubMessageFlag; when true, all three layout methods skip the identifier.
        /// </summary>
        private bool bSubMessageFlag;
        //回应结果
        public Int32 resultCode;
        //下载地址
        public string downloadUrl;

        public RES_LineStickerDownload()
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

            length += RENVIVIA.Translator.Serializer.GetIntLength(resultCode);
            // Passes the same "utf-8" name as Save, so the measured size refers to the encoding
            // Save uses.
            length += RENVIVIA.Translator.Serializer.GetStringLength(downloadUrl, "utf-8");

            return length;
        }


        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder((int)nMsgID));
            }

            Translator.Serializer.SaveInt(stream, resultCode);
            Translator.Serializer.SaveString(stream, downloadUrl, "utf-8");

        }


        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // A mismatched identifier raises RENVIVIAException after its four bytes have been
                // read.
                int sharpMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (sharpMsgID != nMsgID)
                {
                    throw new RENVIVIAException("RES_LineStickerDownload.Load() - Invalid message identifier");
                }
            }

            resultCode = Translator.Serializer.LoadInt(stream);
            // Both fields are read whatever resultCode holds; no part of this layout depends on
            // it.
            downloadUrl = Translator.Serializer.LoadString(stream, "utf-8");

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
