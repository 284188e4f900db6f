using System;

namespace MAssist
{
    /// <summary>An edited value reached through a getter and a setter (an element of an array, a list or a dictionary).</summary>
    public class MInstanceMemberRefEditItem<T> : MInstanceMemberEditItem
    {
        private Func<T> _getter;
        private Action<T> _setter;

        public MInstanceMemberRefEditItem(Func<T> getter, Action<T> setter, string name)
        {
            _getter = getter;
            _setter = setter;
            this.name = name;
        }

        public override Type valueType
        {
            // typeof(T), not the type of the value held: with T as object the window finds no
            // editor.
            get { return typeof(T); }
        }

        public override object GetValue()
        {
            return _getter();
        }

        public override void SetValue(object value)
        {
            // A value that is not a T throws here; the edit window shows the message.
            _setter((T)value);
        }
    }
}
