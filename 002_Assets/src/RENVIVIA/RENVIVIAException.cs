using System;

namespace RENVIVIA
{
    /// <summary>RENVIVIA - a message that cannot be read, such as one with another message identifier.</summary>
    public class RENVIVIAException : Exception
    {
        /// <summary>
        /// Load throws this when the leading message identifier is not the class's nMsgID.
        /// </summary>
        public RENVIVIAException(string message) : base(message) {}
    }
}
