/*
 * Serializes a request carrying one game user id string and a response carrying a list of
 * RegionUserInfoBean entries. Both use the header pattern of this namespace: an optional
 * big-endian message id, then the body. The response writes a one-byte count followed by each
 * bean's own bytes. Load rebuilds the list by creating one bean per count and letting it read
 * itself, so the bean's Save and Load must stay mirror images.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace RENVIVIA
{
    public sealed class REQ_RegionUserInfoList : IMessage
    {
        public const int nMsgID = 11100;
        private bool bSubMessageFlag;

        public string game_uid;

        public REQ_RegionUserInfoList()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override int GetLength()
        {
            int nLength = 0;

            if (!bSubMessageFlag)
                nLength += sizeof(int);        //	nMsgID
            nLength += Translator.Serializer.GetStringLength(game_uid, "utf-8");
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Translator.Serializer.SaveString(stream, game_uid, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                    throw new RENVIVIAException("REQ_RegionUserInfoList.Load() - Invalid message identifier");
            }

            game_uid = Translator.Serializer.LoadString(stream, "utf-8");
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    public sealed class RES_RegionUserInfoList : IMessage
    {
        public const int nMsgID = 11101;
        private bool bSubMessageFlag;

        /// <summary>
        /// Set by Load from the stream, while Save writes userList.Count instead; code that edits
        /// userList directly leaves this field unchanged.
        /// </summary>
        public byte listCount;
        public List<RegionUserInfoBean> userList = new List<RegionUserInfoBean>();

        public RES_RegionUserInfoList()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override int GetLength()
        {
            int nLength = 0;

            if (!bSubMessageFlag)
                nLength += sizeof(int);        //	nMsgID
            // Adds the size of the one-byte count, then each bean's self-reported length, so an
            // empty list costs only the header and this byte.
            nLength += Translator.Serializer.GetByteLength(listCount); //用户信息的个数

            if (userList.Count > 0)
            {
                for (int i = 0; i < userList.Count; i++)
                {
                    nLength += userList[i].GetLength();
                }
            }

            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            // The count is a single byte, so userList must hold at most 255 entries for Load to
            // read back every bean Save writes.
            Translator.Serializer.SaveByte(stream, (byte)userList.Count);
            for (int i = 0; i < userList.Count; i++)
            {
                userList[i].Save(stream);
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                    throw new RENVIVIAException("RES_RegionUserInfoList.Load() - Invalid message identifier");
            }

            // Cleared first so that loading into a reused response replaces earlier entries
            // instead of appending to them.
            userList.Clear();

            listCount = Translator.Serializer.LoadByte(stream);
            // A count of 0 leaves userList empty; a count of 3 creates, loads and adds three beans
            // in stream order.
            for (int i = 0; i < listCount; i++)
            {
                RegionUserInfoBean regionUserInfoBean = new RegionUserInfoBean();
                regionUserInfoBean.Load(stream);
                userList.Add(regionUserInfoBean);
            }
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }
}
