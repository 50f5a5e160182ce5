/*
 * Keeps track of which skins are owned and which one is selected, and stores both in PlayerPrefs.
 * LoadSkinStatus must run before AddSkin, isOwnSkin or SaveStatus, because it is what creates
 * dicSkins. AddSkin and SwitchSkin change the selection and then call SaveStatus. SaveStatus
 * writes a string that ParseSkinByString reads back on the next load.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinMgr
{
    private static SkinMgr _instance;
    private readonly string Key_SkinStatus = "Key_SkinStatus";
    private readonly string Key_CurSkinIndex = "Key_CurSkinIndex";

    //dic<index, unlock or not>
    public Dictionary<int, int> dicSkins;

    /// <summary>
    /// Starts at 1, and LoadSkinStatus also falls back to 1 when no selection has been saved.
    /// </summary>
    private int _curSkinIndex = 1; //cur skin index

    private SkinMgr()
    {

    }

    /// <summary>
    /// The instance is created lazily on first access, with no locking.
    /// </summary>
    public static SkinMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SkinMgr();
            }
            return _instance;
        }
    }

    public int CurSkinIndex
    {
        get { return _curSkinIndex; }
    }

    public void LoadSkinStatus()
    {
        dicSkins = new Dictionary<int, int>();
        string value = PlayerPrefs.GetString(Key_SkinStatus, string.Empty);
        ParseSkinByString(value, ref dicSkins, true);

        // The selection comes from its own int key, because ParseSkinByString drops the prefix of
        // the saved string.
        _curSkinIndex = PlayerPrefs.GetInt(Key_CurSkinIndex, 1);
    }

    public void AddSkin(int iSkinIndex)
    {
        // An index that is already owned keeps its stored value. Either way it becomes the
        // selected skin and the state is saved.
        if (!dicSkins.ContainsKey(iSkinIndex))
        {
            dicSkins.Add(iSkinIndex, 1);
        }
        _curSkinIndex = iSkinIndex;
        SaveStatus();
    }

    /// <summary>
    /// 更改换装状态
    /// </summary>
    public void SwitchSkin(int iSkinIndex)
    {
        // Any index can be selected and saved here, since dicSkins is not consulted.
        _curSkinIndex = iSkinIndex;
        SaveStatus();
    }

    /// <summary>
    /// 判断皮肤是否已经拥有
    /// </summary>
    public bool isOwnSkin(int iSkinIndex)
    {
        // Only the presence of the key counts; its stored value is ignored.
        if (dicSkins.ContainsKey(iSkinIndex))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 飞机皮肤信息记录
    /// </summary>
    public void SaveStatus()
    {
        //save own
        string saveStr = string.Format("{0}:", _curSkinIndex);
        foreach (KeyValuePair<int, int> item in dicSkins)
        {
            // With skin 2 selected and entries {1:1, 2:1}, this builds "2:1, 1;2, 1;".
            saveStr += string.Format("{0}, {1};", item.Key, item.Value);
        }
        PlayerPrefs.SetInt(Key_CurSkinIndex, _curSkinIndex);
        PlayerPrefs.SetString(Key_SkinStatus, saveStr);
    }

    private void ParseSkinByString(string data, ref Dictionary<int, int> dic, bool checkExist)
    {
        if (data == null || data.Length == 0) return;
        // For "2:1, 1;2, 1;" the split gives ["2", "1, 1;2, 1;"], and the second part holds the
        // entries.
        string[] eachData = data.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
        string own = string.Empty;
        if (eachData.Length >= 2)
        {
            own = eachData[1];
        }
        else
        {
            // An empty dictionary saves as "2:", which splits to ["2"]. That lone piece has no
            // comma, so it is skipped below and nothing is added.
            own = eachData[0];
        }
        if (own == null) return;
        string[] eachSkin = own.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string item in eachSkin)
        {
            string[] skinState = item.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (skinState.Length >= 2)
            {
                // int.Parse accepts the leading space left by ", ", but a non-numeric piece throws
                // FormatException.
                int index = int.Parse(skinState[0]);
                int state = int.Parse(skinState[1]);
                // With checkExist set, a repeated index keeps its first value; without the check,
                // Add would throw on the duplicate.
                if (checkExist && dic.ContainsKey(index))
                {
                    continue;
                }
                else
                {
                    dic.Add(index, state);
                }
            }
        }
    }

}
