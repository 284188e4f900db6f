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
        public static bool anyKey { get { return keysHeld.Count > 0; } }
        public static bool anyKeyDown { get { return downFrames.ContainsValue(Time.frameCount); } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool touchSupported { get { return false; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static string inputString { get { return string.Empty; } }
        public static bool imeIsSelected { get { return false; } }
        public static string compositionString { get { return string.Empty; } }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        public static bool GetKeyDown(KeyCode key) { return downFrames.TryGetValue(key, out int f) && f == Time.frameCount; }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return upFrames.TryGetValue(key, out int f) && f == Time.frameCount; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyUp(string name) { return false; }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
        public static void ResetInputAxes() {}
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static float dpi { get { return 320f; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 30 }; } }

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }

        public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate) { SetResolution(w, h, fullscreen); }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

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
        public static string deviceName { get { return System.Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string graphicsDeviceName { get { return "None"; } }
        public static int processorCount { get { return System.Environment.ProcessorCount; } }
        public static string processorType { get { return "x86_64"; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsVibration { get { return false; } }
        public static int maxTextureSize { get { return 4096; } }
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
}
