/*
 * Turns two request/response pairs into bytes and back: each request carries a version string, and
 * each response carries one or three strings. Each class writes an optional header holding its
 * message id as a big-endian int, then its strings in a fixed order through Translator.Serializer.
 * Load reads them in that same order and throws if the header id differs. The sub-message flag
 * drops the header from GetLength, Save and Load together, so a message embedded in another
 * carries only its body.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace RENVIVIA
{
    public sealed class REQ_GetConnectedUrl : IMessage
    {
        public const int nMsgID = 10450;
        /// <summary>
        /// When true the four-byte id header is left out; sender and receiver must agree on it, or
        /// Load reads string bytes as the id.
        /// </summary>
        private bool bSubMessageFlag;

        public string version;

        public REQ_GetConnectedUrl()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        /// <summary>
        /// Must equal the bytes Save writes: 4 for the header when present, plus whatever
        /// Serializer reports for the version string.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;

            if (!bSubMessageFlag)
                nLength += sizeof(int);        //	nMsgID
            nLength += Translator.Serializer.GetStringLength(version, "utf-8");
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                // HostToNetworkOrder puts the id in big-endian order and Load undoes it with
                // NetworkToHostOrder, so both ends agree on its bytes whatever the machine's
                // order.
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Translator.Serializer.SaveString(stream, version, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // A different id means the stream holds another message, and the exception stops
                // the load before version is read.
                if (nMessageID != nMsgID)
                    throw new RENVIVIAException("REQ_GetConnectedUrl.Load() - Invalid message identifier");
            }
            version = Translator.Serializer.LoadString(stream, "utf-8");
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

    public sealed class RES_GetConnectedUrl : IMessage
    {
        public const int nMsgID = 10451;
        private bool bSubMessageFlag;

        public string url;

        public Dictionary<UInt32, UInt32> inventory = new Dictionary<UInt32, UInt32>();

        public RES_GetConnectedUrl()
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
            nLength += Translator.Serializer.GetStringLength(url, "utf-8");
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Translator.Serializer.SaveString(stream, url, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                    throw new RENVIVIAException("RES_GetConnectedUrl.Load() - Invalid message identifier");
            }
            url = Translator.Serializer.LoadString(stream, "utf-8");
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

    /// <summary>
    /// Same body layout as REQ_GetConnectedUrl; only the id 10700 in the header tells the two
    /// apart.
    /// </summary>
    public sealed class REQ_GetConnectedUrl_V236 : IMessage
    {
        public const int nMsgID = 10700;
        private bool bSubMessageFlag;

        public string version;

        public REQ_GetConnectedUrl_V236()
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
            nLength += Translator.Serializer.GetStringLength(version, "utf-8");
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Translator.Serializer.SaveString(stream, version, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                    throw new RENVIVIAException("REQ_GetConnectedUrl_V236.Load() - Invalid message identifier");
            }
            version = Translator.Serializer.LoadString(stream, "utf-8");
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

    /// <summary>
    /// Paired by id with REQ_GetConnectedUrl_V236; its body holds three strings where
    /// RES_GetConnectedUrl holds one.
    /// </summary>
    public sealed class RES_GetConnectedUrl_V236 : IMessage
    {
        public const int nMsgID = 10701;
        private bool bSubMessageFlag;

        public string url;
        public string sharePoorUrl;
        public string luaVersion;
        public int errCode;
        public RES_GetConnectedUrl_V236()
        {
            bSubMessageFlag = false;
            errCode = 0;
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
            // The three string sizes are summed in the order Save writes and Load reads them (url,
            // sharePoorUrl, luaVersion); reordering them in Save or Load alone shifts every later
            // field.
            nLength += Translator.Serializer.GetStringLength(url, "utf-8");
            nLength += Translator.Serializer.GetStringLength(sharePoorUrl, "utf-8");
            nLength += Translator.Serializer.GetStringLength(luaVersion, "utf-8");
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Translator.Serializer.SaveString(stream, url, "utf-8");
            Translator.Serializer.SaveString(stream, sharePoorUrl, "utf-8");
            Translator.Serializer.SaveString(stream, luaVersion, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                    throw new RENVIVIAException("RES_GetConnectedUrl_V236.Load() - Invalid message identifier");
            }
            // A standalone stream holding RES_GetConnectedUrl never reaches here, because its id
            // 10451 fails the 10701 check first.
            url = Translator.Serializer.LoadString(stream, "utf-8");
            sharePoorUrl = Translator.Serializer.LoadString(stream, "utf-8");
            luaVersion = Translator.Serializer.LoadString(stream, "utf-8");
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
