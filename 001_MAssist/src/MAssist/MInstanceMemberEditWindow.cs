/*
 * Shows one modal window at a time for editing the value behind an MInstanceMemberEditItem. Show
 * destroys any window still open, makes a new GameObject with this component, and copies the
 * item's current value into a text buffer or a toggle. Each OnGUI draws the window centred. OK
 * parses the buffer by the item's valueType, hands the result to SetValue and closes; a failed
 * parse or a throwing setter keeps the window open with the error shown. Types other than string,
 * int, float, bool and enums never parse, so pressing OK on them only shows an error.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace MAssist
{
    /// <summary>A small window that edits one value (a string, int, float, bool or enum): OK sets it, Cancel leaves it.</summary>
    public class MInstanceMemberEditWindow : MonoBehaviour
    {
        /// <summary>
        /// The one open window; Show and close keep this pointing at the live window or at null.
        /// </summary>
        private static MInstanceMemberEditWindow _current;

        private MInstanceMemberEditItem _item;
        private string _valueStr = string.Empty;
        private bool _boolValue;
        private string _errorStr = string.Empty;

        public static MInstanceMemberEditWindow Show(MInstanceMemberEditItem item)
        {
            if (_current != null)
            {
                // Only one edit window is kept: the old window's GameObject is destroyed, which
                // Unity carries out later in the frame.
                Destroy(_current.gameObject);
            }
            GameObject windowObj = new GameObject("[MAssist InstanceMemberEdit]");
            _current = windowObj.AddComponent<MInstanceMemberEditWindow>();
            _current.initData(item);
            return _current;
        }

        void initData(MInstanceMemberEditItem item)
        {
            _item = item;
            object value = item.GetValue();
            // Uses the invariant culture, so a float shows as e.g. "1.5" under any system locale
            // and tryParse reads it back the same way.
            _valueStr = value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
            // A value that is not a bool leaves the toggle false; the toggle is only shown when
            // valueType is bool.
            _boolValue = value is bool && (bool)value;
        }

        void OnGUI()
        {
            if (_item == null)
            {
                return;
            }
            MAssistSkinManager.SetDPI();
            GUI.skin = MAssistSkinManager.logViewerSkin;
            GUI.backgroundColor = MAssistSkinManager.brightGrayColor;
            float width = Mathf.Min(320f, MAssistSkinManager.ModifyedSceneWidth - 10f);
            // The width is 320 units, or the screen width less 10 if that is narrower; the window
            // is centred horizontally with its top at 30% of the screen height, all in GUI units
            // after SetDPI.
            Rect rect = new Rect((MAssistSkinManager.ModifyedSceneWidth - width) * 0.5f, MAssistSkinManager.ModifyedSceneHeight * 0.3f, width, 150f);
            // A modal window blocks input to other GUI windows while it is shown; 2001 is its
            // window id.
            GUI.ModalWindow(2001, rect, windowFunction, new GUIContent("Edit " + _item.name), "Box");
        }

        void windowFunction(int id)
        {
            GUI.backgroundColor = MAssistSkinManager.grayColor;
            GUILayout.BeginVertical();
            GUILayout.Label(_item.valueType.Name, MAssistSkinManager.NameLabel);

            GUILayout.BeginHorizontal();
            GUILayout.Label("Value :", GUILayout.Width(50f));
            if (_item.valueType == typeof(bool))
            {
                _boolValue = GUILayout.Toggle(_boolValue, _boolValue.ToString(), MAssistSkinManager.Button);
            }
            else
            {
                _valueStr = GUILayout.TextField(_valueStr, GUILayout.ExpandWidth(true));
            }
            GUILayout.EndHorizontal();

            // Once set, the error stays shown until the window closes, because a later successful
            // OK closes the window.
            if (_errorStr != string.Empty)
            {
                GUILayout.Label("<color=orange>" + _errorStr + "</color>");
            }

            GUILayout.BeginHorizontal();
            GUI.backgroundColor = MAssistSkinManager.lightstGrayColor;
            if (GUILayout.Button("OK", GUILayout.Height(28f)))
            {
                apply();
            }
            if (GUILayout.Button("Cancel", GUILayout.Height(28f)))
            {
                close();
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        void apply()
        {
            object value;
            if (!tryParse(out value))
            {
                // Gives e.g. "not a Int32 : abc"; valueType.Name is the CLR name, not the C#
                // keyword.
                _errorStr = "not a " + _item.valueType.Name + " : " + _valueStr;
                return;
            }
            try
            {
                _item.SetValue(value);
            }
            catch (Exception e)
            {
                // A setter that throws keeps the window open and shows the exception's message.
                _errorStr = e.Message;
                return;
            }
            close();
        }

        bool tryParse(out object value)
        {
            Type type = _item.valueType;
            value = null;
            if (type == typeof(bool))
            {
                value = _boolValue;
                return true;
            }
            if (type == typeof(string))
            {
                value = _valueStr;
                return true;
            }
            if (type == typeof(int))
            {
                int intValue;
                // On failure int.TryParse leaves 0, so value holds a boxed 0, but false is
                // returned and apply does not use it.
                bool isParsed = int.TryParse(_valueStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue);
                value = intValue;
                return isParsed;
            }
            if (type == typeof(float))
            {
                float floatValue;
                // NumberStyles.Float accepts a sign, a decimal point and an exponent but no
                // thousands separator, so "1e3" parses to 1000 while "1,000" fails.
                bool isParsed = float.TryParse(_valueStr, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue);
                value = floatValue;
                return isParsed;
            }
            if (typeof(Enum).IsAssignableFrom(type))
            {
                // a member typed System.Enum holds a value of some enum: parse by that enum
                object current = _item.GetValue();
                // A field of type System.Enum holding a KeyCode, for example, is parsed by
                // KeyCode; if the field holds null there is no enum to parse by.
                Type enumType = type.IsEnum ? type : (current != null ? current.GetType() : null);
                if (enumType == null)
                {
                    return false;
                }
                try
                {
                    // Parsing is case-insensitive and the input is trimmed, so " default " matches
                    // Default; numbers also parse, including ones that no member has.
                    value = Enum.Parse(enumType, _valueStr.Trim(), true);
                    return true;
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
            return false;
        }

        void close()
        {
            // The static is cleared only if it still points at this window, so closing an older
            // window cannot forget a newer one.
            if (_current == this)
            {
                _current = null;
            }
            Destroy(gameObject);
        }
    }
}
