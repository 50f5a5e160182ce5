/*
 * Fills one scroll-list cell for a plane level with its icon, level label, name and three stats
 * from the merge config, and toggles between a visible card and a locked placeholder. InitItem
 * stores the level so that ItemRefresh can later redo only the lock toggling. FadeIn and FadeOut
 * cross-fade Animator states on the same object.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollPlaneItem : MonoBehaviour {
    public Text text;

    [Header("飞机icon")]
    public Image planeIcon;

    [Header("飞机名称")]
    public Text nameText;
    [Header("飞机等级")]
    public Text lvText;
    [Header("火力值")]
    public Text fireText;
    [Header("射速值")]
    public Text speedText;
    [Header("移速值")]
    public Text moveText;

    [Header("显示底图")]
    public GameObject loadGo;
    [Header("未解锁图片")]
    public GameObject quesGo;

    private int indexId = 0;

    // Use this for initialization
    void Start () {
 
    }

    public void InitItem(int index,Sprite icon)
    {
        indexId = index;
        // Levels 0 and 41 show neither the card nor the placeholder and skip all data binding.
        if(index == 0 || index == 41)
        {
            loadGo.SetActive(false);
            quesGo.SetActive(false);
            return;
        }
       
        PlaneMergeInfo config = Launch.Instance._planeMergeConfig.GetPlaneMergeInfo(index);
        planeIcon.sprite = icon;

        text.text = index.ToString();
        lvText.text = "Lv." + index;
        if (config != null)
        {
            // For example, percentNumber "3,5,2" gives a fire value of 10, which is the sum of all
            // three entries, a speed of 5 and a move value of 2. Fewer than three entries throws.
            var stats = PraseStringToInt(config.percentNumber);
            fireText.text = (stats[0] + stats[1] + stats[2]).ToString();
            speedText.text = stats[1].ToString();
            moveText.text = stats[2].ToString();
        }
        // A level is locked when it is above the highest unlocked level. For example, if the
        // highest unlocked level is 5, level 6 shows the placeholder.
        bool isLock = index > PlaneMergeMgr.Instance.GetMaxUnlockLevel;
        loadGo.SetActive(!isLock);
        quesGo.SetActive(isLock);
        if (config != null)
            nameText.text = config.name;

        // && binds tighter than ||, so the current plane level is always shown as unlocked. The
        // try-out level is shown only when the ad manager allows it.
        if(AdvertiseMgr.Instance.IsShowMaxLevelPlane() && index == PlaneMergeMgr.Instance.TryOutPlaneLevel() || indexId == PlaneMergeMgr.Instance.GetCurPlaneLevel)
        {

            loadGo.SetActive(true);
            quesGo.SetActive(false);
        }
    }

    public void ItemRefresh()
    {
        if (indexId == 0 || indexId == 41)
        {
            loadGo.SetActive(false);
            quesGo.SetActive(false);
            return;
        }
        bool isLock = indexId > PlaneMergeMgr.Instance.GetMaxUnlockLevel;
        loadGo.SetActive(!isLock);
        quesGo.SetActive(isLock);
        if (AdvertiseMgr.Instance.IsShowMaxLevelPlane() && indexId == PlaneMergeMgr.Instance.TryOutPlaneLevel() || indexId == PlaneMergeMgr.Instance.GetCurPlaneLevel)
        {

            loadGo.SetActive(true);
            quesGo.SetActive(false);
        }
    }

    public void FadeIn()
    {           
        GetComponent<Animator>().CrossFade("FadeIn", 0.1f);                      
    }

    public void FadeOut()
    {
        GetComponent<Animator>().CrossFade("FadeOut", 0.1f);
    }

    // Update is called once per frame
    void Update () {

    }
    /// <summary>
    /// Empty entries are dropped, so "1,,2" gives [1, 2]. A non-numeric entry makes int.Parse
    /// throw.
    /// </summary>
    private List<int> PraseStringToInt(string sData)
    {
        List<int> tmpData = new List<int>();
        string[] strArray = sData.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (strArray != null && strArray.Length != 0)
        {
            for (int i = 0; i < strArray.Length; ++i)
            {
                tmpData.Add(int.Parse(strArray[i]));
            }
        }
        return tmpData;
    }

}
