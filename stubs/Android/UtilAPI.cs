// Stand-in for the game's native Android helper (Java class com.util.UtilAPI) that AndroidUtil opens:
// logs each call; sendAD plays the rewarded video, which is always watched to the end, and answers
// on a later frame through UnitySendMessage, as the device plug-in does.
using UnityEngine;

namespace com.util
{
    public class UtilAPI
    {
        /// <summary>How long the stand-in's video plays, in frames.</summary>
        public const int VideoFrames = 15;
        private static UtilAPI _instance;

        public static UtilAPI Instance() { return _instance ?? (_instance = new UtilAPI()); }

        private static int Log(string what) { Debug.Log("[Native] " + what); return 1; }
        public int Vibrate(int millisecond) { return Log("Vibrate " + millisecond); }
        public int SendStatisticsData(int id) { return Log("SendStatisticsData " + id); }
        public int SendStatisticsData_params(string param) { return Log("SendStatisticsData_params " + param); }
        public int SendStatisticsData_params_luck(string param) { return Log("SendStatisticsData_params_luck " + param); }
        public int HideAD() { return Log("HideAD"); }
        public int ExitGame() { return Log("ExitGame"); }

        public int sendAD(int adId)
        {
            Log("sendAD " + adId + ": playing the rewarded video");
            int frames = VideoFrames;
            System.Action answer = null;
            answer = () =>
            {
                if (--frames > 0) return;
                Engine.FrameHooks.Remove(answer);
                Log("video " + adId + " watched to the end");
                UnityPlayer.UnitySendMessage("AdControl", "OnVideoResult", adId + ",1");
            };
            Engine.FrameHooks.Add(answer);
            return 1;
        }
    }

    /// <summary>The native side's way back into the game: a message to a named object's method.</summary>
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) Debug.LogError("UnitySendMessage: no object " + objectName);
            else go.SendMessage(methodName, message);
        }
    }
}
