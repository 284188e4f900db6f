using System;
using System.Collections;
using System.Reflection;

namespace MAssist
{
    /// <summary>
    /// What an MInstanceMemberContainer shows: an object, the static members of a class (made from
    /// a Type), or a value reached through a field or property of another item's instance (a
    /// handle, read anew on each UpdateInstance, as a struct is only a copy).
    /// </summary>
    public class MInstanceItem
    {
        public enum InstanceItemType
        {
            INSTANCE,
            HANDLE_FIELD,
            HANDLE_PROPERTY_EDITABLE,
            HANDLE_PROPERTY_READ_ONLY,
            INSTNCE_WITH_INDEX,
            INSTNCE_WITH_KEY
        }

        /// <summary>
        /// GetObjectType never gives CLASS; only CreateWithInstance sets it, for a Type.
        /// </summary>
        public enum ObjectType
        {
            CLASS,
            OBJECT,
            ARRAY,
            LIST,
            DICTIONARY
        }

        /// <summary>Which members the inspector lists.</summary>
        public class InstanceWindowStyle
        {
            public bool visiblePublic = true;
            public bool visiblePrivate = true;
            public bool visibleDeclareOnly = false;
        }

        public InstanceItemType instanceItemType = InstanceItemType.INSTANCE;
        public ObjectType objectType = ObjectType.OBJECT;
        /// <summary>
        /// For a handle this follows the value read last; objectType stays as it was at creation.
        /// </summary>
        public ObjectType currentObjectType = ObjectType.OBJECT;
        public object currentInstance;
        // type of the value reached through the handle: the value's own type, the member's type while it is null
        public Type handleInstanceType;
        public MInstanceMemberContainer parentMemberContainer;
        public MemberInfo parentMemberInfo;
        public int instanceIndex;
        public object instanceKey;
        public InstanceWindowStyle instanceWindowStyle = new InstanceWindowStyle();

        private Type _instanceType;

        public Type currentInstanceType
        {
            get { return instanceItemType.isHandle() ? handleInstanceType : _instanceType; }
        }

        public bool isDestroyed
        {
            get
            {
                // The check climbs the whole parent chain, so a child of a destroyed item counts
                // as destroyed too.
                if (parentMemberContainer != null && parentMemberContainer.item.isDestroyed)
                {
                    return true;
                }
                // a destroyed Unity object is still referenced here but equals null
                return currentInstance != null && MUtilUnity.IsNullOrDestroyed(currentInstance);
            }
        }

        /// <summary>An item of that object; a Type gives the static members of that class.</summary>
        public static MInstanceItem CreateWithInstance(object instance)
        {
            if (instance == null)
            {
                // Null has nothing to show, so it throws rather than make an empty item.
                throw new ArgumentNullException("instance");
            }
            MInstanceItem item = new MInstanceItem();
            item.instanceItemType = InstanceItemType.INSTANCE;
            // A Type gives no instance: currentInstance stays null and only static members can be
            // read.
            Type classType = instance as Type;
            if (classType != null)
            {
                item._instanceType = classType;
                item.objectType = ObjectType.CLASS;
            }
            else
            {
                item.currentInstance = instance;
                item._instanceType = instance.GetType();
                item.objectType = GetObjectType(item._instanceType);
            }
            item.currentObjectType = item.objectType;
            return item;
        }

        /// <summary>An item of the value of that field or property of the parent container's instance.</summary>
        public static MInstanceItem CreateWithMemberInfo(MemberInfo info, object parentInstance, MInstanceMemberContainer parentMemberContainer)
        {
            MInstanceItem item = new MInstanceItem();
            PropertyInfo propertyInfo = info as PropertyInfo;
            if (propertyInfo == null)
            {
                item.instanceItemType = InstanceItemType.HANDLE_FIELD;
            }
            else if (propertyInfo.CanWrite && propertyInfo.GetSetMethod(true) != null)
            {
                item.instanceItemType = InstanceItemType.HANDLE_PROPERTY_EDITABLE;
            }
            else
            {
                item.instanceItemType = InstanceItemType.HANDLE_PROPERTY_READ_ONLY;
            }
            item.parentMemberInfo = info;
            item.parentMemberContainer = parentMemberContainer;
            // The same InstanceWindowStyle object is shared, so a change of visibility here
            // changes the parent's too.
            item.instanceWindowStyle = parentMemberContainer.item.instanceWindowStyle;
            // Must come before objectType is set, as it fills currentObjectType.
            item.readHandle(parentInstance);
            item.objectType = item.currentObjectType;
            return item;
        }

        /// <summary>A handle reads its value again from the parent's current instance.</summary>
        public void UpdateInstance()
        {
            // Other kinds keep the instance they were made with.
            if (instanceItemType.isHandle() && parentMemberContainer != null)
            {
                readHandle(parentMemberContainer.item.currentInstance);
            }
        }

        void readHandle(object parentInstance)
        {
            FieldInfo fieldInfo = parentMemberInfo as FieldInfo;
            PropertyInfo propertyInfo = parentMemberInfo as PropertyInfo;
            // parentMemberInfo must be a field or a property.
            Type memberType = fieldInfo != null ? fieldInfo.FieldType : propertyInfo.PropertyType;
            try
            {
                // A static member ignores parentInstance, so a class item's null instance still
                // reads static members.
                currentInstance = fieldInfo != null ? fieldInfo.GetValue(parentInstance) : propertyInfo.GetValue(parentInstance, null);
            }
            catch (Exception)
            {
                // A throwing getter or a parent of the wrong type gives null instead of an
                // exception.
                currentInstance = null;
            }
            // Example: a field typed object that holds a List<int> gives List<int>, so LIST.
            handleInstanceType = currentInstance != null ? currentInstance.GetType() : memberType;
            currentObjectType = GetObjectType(handleInstanceType);
        }

        public static ObjectType GetObjectType(Type type)
        {
            // Only one dimension: an int[,] is OBJECT.
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return ObjectType.ARRAY;
            }
            // Non-generic collections such as Hashtable and ArrayList are OBJECT.
            if (type.IsGenericType && typeof(IDictionary).IsAssignableFrom(type))
            {
                return ObjectType.DICTIONARY;
            }
            if (type.IsGenericType && typeof(IList).IsAssignableFrom(type))
            {
                return ObjectType.LIST;
            }
            return ObjectType.OBJECT;
        }
    }
}
