// Stand-in for Unity's Android bridge (Unity engine): there is no device, so the Java objects and
// classes do nothing and every call answers the default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject() {}

        internal string className;

        public void CallStatic(string methodName, params object[] args) {}
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public void Dispose() {}
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { this.className = className; }
    }
}
