/*
 * Base for binary-serialized messages: each subclass supplies its ID, its byte length, how it
 * writes to a BinaryWriter and reads from a BinaryReader, and a sub-message flag. GetName works
 * out the runtime class name once and caches it.
 */
using System.IO;
using System.Net.Sockets;

namespace RENVIVIA
{
    public abstract class IMessage
    {
        private string mName;

        protected IMessage()
        {
            mName = string.Empty;
        }

        public abstract int GetID();

        public abstract int GetLength();

        public abstract void Save(BinaryWriter Stream);

        public abstract void Load(BinaryReader Stream);

        public string GetName()
        {
            if (mName == string.Empty)
                mName = GetType().Name;
            return mName;
        }

        public abstract void SetSubMessageFlag(bool bSubMsgFlag);

        public abstract bool GetSubMessageFlag();
    }
}
