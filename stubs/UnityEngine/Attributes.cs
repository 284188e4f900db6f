// Stand-in for Unity's script attributes (Unity engine).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {}

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute {}

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute {}

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// This stub drops the menu name, while Unity's AddComponentMenu keeps it in its
        /// componentMenu property.
        /// </summary>
        public AddComponentMenu(string menuName) {}
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class PropertyAttribute : Attribute {}
}

namespace UnityEngine.Internal
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExcludeFromDocsAttribute : Attribute {}
}
