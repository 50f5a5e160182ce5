/*
 * Keeps a registry of UI windows by UIWindowID under this object's transform and switches which
 * one is visible. MountWindow parents a window here and resets its local transform. The static
 * ChangeWindows creates a window from its path in mWindowsPath when none is mounted for the id,
 * then shows that id's window and hides every other one. The static entry points go through
 * _instance, so it must be set before they are called.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class UIWindowMount : AbstractUIWindow
{
    private static UIWindowMount _instance;

    Dictionary<UIWindowID, NewUIWindow> mWindows;

    Dictionary<UIWindowID, string> mWindowsPath;

    public UIWindowMount()
    {
        mWindows = new Dictionary<UIWindowID, NewUIWindow>();
        mWindowsPath = new Dictionary<UIWindowID, string>()
        {
            {UIWindowID.Main,"MainWindow"}
        };
    }

    public static void Mount(UIWindowID id,NewUIWindow window)
    {
        _instance.MountWindow(id,window);
    }


    /// <summary>
    /// A duplicate id is logged and ignored, so the first window mounted for an id stays
    /// registered.
    /// </summary>
    public void MountWindow(UIWindowID id, NewUIWindow window)
    {
        if (mWindows.ContainsKey(id))
        {
            Debug.LogError(id+"is mount");
            return;
        }
        mWindows.Add(id, window);
        // Reparenting comes before the reset, so the reset places the window at the parent's
        // origin with scale one and no rotation.
        window.getGameObject.transform.SetParent(transform);
        resetPos(window.getGameObject.transform);
    }


    public static void ChangeWindows(UIWindowID id,string name)
    {
        if (!_instance.mWindows.ContainsKey(id))
        {
            // An id with no entry in mWindowsPath throws KeyNotFoundException from the dictionary
            // indexer here.
            NewUIWindow.Create(_instance.mWindowsPath[id]);
        }
        _instance.changeWindow(id);
    }

    /// <summary>
    /// The window whose key matches is shown and every other one is hidden; an id with no mounted
    /// window leaves them all hidden.
    /// </summary>
    private void changeWindow(UIWindowID id)
    {
        foreach (var key in mWindows.Keys)
        {
            var window = mWindows[key];
            if (key == id)
            {
                window.Show();
            }
            else
            {
                window.Hide();
            }
        }
    }

    private void resetPos(Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        t.localEulerAngles = Vector3.zero;
    }


}
