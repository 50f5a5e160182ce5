/*
 * Wraps a Java helper class through Unity's Android Java bridge and keeps the object returned by
 * that class's static Instance method. Each call goes through helpers that catch any exception,
 * log it and return a default value, so Java failures never reach callers. If construction throws,
 * util_object stays null. Later calls then throw inside their try blocks and only log.
 */
using UnityEngine;

public class AndroidUtil
{
    private AndroidJavaClass util_class;
    private AndroidJavaObject util_object;

    public AndroidUtil()
    {
        try
        {
            util_class = new AndroidJavaClass("com.util.UtilAPI");
            // Every instance-method wrapper calls this object, while UtilStaticMethod calls static
            // methods on util_class.
            util_object = util_class.CallStatic<AndroidJavaObject>("Instance");
        }
        catch (System.Exception ex)
        {
            Debugger.Log(ex.Message);
        }
    }

    private static AndroidUtil sInstance = null;

    public static AndroidUtil Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new AndroidUtil();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Calls a static Java method and returns defaultValue if the call throws.
    /// </summary>
    private T UtilStaticMethod<T>(T defaultValue, string method, params object[] args)
    {
        T rtn = defaultValue;
        try
        {
            rtn = util_class.CallStatic<T>(method, args);
        }
        catch (System.Exception ex)
        {
            rtn = defaultValue;
            Debugger.Log(ex.Message);
        }
        return rtn;
    }

    private T UtilMethod<T>(T defaultValue, string method, params object[] args)
    {
        T rtn = defaultValue;
        try
        {
            rtn = util_object.Call<T>(method, args);
        }
        catch (System.Exception ex)
        {
            rtn = defaultValue;
            // The method name is added to the log so that failures of different bridged calls can
            // be told apart.
            Debugger.Log(ex.Message + ", method:" + method);
        }
        return rtn;
    }

    public void UtilMethodVoid(string method, params object[] args)
    {
        try
        {
            util_object.Call(method, args);
        }
        catch (System.Exception ex)
        {
            Debugger.Log(ex.Message + ", method:" + method);
        }
    }

    public void UtiMethodVoidNoParam(string method)
    {
        try
        {
            util_object.Call(method);
        }
        catch (System.Exception ex)
        {
            Debugger.Log(ex.Message + ", method:" + method);
        }
    }

    public bool HideAD()
    {
        // The Java side answers with an int. Only 1 maps to true, so any other value, or a failed
        // call (default 0), gives false.
        int rtn = UtilMethod<int>(0, "HideAD");
        return rtn == 1;
    }

    public int OnExit()
    {
        Debug.LogError("ExitGame");
        // Returns the Java result, or 0 if the call fails.
        return UtilMethod<int>(0, "ExitGame");
    }

    public void OnVibrate(int millisecond)
    {
        // Skips the native vibrate call when vibration is switched off in the sound settings.
        if (!SoundManager.Instance.GetCurVibrateState())
        {
            return;
        }
        UtilMethodVoid("Vibrate", millisecond);
    }

    public void sendAD(int adId)
    {
        // The int result is discarded. UtilMethod is used here only so that errors are caught and
        // logged.
        UtilMethod<int>(0, "sendAD", adId);
    }

    public void SendStatisticsData(int id)
    {
        UtilMethod<int>(0, "SendStatisticsData", id);
    }

    //发送格式化数据
    public void SendStatisticsData(string param)
    {
        // Unlike the int overload, this sends the string to a separately named Java method.
        UtilMethod<int>(0, "SendStatisticsData_params", param);
    }

    //发送抽奖数据
    public void SendStatisticsDataLuck(string param)
    {
        UtilMethod<int>(0, "SendStatisticsData_params_luck", param);
    }

    public void LoadingAndroidTestData()
    {
    }
}
