using System;

namespace MAssist
{
    /// <summary>A value that MInstanceMemberEditWindow edits: read it, set it, and its type.</summary>
    public abstract class MInstanceMemberEditItem
    {
        public string name = string.Empty;

        /// <summary>
        /// The edit window picks its control and its parser by this type.
        /// </summary>
        public abstract Type valueType { get; }

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }
}
