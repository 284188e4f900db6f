/*
 * Adapts one field or property of a container's instance to the edit window. Reads go straight to
 * whatever instance the container's item holds at that moment, so a handle item reads the value
 * its last UpdateInstance stored.
 */
using System;
using System.Reflection;

namespace MAssist
{
    /// <summary>An edited field or property of a container's instance; the container sets it (and writes a struct back to its parent).</summary>
    public class MInstanceMemberInfoEditItem : MInstanceMemberEditItem
    {
        private MemberInfo _info;
        private MInstanceMemberContainer _container;

        public MInstanceMemberInfoEditItem(MemberInfo info, MInstanceMemberContainer container)
        {
            _info = info;
            _container = container;
            name = info.Name;
        }

        public override Type valueType
        {
            get
            {
                FieldInfo fieldInfo = _info as FieldInfo;
                // Anything that is not a FieldInfo is cast to PropertyInfo, so any other
                // MemberInfo kind throws InvalidCastException here.
                return fieldInfo != null ? fieldInfo.FieldType : ((PropertyInfo)_info).PropertyType;
            }
        }

        public override object GetValue()
        {
            FieldInfo fieldInfo = _info as FieldInfo;
            if (fieldInfo != null)
            {
                return fieldInfo.GetValue(_container.item.currentInstance);
            }
            // A static member is read with whatever currentInstance holds, which is null for an
            // item made from a Type.
            return ((PropertyInfo)_info).GetValue(_container.item.currentInstance, null);
        }

        public override void SetValue(object value)
        {
            _container.setValue(_info, value);
        }
    }
}
