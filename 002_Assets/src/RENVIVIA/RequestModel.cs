using UnityEngine;
using System;

namespace RENVIVIA
{
    /// <summary>
    /// The os, major, minor and build fields are sbyte, so each holds only -128 to 127.
    /// </summary>
    public class RequestModel
    {
        /// <summary>
        /// The device identifier
        /// </summary>
        public String id;
        /// <summary>
        /// Operating System
        /// </summary>
        public sbyte os;
        /// <summary>
        /// The major
        /// </summary>
        public sbyte major;
        /// <summary>
        /// The minor
        /// </summary>
        public sbyte minor;
        /// <summary>
        /// The build
        /// </summary>
        public sbyte build;
        public string countryCode;

        public long userNo;
        public Byte[] streams;
        public long txid;
    }
}
