/*
 * Lazily created singleton whose curVersion reads the application's version from
 * Application.version on each call.
 */
using UnityEngine;

public class VersionMgr
{
    private static VersionMgr _instance;

    public static VersionMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new VersionMgr();
            }
            return _instance;
        }
    }

    public string curVersion
    {
        get { return Application.version; }
    }
}
