/*
 * Keeps static flags and a pending instance item for shared access, plus an extension that checks
 * whether a type counts as basic.
 */
using System;
using System.Collections.Generic;

namespace MAssist
{
    public static class MAssistEditorHelper {
        public static bool isEditorMode = false;
        public static bool isEditorConsoleNeedRepaint = false;
        public static MInstanceReadyItem instanceWindowReady = null;
        public static bool staticWatchWindowReady = false;

        /// <summary>
        /// True for string, int, float, bool, typeof(Enum) itself, or any enum type, and false for
        /// others such as double.
        /// </summary>
        public static bool isBasicType(this Type type) {
            return _basicType.Contains(type) || type.IsEnum;
        }

        private static List<Type> _basicType = new List<Type>() {
            typeof(string), typeof(int), typeof(float), typeof(bool), typeof(Enum)
        };
    }
}
