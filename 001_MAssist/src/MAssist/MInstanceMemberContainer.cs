/*
 * Draws an expandable, inspector-style view of one object's reflected members with Unity's
 * immediate-mode GUILayout, and writes edited values back into it. The constructor builds
 * per-member data lists from reflection in initData. Update refreshes the wrapped instance and
 * every cached member value. OnGUI picks a drawer by object kind: paged rows for arrays, lists and
 * dictionaries, or field and property rows plus a component list for a GameObject. Expanding a row
 * creates a child container one indent deeper and stores it in _extendItemDic, so Update and OnGUI
 * recurse through the open tree. Edits to boxed struct values travel back up through
 * setValueParent to the container that owns the struct.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace MAssist
{
    /// <summary>
    /// One instance exists per expanded node. indent is the nesting depth, and every row is shifted
    /// right by 24 pixels per level.
    /// </summary>
    public class MInstanceMemberContainer
    {
        /// <summary>
        /// Wrapper for the inspected object. It supplies the current instance, its type, kind and
        /// window style and, for nested nodes, the parent container plus the member, index or key
        /// that leads back to it.
        /// </summary>
        public MInstanceItem item;
        public int indent;

        /// <summary>
        /// Read in initData from MInstanceItemExtend.isEditable. When false, basic-type members are
        /// shown as plain labels instead of edit buttons.
        /// </summary>
        private bool _isEditable = false;

        /// <summary>
        /// Reflected members of the current type. The Declared lists leave out inherited members
        /// through BindingFlags.DeclaredOnly, and visibleDeclareOnly decides at draw time which
        /// pair is used.
        /// </summary>
        private List<FieldInfo> _fieldList;
        private List<PropertyInfo> _propertiesList;
        private List<FieldInfo> _fieldsDeclaredList;
        private List<PropertyInfo> _propertiesDeclaredList;

        /// <summary>
        /// One InstanceMemberContainerItemData per reflected member, built in the same order as the
        /// lists above. The draw methods read cached values, strings and flags from these instead
        /// of calling reflection directly.
        /// </summary>
        private List<InstanceMemberContainerItemData> _instanceMemberItemFieldDataList;
        private List<InstanceMemberContainerItemData> _instanceMemberItemPropertyDataList;
        private List<InstanceMemberContainerItemData> _instanceMemberItemFieldDeclaredDataList;
        private List<InstanceMemberContainerItemData> _instanceMemberItemPropertyDeclaredDataList;

        /// <summary>
        /// Expanded child containers. Keys are either InstanceMemberContainerItemData rows (fields
        /// and properties) or Component objects (the GameObject component list). A key being
        /// present means its row is open.
        /// </summary>
        private Dictionary<object, MInstanceMemberContainer> _extendItemDic = new Dictionary<object, MInstanceMemberContainer>();

        /// <summary>
        /// Set only for live Unity objects. OnGUI reads it every frame purely as a probe, because
        /// reading name on a destroyed Unity object throws.
        /// </summary>
        private PropertyInfo _namePropertyInfo;
        /// <summary>
        /// Non-null only when the instance is a GameObject, which turns on the Components section
        /// in OnGUI.
        /// </summary>
        private GameObject _gameObject;

        /// <summary>
        /// Type the handle was last initialised for. UpdateCurrentInstance compares against it to
        /// notice that a handle now resolves to a different type.
        /// </summary>
        private Type _prevInstanceType;

        /// <summary>
        /// One-based page of the collection view, with 10 entries per page. The array, list and
        /// dictionary drawers all share this one field.
        /// </summary>
        private int _currentPage = 1;

        /// <summary>
        /// Plain instances are reflected at once. Other kinds go through UpdateCurrentInstance
        /// first, and for handle kinds that runs initData once the resolved type differs from
        /// _prevInstanceType, which starts out null.
        /// </summary>
        public MInstanceMemberContainer(MInstanceItem item, int indent)
        {
            this.item = item;
            this.indent = indent;

            // Only the INSTANCE kind is reflected unconditionally; every other kind depends on the
            // handle check in UpdateCurrentInstance.
            if (item.instanceItemType == MInstanceItem.InstanceItemType.INSTANCE)
            {
                initData();
            }
            else
            {
                UpdateCurrentInstance();
            }
        }

        /// <summary>
        /// Drops open children and the name probe before initData rebuilds for a new type, so
        /// containers keyed by old member rows are not carried over.
        /// </summary>
        void clear()
        {
            _extendItemDic.Clear();
            _namePropertyInfo = null;
        }

        /// <summary>
        /// Rebuilds every member list for item.currentInstanceType, then calls Update so each row
        /// has a value before the first draw. If this never runs, _fieldList stays null and OnGUI
        /// reports the instance as missing.
        /// </summary>
        void initData()
        {
            _isEditable = MInstanceItemExtend.isEditable(item);

            // A CLASS item has no object to read instance members from, so only static members are
            // reflected. Every other kind lists both static and instance members, public and
            // non-public.
            if (item.objectType == MInstanceItem.ObjectType.CLASS)
            {
                _fieldList = new List<FieldInfo>(item.currentInstanceType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic));
                _fieldsDeclaredList = new List<FieldInfo>(item.currentInstanceType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                _propertiesList = new List<PropertyInfo>(item.currentInstanceType.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic));
                _propertiesDeclaredList = new List<PropertyInfo>(item.currentInstanceType.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            }
            else
            {
                _fieldList = new List<FieldInfo>(item.currentInstanceType.GetFields(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
                _fieldsDeclaredList = new List<FieldInfo>(item.currentInstanceType.GetFields(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                _propertiesList = new List<PropertyInfo>(item.currentInstanceType.GetProperties(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
                _propertiesDeclaredList = new List<PropertyInfo>(item.currentInstanceType.GetProperties(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            }
            _propertiesList.RemoveAll((PropertyInfo o) => o.GetIndexParameters().Length > 0); //인덱스 파라미터가 있는것은 처리할수없음(this[ int pPara1]...)(formPropertyInfo.GetValue(listfunc...)

            // The same indexer filter is applied to the declared-only properties so both property
            // lists are handled alike when drawn.
            _propertiesDeclaredList.RemoveAll((PropertyInfo o) => o.GetIndexParameters().Length > 0);

            

            // Capacity is preset to the member count because exactly one data entry is added per
            // member below.
            _instanceMemberItemFieldDataList = new List<InstanceMemberContainerItemData>(_fieldList.Count);
            _instanceMemberItemFieldDeclaredDataList = new List<InstanceMemberContainerItemData>(_fieldsDeclaredList.Count);
            _instanceMemberItemPropertyDataList = new List<InstanceMemberContainerItemData>(_propertiesList.Count);
            _instanceMemberItemPropertyDeclaredDataList = new List<InstanceMemberContainerItemData>(_propertiesDeclaredList.Count);

            foreach (FieldInfo info in _fieldList)
            {
                _instanceMemberItemFieldDataList.Add(new InstanceMemberContainerItemData(item, info, MemberTypes.Field));
            }
            foreach (FieldInfo info in _fieldsDeclaredList)
            {
                _instanceMemberItemFieldDeclaredDataList.Add(new InstanceMemberContainerItemData(item, info, MemberTypes.Field));
            }
            foreach (PropertyInfo info in _propertiesList)
            {
                _instanceMemberItemPropertyDataList.Add(new InstanceMemberContainerItemData(item, info, MemberTypes.Property));
            }
            foreach (PropertyInfo info in _propertiesDeclaredList)
            {
                _instanceMemberItemPropertyDeclaredDataList.Add(new InstanceMemberContainerItemData(item, info, MemberTypes.Property));
            }
            // Fills the cached values now. For handle items Update also re-enters
            // UpdateCurrentInstance.
            Update();
            // UnityEngine.Object's implicit bool is false for null and for destroyed objects, so
            // the name probe and the GameObject are captured only for live Unity objects.
            UnityEngine.Object uniObj = item.currentInstance as UnityEngine.Object;
            if (uniObj)
            {
                _namePropertyInfo = item.currentInstanceType.GetProperty("name", BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // The GameObject is kept separately so OnGUI can list its components in addition
                // to its own members.
                if ((UnityEngine.Object)item.currentInstance as GameObject)
                {
                    _gameObject = (GameObject)item.currentInstance;
                }
            }
        }

        /// <summary>
        /// Writes one field or property of the current instance. Read-only property handles are
        /// refused with a warning. Member kinds other than field and property fall through the
        /// switch but still reach setValueParent, which pushes a modified struct back into its
        /// owner.
        /// </summary>
        public void setValue(MemberInfo info, object value)
        {
            if (item.instanceItemType == MInstanceItem.InstanceItemType.HANDLE_PROPERTY_READ_ONLY)
            {
                Debug.LogWarning("setValue() missmatch : " + item.instanceItemType);
                return;
            }
            switch (info.MemberType)
            {
                case (MemberTypes.Field):
                    {
                        FieldInfo memberInfo = info as FieldInfo;
                        memberInfo.SetValue(item.currentInstance, value);
                        break;
                    }
                case (MemberTypes.Property):
                    {
                        PropertyInfo memberInfo = info as PropertyInfo;
                        // The null index argument is valid because properties with index
                        // parameters were removed in initData.
                        memberInfo.SetValue(item.currentInstance, value, null);
                        break;
                    }
            }
            setValueParent();
        }

        /// <summary>
        /// Writes one element of the array or list being shown. For any other object kind nothing
        /// is written, but setValueParent still runs. A child struct element calls this to store
        /// itself back through setValueParent.
        /// </summary>
        public void setValue(int index, object value)
        {
            switch (item.objectType)
            {
                case (MInstanceItem.ObjectType.ARRAY):
                    {
                        Array array = item.currentInstance as Array;
                        array.SetValue(value, index);
                        break;
                    }
                case (MInstanceItem.ObjectType.LIST):
                    {
                        IList itemList = item.currentInstance as IList;
                        itemList[index] = value;
                        break;
                    }
            }
            setValueParent();
        }

        /// <summary>
        /// Replaces or adds the entry for key. item.currentInstance must implement IDictionary. A
        /// child struct stored under that key calls this to write itself back.
        /// </summary>
        public void setValue(object key, object value)
        {
            IDictionary dic = item.currentInstance as IDictionary;
            dic[key] = value;
            setValueParent();
        }

        /// <summary>
        /// When the current instance is a value type, item.currentInstance is a boxed copy, so
        /// reflection writes do not reach the original. This method writes the copy back into the
        /// parent by the route the child was reached: member, index or key. Each parent setValue
        /// calls setValueParent again, so a change in nested structs climbs until a reference-type
        /// owner holds it. Example: editing x of a Vector3 field stores the whole Vector3 back into
        /// the owning object.
        /// </summary>
        void setValueParent()
        {
            if (item.currentInstanceType.IsValueType == true && item.parentMemberContainer != null)
            {
                switch (item.instanceItemType)
                {
                    case MInstanceItem.InstanceItemType.HANDLE_FIELD:
                    case MInstanceItem.InstanceItemType.HANDLE_PROPERTY_EDITABLE:
                        item.parentMemberContainer.setValue(item.parentMemberInfo, item.currentInstance);
                        break;
                    case MInstanceItem.InstanceItemType.INSTNCE_WITH_INDEX:
                        item.parentMemberContainer.setValue(item.instanceIndex, item.currentInstance);
                        break;
                    case MInstanceItem.InstanceItemType.INSTNCE_WITH_KEY:
                        item.parentMemberContainer.setValue(item.instanceKey, item.currentInstance);
                        break;
                }
            }
        }

        /// <summary>
        /// Refreshes the wrapped instance, then the cached values of the member rows currently
        /// shown (declared-only or full set), then every expanded child recursively. A destroyed
        /// item skips all of this, children included.
        /// </summary>
        public void Update()
        {
            if (item.isDestroyed == true) return;
            UpdateCurrentInstance();

            // Only the visible set is refreshed, so switching visibleDeclareOnly shows the other
            // set's values as of their last update until the next Update call.
            if (item.instanceWindowStyle.visibleDeclareOnly == true)
            {
                foreach (InstanceMemberContainerItemData data in _instanceMemberItemFieldDeclaredDataList)
                {
                    data.Update();
                }
                foreach (InstanceMemberContainerItemData data in _instanceMemberItemPropertyDeclaredDataList)
                {
                    data.Update();
                }
            }
            else
            {
                foreach (InstanceMemberContainerItemData data in _instanceMemberItemFieldDataList)
                {
                    data.Update();
                }
                foreach (InstanceMemberContainerItemData data in _instanceMemberItemPropertyDataList)
                {
                    data.Update();
                }
            }
            // Children keyed by components and by member rows are updated alike, since both kinds
            // share this dictionary.
            foreach (var item in _extendItemDic)
            {
                item.Value.Update();
            }
        }

        /// <summary>
        /// Asks the item to re-resolve its instance. For handle kinds whose resolved type changed
        /// since the last build, all reflection data and open children are discarded and rebuilt
        /// through clear and initData. _prevInstanceType is assigned before initData, which ends in
        /// Update and so calls back into this method.
        /// </summary>
        void UpdateCurrentInstance()
        {
            item.UpdateInstance();
            if (item.instanceItemType.isHandle() == true && _prevInstanceType != item.currentInstanceType)
            {
                _prevInstanceType = item.handleInstanceType;
                this.clear();
                this.initData();
            }
        }

        /// <summary>
        /// Opens the shared edit window through MInstanceMemberEditWindow.Show. Only the edit item
        /// is handed on.
        /// </summary>
        void openInstanceMemberEditWindow(MInstanceMemberEditItem item, Vector2 editorWindowPosition)
        {
            MInstanceMemberEditWindow.Show(item);
        }

        /// <summary>
        /// Draws this node. Returns false when the instance is gone and true otherwise. A gone
        /// instance is detected either by the item's isDestroyed flag or by an exception from the
        /// probe below.
        /// </summary>
        public bool OnGUI()
        {
            if (item.isDestroyed == true)
            {
                GUILayout.Box("<color=orange>Missing Instance : [Destroyed]</color>", MAssistSkinManager.NoneBox);
                return false;
            }
            try
            {
                // Both reads are kept only for their chance to throw, and their results are
                // discarded. The name getter throws on a destroyed Unity object, and
                // _fieldList.ToString() throws NullReferenceException if initData never ran.
                if (_namePropertyInfo != null) _namePropertyInfo.GetValue(item.currentInstance, null).ToString();
                _fieldList.ToString();
            }
            catch (Exception)
            {
                GUILayout.Box("<color=orange>Missing Instance : [Destroyed]</color>", MAssistSkinManager.NoneBox);
                return false;
            }
            // Collections get a paged element view. Anything else gets the components of a
            // GameObject first, then fields, then properties.
            switch (item.currentObjectType)
            {
                case (MInstanceItem.ObjectType.ARRAY):
                    {
                        this.DrawArray();
                        break;
                    }
                case (MInstanceItem.ObjectType.LIST):
                    {
                        this.DrawList();
                        break;
                    }
                case (MInstanceItem.ObjectType.DICTIONARY):
                    {
                        this.DrawDictionary();
                        break;
                    }
                default:
                    {
                        if (_gameObject != null)
                        {
                            DrawComponents();
                        }
                        if (item.instanceWindowStyle.visibleDeclareOnly == true)
                        {
                            DrawFields(_instanceMemberItemFieldDeclaredDataList);
                        }
                        else
                        {
                            DrawFields(_instanceMemberItemFieldDataList);
                        }
                        if (item.instanceWindowStyle.visibleDeclareOnly == true)
                        {
                            DrawProperties(_instanceMemberItemPropertyDeclaredDataList);
                        }
                        else
                        {
                            DrawProperties(_instanceMemberItemPropertyDataList);
                        }
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        /// Paged view of an array, 10 elements per page. Example: 25 elements give totalPage =
        /// CeilToInt(2.5) = 3, and page 3 shows indices 20 to 24 because endIndex is clamped from
        /// 30 to 25. An empty array gives totalPage 0, the label 1/0, both arrows disabled and no
        /// rows.
        /// </summary>
        private void DrawArray()
        {
            Array array = item.currentInstance as Array;
            Type elemType = item.currentInstanceType.GetElementType();

            int count = array.Length;
            int totalPage = Mathf.CeilToInt(count * 0.1f);

            GUILayout.BeginHorizontal();

            GUILayout.Space(24 * indent);
            GUILayout.Label("Count : " + array.Length);
            GUILayout.FlexibleSpace();

            GUI.backgroundColor = MAssistSkinManager.brightGrayColor;
            // GUI.enabled is set back to true right after each button, so the disabling applies
            // only to that one button.
            if (_currentPage <= 1) GUI.enabled = false;
            if (GUILayout.Button(MAssistSkinManager.leftArrow))
            {
                _currentPage--;
            }
            GUI.enabled = true;
            GUILayout.Label(_currentPage + "/" + totalPage);
            // The next arrow is disabled on the last page, and also when totalPage is 0.
            if (_currentPage >= totalPage) GUI.enabled = false;
            if (GUILayout.Button(MAssistSkinManager.extendArrowClose))
            {
                _currentPage++;
            }
            GUI.enabled = true;

            GUILayout.EndHorizontal();
            GUI.backgroundColor = MAssistSkinManager.lightGrayColor;

            object value;
            string valueToString;

            // If the array has shrunk below the current page, the start index passes endIndex and
            // no rows are drawn until the user pages back.
            int endIndex = _currentPage * 10;
            if (endIndex > count) endIndex = count;

            for (int i = (_currentPage - 1) * 10; i < endIndex; i++)
            {
                value = array.GetValue(i);
                if (value == null)
                {
                    valueToString = "null";
                }
                else
                {
                    valueToString = value.ToString();
                }
                GUILayout.BeginHorizontal(MAssistSkinManager.NoneBox, GUILayout.Height(28f));

                GUILayout.Space(24 * indent);

                GUI.backgroundColor = MAssistSkinManager.SkyColor;
                // The label shows the zero-based element index.
                GUILayout.Label("[" + i.ToString() + "]", MAssistSkinManager.LogLevelStyle, GUILayout.Height(16));
                GUILayout.FlexibleSpace();
                GUILayout.Label(valueToString);

                // Edit buttons appear only for element types that MAssistEditorHelper.isBasicType
                // accepts. The switch below builds edit items for int, string, float and bool.
                if (MAssistEditorHelper.isBasicType(elemType))
                {
                    GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
                    if (GUILayout.Button(new GUIContent(valueToString, MAssistSkinManager.penIcon), MAssistSkinManager.RightAlignButtonStyle, GUILayout.Height(22f)))
                    {
                        // Copy of i for the closures. The edit item outlives this loop, and
                        // capturing the for variable itself would give the value it has after the
                        // loop ends.
                        int editIndex = i;
                        switch (elemType.ToString())
                        {
                            case "System.Int32":
                                {
                                    // The getter and setter read and write the array slot
                                    // directly, so the edit window works on the live element
                                    // rather than on the string shown.
                                    var editItem = new MInstanceMemberRefEditItem<int>(delegate { return (int)array.GetValue(editIndex); },
                                        delegate (int val) { array.SetValue(val, editIndex); }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                            case "System.String":
                                {
                                    var editItem = new MInstanceMemberRefEditItem<string>(delegate { return (string)array.GetValue(editIndex); },
                                        delegate (string val) { array.SetValue(val, editIndex); }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                            case "System.Single":
                                {
                                    var editItem = new MInstanceMemberRefEditItem<float>(delegate { return (float)array.GetValue(editIndex); },
                                        delegate (float val) { array.SetValue(val, editIndex); }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                            case "System.Boolean":
                                {
                                    var editItem = new MInstanceMemberRefEditItem<bool>(delegate { return (bool)array.GetValue(editIndex); },
                                        delegate (bool val) { array.SetValue(val, editIndex); }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                        }
                    }
                }
                GUILayout.EndHorizontal();

                GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
                GUILayout.Box(string.Empty, "Line", GUILayout.Height(1f));
                GUI.backgroundColor = MAssistSkinManager.lightGrayColor;
            }
        }

        /// <summary>
        /// Same paging and edit flow as DrawArray, but through IList. The element type is the first
        /// generic argument of the instance type, for example int for List&lt;int&gt;.
        /// </summary>
        void DrawList()
        {
            IList list = item.currentInstance as IList;
            Type elemType = item.currentInstanceType.GetGenericArguments()[0];

            int count = list.Count;
            int totalPage = Mathf.CeilToInt(count * 0.1f);

            GUILayout.BeginHorizontal();

            GUILayout.Space(24 * indent);
            GUILayout.Label("Count : " + count);
            GUILayout.FlexibleSpace();

            GUI.backgroundColor = MAssistSkinManager.brightGrayColor;
            if (_currentPage <= 1) GUI.enabled = false;
            if (GUILayout.Button(MAssistSkinManager.leftArrow))
            {
                _currentPage--;
            }
            GUI.enabled = true;
            GUILayout.Label(_currentPage + "/" + totalPage);
            if (_currentPage >= totalPage) GUI.enabled = false;
            if (GUILayout.Button(MAssistSkinManager.extendArrowClose))
            {
                _currentPage++;
            }
            GUI.enabled = true;

            GUILayout.EndHorizontal();
            GUI.backgroundColor = MAssistSkinManager.lightGrayColor;

            object value;
            string valueToString;

            int endIndex = _currentPage * 10;
            if (endIndex > count) endIndex = count;

            // Rows use list[i], so the zero-based index in the label matches the list position.
            for (int i = (_currentPage - 1) * 10; i < endIndex; i++)
            {
                value = list[i];
                if (value == null)
                {
                    valueToString = "null";
                }
                else
                {
                    valueToString = value.ToString();
                }
                GUILayout.BeginHorizontal(MAssistSkinManager.NoneBox, GUILayout.Height(28f));

                GUILayout.Space(24 * indent);

                GUI.backgroundColor = MAssistSkinManager.SkyColor;
                GUILayout.Label("[" + i.ToString() + "]", MAssistSkinManager.LogLevelStyle, GUILayout.Height(16));
                GUILayout.FlexibleSpace();
                GUILayout.Label(valueToString);

                if (MAssistEditorHelper.isBasicType(elemType))
                {
                    GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
                    if (GUILayout.Button(new GUIContent(valueToString, MAssistSkinManager.penIcon), MAssistSkinManager.RightAlignButtonStyle, GUILayout.Height(22f)))
                    {
                        // Copy of i for the same reason as in DrawArray: the closures run after
                        // the loop has moved on.
                        int editIndex = i;
                        switch (elemType.ToString())
                        {
                            case "System.Int32":
                                {
                                    var editItem = new MInstanceMemberRefEditItem<int>(delegate { return (int)list[editIndex]; },
                                        delegate (int val) { list[editIndex] = val; }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                            case "System.String":
                                {
                                    var editItem = new MInstanceMemberRefEditItem<string>(delegate { return (string)list[editIndex]; },
                                        delegate (string val) { list[editIndex] = val; }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                            case "System.Single":
                                {
                                    var editItem = new MInstanceMemberRefEditItem<float>(delegate { return (float)list[editIndex]; },
                                        delegate (float val) { list[editIndex] = val; }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                            case "System.Boolean":
                                {
                                    var editItem = new MInstanceMemberRefEditItem<bool>(delegate { return (bool)list[editIndex]; },
                                        delegate (bool val) { list[editIndex] = val; }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                        }
                    }
                }
                GUILayout.EndHorizontal();

                GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
                GUILayout.Box(string.Empty, "Line", GUILayout.Height(1f));
                GUI.backgroundColor = MAssistSkinManager.lightGrayColor;
            }
        }

        /// <summary>
        /// Paged view of a dictionary. Entries have no index, so the enumeration is counted with i
        /// and only positions after startIndex up to endIndex are drawn. The value type is the
        /// second generic argument of the runtime type, for example float for Dictionary&lt;string,
        /// float&gt;, and it alone decides whether an edit button appears.
        /// </summary>
        void DrawDictionary()
        {
            IDictionary dic = item.currentInstance as IDictionary;
            Type[] dicTypes = dic.GetType().GetGenericArguments();
            Type genericValueType = dicTypes[1];

            int count = dic.Count;
            int totalPage = Mathf.CeilToInt(count * 0.1f);

            GUILayout.BeginHorizontal();

            GUILayout.Space(24 * indent);
            GUILayout.Label("Count : " + count);
            GUILayout.FlexibleSpace();

            GUI.backgroundColor = MAssistSkinManager.brightGrayColor;
            if (_currentPage <= 1) GUI.enabled = false;
            if (GUILayout.Button(MAssistSkinManager.leftArrow))
            {
                _currentPage--;
            }
            GUI.enabled = true;
            GUILayout.Label(_currentPage + "/" + totalPage);
            if (_currentPage >= totalPage) GUI.enabled = false;
            if (GUILayout.Button(MAssistSkinManager.extendArrowClose))
            {
                _currentPage++;
            }
            GUI.enabled = true;

            GUILayout.EndHorizontal();
            GUI.backgroundColor = MAssistSkinManager.lightGrayColor;

            object key = null;
            object value = null;
            string valueToString;
            int i = 0;

            int startIndex = (_currentPage - 1) * 10;            
            int endIndex = _currentPage * 10;
            if (endIndex > count) endIndex = count;
            // Example with 25 entries on page 2: startIndex is 10 and endIndex is 20. Entries 1 to
            // 10 leave key null and are skipped, entries 11 to 20 are drawn, and the loop stops at
            // entry 21.
            foreach(DictionaryEntry entry in dic)
            {
                i++;
                if (i > endIndex) break; //24.04.15 break를 통해 불필요한 반복 제거

                if (i > startIndex)
                {
                    key = entry.Key;
                    value = entry.Value;
                }
                
                // key stays null until the first entry of the page is reached, which is how
                // earlier entries are skipped.
                if (key == null) continue;

                if (value == null)
                {
                    valueToString = "null";
                }
                else
                {
                    valueToString = value.ToString();
                }
                GUILayout.BeginHorizontal(MAssistSkinManager.NoneBox, GUILayout.Height(28f));

                GUILayout.Space(24 * indent);

                GUI.backgroundColor = MAssistSkinManager.SkyColor;
                // Unlike the array and list views, this number is the one-based position in
                // enumeration order.
                GUILayout.Label("[" + i.ToString() + "]", MAssistSkinManager.LogLevelStyle, GUILayout.Height(16));
                GUILayout.Label(key.ToString());
                GUILayout.FlexibleSpace();
                GUILayout.Label(valueToString);

                if (MAssistEditorHelper.isBasicType(genericValueType))
                {
                    GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
                    if (GUILayout.Button(new GUIContent(valueToString, MAssistSkinManager.penIcon), MAssistSkinManager.RightAlignButtonStyle, GUILayout.Height(22f)))
                    {
                        // Copy taken because key is reassigned on each iteration, while the
                        // closures run later.
                        object editKey = key;
                        switch (genericValueType.ToString())
                        {
                            case "System.Int32":
                                {
                                    var editItem = new MInstanceMemberRefEditItem<int>(delegate { return (int)dic[editKey]; },
                                        delegate (int val) { dic[editKey] = val; }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                            case "System.String":
                                {
                                    var editItem = new MInstanceMemberRefEditItem<string>(delegate { return (string)dic[editKey]; },
                                        delegate (string val) { dic[editKey] = val; }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                            case "System.Single":
                                {
                                    var editItem = new MInstanceMemberRefEditItem<float>(delegate { return (float)dic[editKey]; },
                                        delegate (float val) { dic[editKey] = val; }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                            case "System.Boolean":
                                {
                                    var editItem = new MInstanceMemberRefEditItem<bool>(delegate { return (bool)dic[editKey]; },
                                        delegate (bool val) { dic[editKey] = val; }, string.Empty);
                                    openInstanceMemberEditWindow(editItem, GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                                    break;
                                }
                        }
                    }
                }
                GUILayout.EndHorizontal();

                GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
                GUILayout.Box(string.Empty, "Line", GUILayout.Height(1f));
                GUI.backgroundColor = MAssistSkinManager.lightGrayColor;
            }
        }

        /// <summary>
        /// Lists every component on the GameObject, each with a toggle that opens a nested
        /// container for it. The component object itself is the key in _extendItemDic.
        /// </summary>
        void DrawComponents()
        {
            GUI.backgroundColor = MAssistSkinManager.warnColor;
            GUILayout.BeginHorizontal();
            GUILayout.Space(24 * indent);
            GUILayout.Label("Components", MAssistSkinManager.LogLevelStyle, GUILayout.Width(75f), GUILayout.Height(16f));
            GUILayout.EndHorizontal();

            GUI.backgroundColor = MAssistSkinManager.lightGrayColor;
            // Components are queried again every frame, so added or removed components show up at
            // once.
            Component[] components = _gameObject.GetComponents<Component>();
            MInstanceMemberContainer container = null;
            foreach (Component c in components)
            {
                GUILayout.BeginHorizontal(MAssistSkinManager.NoneBox, GUILayout.Height(28f));
                GUILayout.Space(24 * indent);
                // TryGetValue resets container to null when the component has no entry, so the
                // variable declared outside the loop never carries a previous component's child.
                bool extendPrev = _extendItemDic.TryGetValue(c, out container);
                bool extendCurrent = GUILayout.Toggle(extendPrev, extendPrev == true ? MAssistSkinManager.extendArrowOpen : MAssistSkinManager.extendArrowClose, MAssistSkinManager.NoneBox, GUILayout.Width(20f));
                // The dictionary changes only on a click, and container still holds the state from
                // before the click. A newly opened child is first drawn next frame, and a
                // just-closed one is drawn once more this frame.
                if (extendPrev != extendCurrent)
                {
                    if (extendCurrent == true)
                    {
                        // Components are reference objects, so the child wraps the component
                        // directly and needs no write-back path.
                        MInstanceItem mitem = MInstanceItem.CreateWithInstance(c);
                        MInstanceMemberContainer newContainer = new MInstanceMemberContainer(mitem, indent + 1);

                        _extendItemDic.Add(c, newContainer);
                    }
                    else
                    {
                        _extendItemDic.Remove(c);
                    }
                }
                GUI.backgroundColor = MAssistSkinManager.grayColor;
                GUILayout.Box(c.GetType().ToString());
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();

                GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
                GUILayout.Box(string.Empty, "Line", GUILayout.Height(1f));
                GUI.backgroundColor = MAssistSkinManager.lightGrayColor;

                if (container != null)
                {
                    container.OnGUI();
                }
            }
        }

        /// <summary>
        /// Draws one row per field, filtered by the window's public and private switches.
        /// Non-basic, non-null values get an expand toggle, and basic values get an edit button
        /// when the container is editable. The header is drawn whenever the list is non-empty, even
        /// if the filters then hide every row.
        /// </summary>
        private void DrawFields(List<InstanceMemberContainerItemData> datas)
        {
            if (datas.Count > 0)
            {
                GUI.backgroundColor = MAssistSkinManager.SelectedGreenColor;
                GUILayout.BeginHorizontal();
                GUILayout.Space(24 * indent);
                GUILayout.Label("Fields", MAssistSkinManager.LogLevelStyle, GUILayout.Width(45f), GUILayout.Height(16f));
                GUILayout.EndHorizontal();
            }
            GUI.backgroundColor = MAssistSkinManager.lightGrayColor;

            foreach (var data in datas)
            {
                if (item.instanceWindowStyle.visiblePublic == false && data.isPublic == true) continue;
                if (item.instanceWindowStyle.visiblePrivate == false && data.isPublic == false) continue;

                MInstanceMemberContainer memberContainer = null;
                GUI.backgroundColor = MAssistSkinManager.lightGrayColor;
                try
                {
                    GUILayout.BeginHorizontal(MAssistSkinManager.NoneBox, GUILayout.Height(28f));
                    GUILayout.Space(24 * indent);
                    // Basic values and nulls have nothing to expand, so a spacer takes the place
                    // of the toggle to keep names in line.
                    if ((data.isBasicType == true || data.valueObj == null))
                    {
                        GUILayout.Space(24f);
                    }
                    else
                    {
                        bool extendPrev = _extendItemDic.TryGetValue(data, out memberContainer);
                        bool extendCurrent = GUILayout.Toggle(extendPrev, extendPrev == true ? MAssistSkinManager.extendArrowOpen : MAssistSkinManager.extendArrowClose, MAssistSkinManager.NoneBox, GUILayout.Width(20f));
                        if (extendPrev != extendCurrent)
                        {
                            if (extendCurrent == true)
                            {
                                MInstanceItem mitem;
                                // A struct value is a copy, so the child is created from the
                                // member info with this container passed as parent, which is what
                                // setValueParent later writes through. A reference value is
                                // wrapped directly.
                                if (data.isValueType == true)
                                {
                                    mitem = MInstanceItem.CreateWithMemberInfo(data.info, this.item.currentInstance, this);
                                }
                                else
                                {
                                    mitem = MInstanceItem.CreateWithInstance(data.valueObj);
                                }
                                MInstanceMemberContainer newContainer = new MInstanceMemberContainer(mitem, indent + 1);

                                _extendItemDic.Add(data, newContainer);
                            }
                            else
                            {
                                _extendItemDic.Remove(data);
                            }
                        }
                    }

                    if (data.isPublic)
                    {
                        GUILayout.Label(MAssistSkinManager.publicFieldIcon, GUILayout.Width(20f));
                    } else
                    {
                        GUILayout.Label(MAssistSkinManager.privateFieldIcon, GUILayout.Width(20f));
                    }
                    GUILayout.Label(data.info.Name, MAssistSkinManager.NameLabel);
                    GUILayout.FlexibleSpace();

                    // Unlike properties, fields need no CanWrite check before an edit button is
                    // offered.
                    if (_isEditable == true && data.isBasicType == true)
                    {
                        GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
                        if (GUILayout.Button(new GUIContent(data.valueStr, MAssistSkinManager.penIcon), MAssistSkinManager.RightAlignButtonStyle, GUILayout.Height(22f)))
                        {
                            openInstanceMemberEditWindow(new MInstanceMemberInfoEditItem(data.info, this), GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                        }
                    }
                    else if (data.valueObj == null)
                    {
                        // Null values use the info-coloured label so they stand out from real
                        // values.
                        GUI.backgroundColor = MAssistSkinManager.infoColor;
                        GUILayout.Label(data.valueStr, MAssistSkinManager.LogLevelStyle, GUILayout.Height(16));
                    }
                    else
                    {
                        GUILayout.Label(data.valueStr, MAssistSkinManager.RightAlignLabelStyle);
                    }

                    GUILayout.EndHorizontal();

                    GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
                    GUILayout.Box(string.Empty, "Line", GUILayout.Height(1f));
                    GUI.backgroundColor = MAssistSkinManager.lightGrayColor;
                }
                catch (Exception e)
                {
                    // A failing row is logged with the member name, and drawing moves on to the
                    // next member.
                    Debug.LogError(e + ", " + data.info.Name);
                }

                // The child is drawn after the row closes and outside the try, so its rows nest
                // under this one. The valueObj check hides an open child whose value has since
                // become null.
                if (memberContainer != null && data.valueObj != null)
                {
                    memberContainer.OnGUI();
                }
            }
        }

        /// <summary>
        /// Same layout and expand logic as DrawFields, but with a single property icon instead of
        /// public and private icons. Editing also requires data.CanWrite, so getter-only properties
        /// show as labels.
        /// </summary>
        private void DrawProperties(List<InstanceMemberContainerItemData> datas)
        {
            if (datas.Count > 0)
            {
                GUI.backgroundColor = MAssistSkinManager.SelectedGreenColor;
                GUILayout.BeginHorizontal();
                GUILayout.Space(24 * indent);
                GUILayout.Label("Properties", MAssistSkinManager.LogLevelStyle, GUILayout.Width(65f), GUILayout.Height(16f));
                GUILayout.EndHorizontal();
            }
            GUI.backgroundColor = MAssistSkinManager.lightGrayColor;
            foreach (var data in datas)
            {
                if (item.instanceWindowStyle.visiblePublic == false && data.isPublic == true) continue;
                if (item.instanceWindowStyle.visiblePrivate == false && data.isPublic == false) continue;

                MInstanceMemberContainer memberContainer = null;
                try
                {
                    GUILayout.BeginHorizontal(MAssistSkinManager.NoneBox, GUILayout.Height(28f));
                    GUILayout.Space(24 * indent);
                    if (data.isBasicType == true || data.valueObj == null)
                    {
                        GUILayout.Space(24f);
                    }
                    else
                    {
                        bool extendPrev = _extendItemDic.TryGetValue(data, out memberContainer);
                        bool extendCurrent = GUILayout.Toggle(extendPrev, extendPrev == true ? MAssistSkinManager.extendArrowOpen : MAssistSkinManager.extendArrowClose, MAssistSkinManager.NoneBox, GUILayout.Width(20f));
                        if (extendPrev != extendCurrent)
                        {
                            if (extendCurrent == true)
                            {
                                
                                MInstanceItem mitem;
                                // As for fields, a struct property value is reached through the
                                // member info with this container as parent, so edits inside it
                                // can be written back with PropertyInfo.SetValue.
                                if (data.isValueType == true)
                                {
                                    mitem = MInstanceItem.CreateWithMemberInfo(data.info, this.item.currentInstance, this);
                                }
                                else
                                {
                                    mitem = MInstanceItem.CreateWithInstance(data.valueObj);
                                }
                                MInstanceMemberContainer newContainer = new MInstanceMemberContainer(mitem, indent + 1);

                                _extendItemDic.Add(data, newContainer);
                            }
                            else
                            {
                                _extendItemDic.Remove(data);
                            }
                        }
                    }

                    GUILayout.Label(MAssistSkinManager.propertyIcon, GUILayout.Width(20f));
                    GUILayout.Label(data.info.Name, MAssistSkinManager.NameLabel);
                    GUILayout.FlexibleSpace();
                    // All three conditions must hold. A writable property of a non-basic type is
                    // still shown as a label and edited only by expanding it.
                    if (_isEditable == true && data.isBasicType == true && data.CanWrite == true)
                    {
                        GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
                        if (GUILayout.Button(new GUIContent(data.valueStr, MAssistSkinManager.penIcon), MAssistSkinManager.RightAlignButtonStyle, GUILayout.Height(22f)))
                        {
                            openInstanceMemberEditWindow(new MInstanceMemberInfoEditItem(data.info, this), GUIUtility.GUIToScreenPoint(Event.current.mousePosition));
                        }
                    }
                    else if (data.valueObj == null)
                    {
                        GUI.backgroundColor = MAssistSkinManager.infoColor;
                        GUILayout.Label(data.valueStr, MAssistSkinManager.LogLevelStyle, GUILayout.Height(16));
                    }
                    else
                    {
                        GUILayout.Label(data.valueStr, MAssistSkinManager.RightAlignLabelStyle);
                    }

                    GUILayout.EndHorizontal();

                    GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
                    GUILayout.Box(string.Empty, "Line", GUILayout.Height(1f));
                    GUI.backgroundColor = MAssistSkinManager.lightGrayColor;
                }
                catch (Exception e)
                {
                    Debug.LogError(e + ",  " + data.info.Name);
                }

                // As in DrawFields, the open child is drawn only while the property still returns
                // a non-null value.
                if (memberContainer != null && data.valueObj != null)
                {
                    memberContainer.OnGUI();
                }
            }
        }
    }
}
