// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data object outside the hierarchy;
// CreateInstance sends it Awake and OnEnable, destroying it OnDisable and OnDestroy.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Send("Awake");
            so.Send("OnEnable");
            return so;
        }

        void Send(string message)
        {
            MethodInfo m = PlayerLoop.FindMessage(GetType(), message, null);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            Send("OnDisable");
            Send("OnDestroy");
            base.DestroyNow();
        }
    }
}
