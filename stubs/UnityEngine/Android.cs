// Stand-in for Unity's Android bridge (Unity engine): there is no device, so the Java objects and
// classes do nothing and every call answers the default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        internal AndroidJavaObject() {}

        internal string className;

        public void Call(string methodName, params object[] args) {}
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) {}
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public void Set<T>(string fieldName, T val) {}
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() {}
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { this.className = className; }
    }
}
