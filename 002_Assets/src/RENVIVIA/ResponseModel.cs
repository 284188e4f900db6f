using System;
using System.Collections.Generic;

namespace RENVIVIA
{
    /// <summary>
    /// arrStream starts as an empty list, so a response without message bodies needs no null check.
    /// </summary>
    public class ResponseModel
    {
        /// <summary>
        /// 对应RequestModel的id属性
        /// </summary>
        public String id;
        /// <summary>
        /// 错误码
        /// </summary>
        public String errorCode;
        public String errorMessage;
        public long txid;
        /// <summary>
        /// 消息体列表
        /// </summary>
        public List<byte[]> arrStream = new List<byte[]>();

    }
}
