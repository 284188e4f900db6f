// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data object outside the hierarchy;
// CreateInstance sends it Awake and OnEnable, destroying it OnDisable and OnDestroy. As in Unity, its
// constructor may not read PlayerPrefs: the exception is logged and the object is made all the same.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        [ThreadStatic] internal static bool constructing;

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)RuntimeHelpers.GetUninitializedObject(type);
            constructing = true;
            try
            {
                type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(so, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            finally
            {
                constructing = false;
            }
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
