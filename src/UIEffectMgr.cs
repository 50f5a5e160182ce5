/*
 * Spawns short-lived UI reward effects under its own transform: six coin or jewel icons that fly
 * along BezierMove curves to a target icon, a key that grows, hovers and flies to the key icon,
 * and floating tip and air-drop hint popups. Target positions come from WorldToScreen, which needs
 * the canvas taken from UIMgr in Start, so no animation may run before Start. Flying icons and
 * keys are recorded per EffectNode in effectDic so DestroyEffect can remove a node's effects at
 * once. The popups are not recorded.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIEffectMgr : MonoBehaviour
{
    [Header("金币动画")]
    public GameObject goldPrefab;

    [Header("钻石动画")]
    public GameObject jewelPrefab;

    [Header("提示")]
    public GameObject tipTextPrefab;

    [Header("金币目标位置")]
    public Transform goldTrans;

    [Header("钻石目标位置")]
    public Transform jewelTrans;

    [Header("钥匙目标位置")]
    public Transform keyTrans;

    [Header("空投箱奖励提示")]
    public GameObject airDropHintGo;

    [Header("钥匙预设")]
    public GameObject keyGo;

    /// <summary>
    /// Each node's list grows with every animation call and is emptied only by DestroyEffect. The
    /// key stays in the dictionary with an empty list afterwards.
    /// </summary>
    private Dictionary<EffectNode, List<GameObject>> effectDic;
    private Canvas canvas;

    public static UIEffectMgr Instance; 
	// Use this for initialization
	void Awake ()
    {
        Instance = this;
        effectDic = new Dictionary<EffectNode, List<GameObject>>();
	}
	
	void Start()
    {
        // Read in Start, after all Awake calls, so UIMgr.Instance is already assigned when both
        // objects load with the scene.
        canvas = UIMgr.Instance.GetComponent<Canvas>();
	}

	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// 删除特效
    /// </summary>
    /// <param name="_node"></param>
    public void  DestroyEffect(EffectNode _node)
    {
        if (effectDic.ContainsKey(_node))
        {
            // Walks from the end and clears afterwards. Destroy only schedules removal, so the
            // list is emptied explicitly for the next animation on this node. An unknown node does
            // nothing.
            for (int i = effectDic[_node].Count-1; i >=0; i--)
            {
                Destroy(effectDic[_node][i]);
            }
            effectDic[_node].Clear();
        }
    }

    /// <summary>
    /// 主界面相关的奖励动画
    /// </summary>
    /// <param name="node"></param>
    /// <param name="type"></param>
    public void MainWindowGoldAnimation(EffectNode node,CurrencyType type)
    {
       
        List<GameObject> list;
        if (effectDic.ContainsKey(node))
            list = effectDic[node];
        else
            list = new List<GameObject>();
        GameObject go=null;
        Vector3 goldVec=WorldToScreen(goldTrans),
                 jewelVec=WorldToScreen(jewelTrans),pos=Vector3.zero;
        // Only Gold and Jewel choose a prefab and target. Both targets are converted first,
        // whichever one is used.
        switch (type)
        {
            case CurrencyType.Gold:
                go = goldPrefab;
                pos = goldVec;
                break;
            case CurrencyType.Jewel:
                go = jewelPrefab;
                pos = jewelVec;
                break;
          
        }
        // Six icons fan out. skewAngle steps by 60 degrees (15, 75, 135, 195, 255, 315) so the
        // curves bend in different directions, and time steps by 0.05 s from 0.25 to 0.5 s so they
        // arrive one after another.
        for (int i = 0; i < 6; i++)
        {
            GameObject move_go = GameObject.Instantiate<GameObject>(go,this.transform);

            move_go.transform.localEulerAngles = Vector3.zero;
            move_go.transform.localScale = Vector3.one;

            BezierMove mov = move_go.GetComponent<BezierMove>();
            mov.from = Vector3.zero;
            mov.to = pos;
            mov.skewRedius = 300f;
            mov.skewAngle = 15 + i*60;
            mov.time = 0.25f + i*0.05f;
            mov.pointCount = 20;

            move_go.GetComponent<DieTimer>().isHide = true;

            list.Add(move_go);

            move_go.SetActive(true);
        }
        // Writing back stores the list when it was newly created for this node.
        effectDic[node] = list;
        if(type ==CurrencyType.Gold)
        {
            SoundSys.Instance.PlaySoundByType(SoundType.GetGold);
        }
        if (type == CurrencyType.Jewel)
        {
            SoundSys.Instance.PlaySoundByType(SoundType.GetJewel);
        }
    }


    private Vector3 WorldToScreen(Transform trans)
    {
        RectTransform rectTran = canvas.GetComponent<RectTransform>();
        Vector2 pos=canvas.worldCamera.WorldToViewportPoint(trans.position);
        // Maps the viewport point (0 to 1 on each axis) to coordinates centred on the canvas. With
        // a 1080x1920 canvas and viewport (0.75, 0.9), x = 0.75*1080 - 540 = 270 and y = 0.9*1920
        // - 960 = 768. The Vector2 becomes a Vector3 with z 0.
        Vector2 newPos = new Vector2(pos.x * rectTran.sizeDelta.x - rectTran.sizeDelta.x * 0.5f, pos.y * rectTran.sizeDelta.y - rectTran.sizeDelta.y * 0.5f);
        return newPos;
    }

    /// <summary>
    /// 主界面相关的奖励动画
    /// </summary>
    /// <param name="node"></param>
    /// <param name="type"></param>
    public void MainWindowGoldAnimation_Delete(EffectNode node, CurrencyType type)
    {
        List<GameObject> list;
        if (effectDic.ContainsKey(node))
            list = effectDic[node];
        else
            list = new List<GameObject>();
        // Any type other than Gold uses the jewel prefab and target. Unlike
        // MainWindowGoldAnimation, icons are forced to 25x25, start from the fixed point (-285,
        // -560), bend on a smaller 150 radius, and the GetGold sound plays for either type.
        GameObject go = type == CurrencyType.Gold ? goldPrefab : jewelPrefab;
        Vector3 pos = type == CurrencyType.Gold ? WorldToScreen(goldTrans) : WorldToScreen(jewelTrans);
        for (int i = 0; i < 6; i++)
        {
            GameObject move_go = Instantiate<GameObject>(go, this.transform);
            move_go.transform.localEulerAngles = Vector3.zero;
            move_go.transform.localScale = Vector3.one;
            move_go.GetComponent<RectTransform>().sizeDelta = new Vector2(25, 25);
            BezierMove mov = move_go.GetComponent<BezierMove>();
            mov.from = new Vector3(-285, -560, 0);
            mov.to = pos;
            mov.skewRedius = 150f;
            mov.skewAngle = 15 + i * 60;
            mov.time = 0.25f + i * 0.05f;
            mov.pointCount = 20;

            move_go.GetComponent<DieTimer>().isHide = true;

            list.Add(move_go);

            move_go.SetActive(true);
        }
        effectDic[node] = list;
        SoundSys.Instance.PlaySoundByType(SoundType.GetGold);
    }

    /// <summary>
    /// 创建提示文本
    /// </summary>
    /// <param name="textStr"></param>
    public void CreateShowTipText(string textStr)
    {
        // The popup is not stored in effectDic, so DestroyEffect never removes it. The same holds
        // for the air-drop hint below.
        GameObject go = Instantiate<GameObject>(tipTextPrefab, this.transform);
        go.transform.localScale = Vector3.one;
        go.transform.localEulerAngles = Vector3.zero;
        go.GetComponent<ShowTipText>().WriteTipText(textStr);
        go.SetActive(true);
    }

    /// <summary>
    /// 创建 空投箱 提示
    /// </summary>
    /// <param name="type"></param>
    public void CreateAirDropAwardHint(AirDropType type)
    {
        GameObject go = Instantiate<GameObject>(airDropHintGo, this.transform);
        go.transform.localScale = Vector3.one;
        go.transform.localEulerAngles = Vector3.zero;
        go.GetComponent<AirDropAwardHint>().SetHintMessage(type);
        go.SetActive(true);
    }

    /// <summary>
    /// 打开相关的钥匙动画
    /// </summary>
    /// <param name="node"></param>
    /// <param name="type"></param>
    public void MainWindowKeyAnimation(EffectNode node, CurrencyType type)
    {
        List<GameObject> list;
        if (effectDic.ContainsKey(node))
            list = effectDic[node];
        else
            list = new List<GameObject>();
        //生成钥匙
        GameObject key = GameObject.Instantiate<GameObject>(keyGo, this.transform);
        key.transform.localEulerAngles = Vector3.zero;
        key.transform.localScale = Vector3.zero;
        RectTransform rect = key.GetComponent<RectTransform>();
        // The key starts invisible at scale 0, 200 units below the origin.
        rect.anchoredPosition3D = Vector3.down * 200;
        //放大动画序列
        Sequence scaleSe = DOTween.Sequence();
        //放大
        Tweener middleAppear_t = rect.DOScale(3f, 0.3f);
        // The scale sequence lasts 1.1 s. It grows to 3 in 0.3 s, then a second tween to the same
        // scale only holds it for 0.3 s, then it shrinks to 0 in 0.5 s.
        scaleSe.Append(middleAppear_t);
        //保持
        Tweener silence_t = rect.DOScale(3f, 0.3f);
        scaleSe.Append(silence_t);
        //消失
        Tweener end_t = rect.DOScale(0f, 0.5f);
        scaleSe.Append(end_t);

        //衍动序列
        Sequence childeSe = DOTween.Sequence();
        // This move sequence runs alongside the scale one with the same 0.3 + 0.3 + 0.5 s timing.
        // The key therefore shrinks to nothing while it flies from 50 units below the origin to
        // the key target.
        Tweener start_offset_t = rect.DOLocalMove(Vector3.down * 50f, 0.3f);
        childeSe.Append(start_offset_t);
        Tweener middle_offset_t = rect.DOLocalMove(Vector3.down * 50f, 0.3f);
        childeSe.Append(middle_offset_t);
        //飞向key
        Tweener end_move_t = rect.DOLocalMove(WorldToScreen(keyTrans),0.5f);
        childeSe.Append(end_move_t);

        // Runs after the flight ends, 1.1 s after the sequences start.
        childeSe.AppendCallback(delegate () { MainWindow.Instance.KeyContainerControl(); });
 

        list.Add(key);
        effectDic[node] = list;
        key.SetActive(true);
    }
}
