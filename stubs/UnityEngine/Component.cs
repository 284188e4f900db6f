// Stand-in for UnityEngine.Component (Unity engine): a part of a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject { get { return gameObjectRef; } }

        public Transform transform { get { return gameObjectRef?.transform; } }

        public override string name
        {
            get { return gameObjectRef != null ? gameObjectRef.name : base.name; }
            set { if (gameObjectRef != null) gameObjectRef.name = value; else base.name = value; }
        }

        /// <summary>
        /// Here the tag is compared as plain text, so a tag that is not defined just gives false,
        /// unlike Unity, which throws for it.
        /// </summary>
        public bool CompareTag(string tag) { return gameObject.tag == tag; }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        internal override void DestroyNow()
        {
            if (this is Transform)
            {
                gameObject.DestroyNow();
                return;
            }
            if (this is MonoBehaviour mb && gameObject.activeInHierarchy) mb.Sleep();
            DestroyComponent(false);
        }

        internal void DestroyComponent(bool withObject)
        {
            if (destroyed) return;
            if (this is MonoBehaviour mb) mb.Die();
            destroyed = true;
            if (!withObject) gameObjectRef.components.Remove(this);
        }
    }
}
