/*
 * Captures, when built, what the inspector needs to know about one field or property: whether the
 * field or the property's getter is public, whether it can be set, and whether its type is basic
 * or a value type. On each Update it reads the value from the owning MInstanceItem's current
 * instance into valueObj and a display string. A read that throws leaves valueObj null and puts
 * the exception's type name in brackets into valueStr.
 */
using System;
using System.Reflection;

namespace MAssist
{
    /// <summary>One field or property listed by an MInstanceMemberContainer, with its value as last read.</summary>
    public class InstanceMemberContainerItemData
    {
        public MemberInfo info;
        public MemberTypes memberType;
        public object valueObj;
        public string valueStr = "null";
        public bool isPublic;
        public bool isBasicType;
        public bool isValueType;
        public bool CanWrite;

        private MInstanceItem _item;

        public InstanceMemberContainerItemData(MInstanceItem item, MemberInfo info, MemberTypes memberType)
        {
            _item = item;
            this.info = info;
            this.memberType = memberType;

            Type valueType;
            if (memberType == MemberTypes.Field)
            {
                FieldInfo fieldInfo = (FieldInfo)info;
                valueType = fieldInfo.FieldType;
                isPublic = fieldInfo.IsPublic;
                // A readonly field or a constant counts as not writable; a constant field has
                // IsLiteral set.
                CanWrite = !fieldInfo.IsInitOnly && !fieldInfo.IsLiteral;
            }
            else
            {
                PropertyInfo propertyInfo = (PropertyInfo)info;
                MethodInfo getter = propertyInfo.GetGetMethod(true);
                valueType = propertyInfo.PropertyType;
                // A property counts as public only by its getter, even though a private getter is
                // also found here; a property with no getter is never public.
                isPublic = getter != null && getter.IsPublic;
                CanWrite = propertyInfo.CanWrite && propertyInfo.GetSetMethod(true) != null;
            }
            isBasicType = valueType.isBasicType();
            isValueType = valueType.IsValueType;
        }

        /// <summary>Reads the member's value from the item's current instance.</summary>
        public void Update()
        {
            try
            {
                if (memberType == MemberTypes.Field)
                {
                    valueObj = ((FieldInfo)info).GetValue(_item.currentInstance);
                }
                else
                {
                    PropertyInfo propertyInfo = (PropertyInfo)info;
                    valueObj = propertyInfo.CanRead ? propertyInfo.GetValue(_item.currentInstance, null) : null;
                }
                valueStr = valueObj == null ? "null" : valueObj.ToString();
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown inside a getter in
                // TargetInvocationException, so the inner one is named instead, e.g.
                // "(NullReferenceException)" rather than "(TargetInvocationException)".
                Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                valueObj = null;
                valueStr = "(" + cause.GetType().Name + ")";
            }
        }
    }
}
