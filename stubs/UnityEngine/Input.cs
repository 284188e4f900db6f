// Stand-in for UnityEngine.Input, Screen and SystemInfo (Unity engine): no device. The input
// state is what the host sets (the mouse position, the keys and mouse buttons pressed and released
// between frames); the screen is a 720 x 1280 portrait phone.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        // the frame in which a key went down or up: GetKeyDown / GetKeyUp hold during that frame only
        static readonly Dictionary<KeyCode, int> downFrames = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> upFrames = new Dictionary<KeyCode, int>();

        /// <summary>
        /// For the host: the player presses (true) or releases (false) a key or a mouse button
        /// (KeyCode.Mouse0 ...) before the next frame; GetKeyDown / GetKeyUp see it in that frame.
        /// </summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed == keysHeld.Contains(key)) return;
            if (pressed) keysHeld.Add(key);
            else keysHeld.Remove(key);
            (pressed ? downFrames : upFrames)[key] = Time.frameCount + 1;
        }

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key) { return downFrames.TryGetValue(key, out int f) && f == Time.frameCount; }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return upFrames.TryGetValue(key, out int f) && f == Time.frameCount; }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static float dpi { get { return 320f; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = PlayerPrefs.GetString("__deviceUniqueIdentifier", string.Empty);
                if (id.Length == 0)
                {
                    id = System.Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString("__deviceUniqueIdentifier", id);
                }
                return id;
            }
        }

        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }
}
