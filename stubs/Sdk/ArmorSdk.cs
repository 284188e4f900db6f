// Stand-in for the AirArmor anti-tamper SDK (ArmorSdk.Unity.Api): no device and no native library,
// so every check ends in AIR_CALLBACK_FAILED_CALLING, sent to the listener the game registered.
using UnityEngine;

namespace ArmorSdk.Unity
{
    public static class Api
    {
        public enum EAirPhase
        {
            AIR_PHASE_RELEASE
        }

        public enum EAirCallbackType
        {
            AIR_CALLBACK_FAILED_CALLING,
            AIR_CALLBACK_DETECTED_ROOTING,
            AIR_CALLBACK_DETECTED_SUSPICIOUS_TOOL,
            AIR_CALLBACK_REPACKAGED_SUSPICIOUS_APP
        }

        public interface IAirCallbackListener
        {
            void OnCallback(EAirCallbackType type, int id, string info);
        }

        static EAirPhase phase;
        static IAirCallbackListener listener;
        static string userId;

        public static void AirSetPhase(EAirPhase value)
        {
            phase = value;
        }

        /// <summary>Keeps the listener that the checks report to.</summary>
        public static void AirInitialize(IAirCallbackListener callbackListener, int option)
        {
            listener = callbackListener;
        }

        public static void AirSetUserId(string uid)
        {
            userId = uid;
        }

        /// <summary>The version of this stand-in (there is no native SDK behind it).</summary>
        public static string AirSdkVersion()
        {
            return "stand-in (no native library)";
        }

        /// <summary>A check cannot call the native library here: the listener is told
        /// AIR_CALLBACK_FAILED_CALLING at once, with the check's id.</summary>
        public static void AirCheck(int id, int option)
        {
            if (listener == null)
            {
                Debug.LogWarning("ArmorSdk: AirCheck before AirInitialize");
                return;
            }
            listener.OnCallback(EAirCallbackType.AIR_CALLBACK_FAILED_CALLING, id,
                "no native armor library (phase " + phase + ", user " + userId + ")");
        }
    }
}
