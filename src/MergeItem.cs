///飞机等级组件单元
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// Each instance is one slot on the merge board. Its index holds the slot contents: negative means
/// an unopened air-drop box, zero means empty, and positive means a plane of that level. The
/// pointer handlers let a dragged plane merge into this slot, move to it or swap with it.
/// </summary>
public class MergeItem : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    [Header("飞机等级")]
    public int index;
    public PlaneMergeType _pmType;
    /// <summary>
    /// Tells slots apart: OnDrop and the hover handlers compare it with the dragged item's itemID
    /// or with _mergeGroup.curDragItemID, so the slot being dragged from is ignored.
    /// </summary>
    public int itemID;

    [Header("飞机图片")]
    public Image planeImage;
    [Header("等级图标")]
    public GameObject levelGo;
    [Header("等级Text")]
    public Text levelText;
    [Header("飞机Drag类")]
    public DragPlane dragPlane;
    [Header("空投箱")]
    public GameObject planeBoxGo;
    [Header("虚框框")]
    public GameObject girdlinesGo;
    [Header("合成UI粒子")]
    public GameObject effect_OpenBoxGo;
    [Header("生成父节点")]
    [SerializeField]
    Transform createTrans;
    [Header("提示")]
    [SerializeField]
    GameObject titleGo;

    public Sprite[] _planeSprite;
    [HideInInspector]
    public MergeGroup _mergeGroup;

    /// <summary>
    /// Holds the instantiated box object so that Refresh re-shows it instead of creating a second
    /// one; OpenPlaneBox destroys the object and clears this reference.
    /// </summary>
    private GameObject _planeBox;
    /// <summary>
    /// Set in OnDrop to Combie, Move or Exchange and passed into the ExchangeMethodsInfo stored on
    /// the group.
    /// </summary>
    private MergeMethods curMethods;

    /// <summary>
    /// The dragged source's DragPlane from the last OnDrop. It is separate from dragPlane, which
    /// belongs to this slot.
    /// </summary>
    DragPlane _dragPlane;

    void Start()
    {
    }

    /// <summary>
    /// 虚线框
    /// </summary>
    public void SetGirdLinesActive(bool isShow,float alpha =1f)
    {
        girdlinesGo.SetActive(isShow);
    }

    /// <summary>
    /// 刷新飞机物体
    /// </summary>
    public void Refresh(bool isFirst = false)
    {
        // The slot state follows the sign of index: for example, -3 gives PlaneBox, 0 gives None
        // and 3 gives Plane.
        if (index < 0)
        {
            _pmType = PlaneMergeType.PlaneBox;
        }
        else if (index == 0)
        {
            _pmType = PlaneMergeType.None;
        }
        else
        {
            _pmType = PlaneMergeType.Plane;
        }

        bool isShow = _pmType == PlaneMergeType.Plane;
        if (isShow)
        {
            planeImage.sprite = Launch.Instance._planeIconListConfig.GetPlaneIcon(index);
        }
        levelText.text = index.ToString();

        planeImage.gameObject.SetActive(isShow);
        levelGo.SetActive(isShow);
        // The box is created once and re-shown on later refreshes. It is placed with a bottom
        // pivot 200 units above the slot and given a reference to this slot.
        if (_pmType == PlaneMergeType.PlaneBox)
        {
            if (_planeBox != null)
            {
                _planeBox.SetActive(true);
            }
            else
            {
                GameObject _go = Instantiate(planeBoxGo, transform);
                _go.transform.localScale = Vector3.one;
                _go.transform.localEulerAngles = Vector3.zero;
                _go.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0);
                _go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.up * 200;
                _go.GetComponent<PlaneBox>()._mergeItem = this;
                _go.SetActive(true);
                _planeBox = _go;
            }
        }

        // The drag component is rebound on every refresh, so _mergeGroup must be assigned before
        // Refresh runs.
        dragPlane.mergeGroupTransfrom = _mergeGroup.transform;
        dragPlane.item = this;

        SetGirdLinesActive(false);
    }

    public void PlaneExchangeTweenAni(int itemId)
    {
        // Plays the swap animation from the start and target positions that OnDrop stores in
        // _mergeGroup._methodsInfo, so that info must be set before this is called.
        dragPlane.GetComponent<UIPlaneItemAnimation>().ExChange_AcceptToStart(_mergeGroup._methodsInfo._startPos,
            _mergeGroup._methodsInfo._targetPos);
    }

    public void Btn_OnMergeItemClick()
    {
        // A click does something only on a slot that holds an unopened box.
        if (index < 0 && _planeBox != null)
        {
            _planeBox.GetComponent<PlaneBox>().OpenPlaneBoxActive();
        }
    }

    public void OnLineEarning()
    {
        // The base gold for this level is multiplied by 5 while five-times earning is on; for
        // example, 120 becomes 600. It is then shown as floating "+" text that lives 0.7 s, with
        // random tween factors between 0.4 and 0.6.
        long goldNum = PlaneMergeMgr.Instance.GetPlaneProductGoldNumber(index);
        if (EarningMgr.Instance.IsFiveMultipleEarning())
        {
            goldNum *= 5;
        }
        GameObject _go = Instantiate(titleGo, createTrans);
        _go.transform.localPosition = Vector3.zero;
        _go.transform.localScale = Vector3.one;
        _go.GetComponent<Text>().text = "+" + Common.ConvertIntToString(goldNum);
        _go.GetComponent<CurveTweenPosition>().factor = UnityEngine.Random.Range(0.4f, 0.6f);
        _go.GetComponent<CurveTweenColor>().factor = UnityEngine.Random.Range(0.4f, 0.6f);
        _go.GetComponent<DieTimer>().dieTime = 0.7f;
        _go.SetActive(true);
    }

    public void OpenPlaneBox()
    {
        // Opening turns the negative box index into the plane level it hides; for example, -5
        // becomes 5. The slot is then refreshed, the board is saved through the group, the show
        // animation plays and the box is removed.
        index = Mathf.Abs(index);
        Refresh(false);//设置数据
        _mergeGroup.MergeDataRecord();
        dragPlane.GetComponent<UIPlaneItemAnimation>().Show(null);
        if (_planeBox != null)
            Destroy(_planeBox.gameObject);
        _planeBox = null;
        SoundSys.Instance.PlaySoundByType(SoundType.OpenAirBox,1,1,0);
        CreateUIEffect();
    }

    public void OnPlaneCombineEffect()
    {
        // Two copies of the current plane sprite are created on top of the slot before the
        // coroutine starts, so both exist from its first frame.
        GameObject _origin = CreatePlaneImage("image_1");
        GameObject _target = CreatePlaneImage("image_2");
        StartCoroutine(EffectAndAnimation(_origin, _target));
    }

    /// <summary>
    /// The two copies split apart and snap back. The second move is awaited, and both take the same
    /// 0.35 s, so the effect and scale-up start only once both copies are gone.
    /// </summary>
    IEnumerator EffectAndAnimation(GameObject obj_1, GameObject obj_2)
    {
        StartCoroutine(NewTweenMove(obj_1, Vector3.left * 200));
        yield return StartCoroutine(NewTweenMove(obj_2, Vector3.right * 200));
        CreateUIEffect();

        // Runs once the copies are gone: the slot's own plane grows in, and MergeNewPlane runs
        // only after that scale sequence ends.
        MergePlaneShow(dragPlane.transform, MergeNewPlane);
    }
    IEnumerator NewTweenMove(GameObject obj, Vector3 target)
    {
        Sequence sq = DOTween.Sequence();
        sq.Append(obj.GetComponent<RectTransform>().DOLocalMove(target, 0.15f));
        sq.Append(obj.GetComponent<RectTransform>().DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.OutBack));
        // Waiting for the sequence duration, 0.15 + 0.2 = 0.35 s, keeps the copy alive until it
        // has returned to the centre.
        yield return new WaitForSeconds(sq.Duration());
        Destroy(obj);
    }
    /// <summary>
    /// Builds a UI image copy of planeImage that has its own overriding Canvas at sorting order 5,
    /// so it draws above UI with a lower sorting order.
    /// </summary>
    GameObject CreatePlaneImage(string name)
    {
        GameObject _go = new GameObject(name);
        _go.transform.SetParent(transform);
        _go.transform.localScale = Vector3.one;
        _go.transform.localPosition = Vector3.zero;
        _go.AddComponent<RectTransform>();
        _go.layer = LayerMask.NameToLayer("UI");
        Canvas _cvs = _go.AddComponent<Canvas>();
        _cvs.overrideSorting = true;
        _cvs.sortingOrder = 5;
        Image _image = _go.AddComponent<Image>();
        _image.sprite = planeImage.sprite;
        _image.rectTransform.sizeDelta = planeImage.rectTransform.sizeDelta;
        _go.SetActive(true);
        return _go;
    }

    /// <summary>
    /// 飞机合成动画
    /// </summary>
    /// <param name="trans"></param>
    public void MergePlaneShow(Transform trans,Action cb = null)
    {
        // The target starts transparent at scale 0.2 and fades in over 0.35 s. Its scale
        // overshoots to 1.7, then settles through 0.8 to 1. That sequence takes 0.25 + 0.15 + 0.05
        // = 0.45 s and ends after the fade, and only then is cb invoked.
        trans.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0);
        trans.GetComponent<Image>().DOFade(1, 0.35f);
        Sequence sequence = DOTween.Sequence();
        trans.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        sequence.Append(trans.DOScale(new Vector3(1.7f, 1.7f, 1.7f), 0.25f));
        sequence.Append(trans.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.15f));
        sequence.Append(trans.DOScale(new Vector3(1f, 1f, 1f), 0.05f));

        sequence.AppendCallback(() =>
        {
            if (cb != null)
                cb();
        });
    }

    void CreateUIEffect()
    {
        GameObject _go = Instantiate(effect_OpenBoxGo, transform);
        _go.transform.localScale = Vector3.one;
        _go.transform.localPosition = Vector3.zero;
        _go.transform.localEulerAngles = Vector3.zero;
        _go.SetActive(true);
    }

    #region 接口监听拖动

    public void OnPointerEnter(PointerEventData eventData)
    {
        // While a drag is in progress, hovering another slot runs its Fade from 1 toward 0.5.
        // OnPointerExit restores the fade only while the image is still translucent, and never for
        // the slot being dragged.
        if (_mergeGroup.isPointDown && _mergeGroup.curDragItemID != itemID)
        {
            dragPlane.GetComponent<UIPlaneItemAnimation>().Fade(1, 0.5f, 0.35f);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (dragPlane.GetComponent<Image>().color.a<1 && _mergeGroup.curDragItemID != itemID)
        {
            dragPlane.GetComponent<UIPlaneItemAnimation>().Fade(0.5f, 1, 0.35f);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnDrop(PointerEventData eventData)
    {
        // The dropped object must carry a DragPlane whose item is set, because its index and
        // itemID are read at once.
        _dragPlane = eventData.pointerDrag.GetComponent<DragPlane>();
        //空投箱或高等级飞机不可交换
        if (index >= 40 && _dragPlane.item.index >= 40)
        {
            // Drops are ignored when both slots hold level 40 or higher, so 40 onto 41, or 40 onto
            // 40, neither merges nor swaps.
            return;
        }
        // A drop acts only between two different slots with no box on either side; a negative
        // index on either side makes it do nothing.
        if (itemID != _dragPlane.item.itemID && index >= 0 && _dragPlane.item.index >= 0)
        {
            // Equal levels merge: this slot goes up one level and the source slot becomes empty;
            // for example, two level-3 planes give one level-4 plane.
            if (index == _dragPlane.item.index)
            {
                index++;
                _dragPlane.item.index = 0;
                dragPlane.curTime = 0;
                SoundSys.Instance.PlaySoundByType(SoundType.Merge,1f,1,0);
                curMethods = MergeMethods.Combie;
                OnPlaneCombineEffect();
                TaskMgr.Instance.UpdateTaskDegreeData_Achievement(index);
                TaskMgr.Instance.UpdateTaskDegreeData_Day(2);
                // Reaching a level above the highest unlocked level shows the main-window mask;
                // MergeNewPlane hides it again when the merge animation ends.
                if (index > PlaneMergeMgr.Instance.GetMaxUnlockLevel)
                {
                    MainWindow.Instance.SetMaskGoActive(true);
                }
                if (GuideMgr.Instance.GetGuideSate == GuideStep.Four_FirstMerge)
                {
                    GuideMgr.Instance.SetGuideState(GuideStep.Finish);
                    GuideMgr.Instance.UpdateGuideEvent();
                    UIMgr.Instance.HideTip(UITipId.GuidanceTip);
                }
            }
            else//不同就交换
            {
                // For different levels, a drop onto an empty slot counts as a move and any other
                // drop counts as an exchange. Both swap the indices, so a move leaves the source
                // slot empty.
                if (index == 0)
                {
                    curMethods = MergeMethods.Move;
                }
                else
                {
                    curMethods = MergeMethods.Exchange;
                }
                int temp = index;
                index = _dragPlane.item.index;
                _dragPlane.item.index = temp;
                //动画
                float _time = dragPlane.curTime;
                dragPlane.curTime = _dragPlane.curTime;
                _dragPlane.curTime = _time;//起跳时间交换
                dragPlane.GetComponent<UIPlaneItemAnimation>().ExChange_StartToAccept();
            }
            // The method info is stored before the refreshes; PlaneExchangeTweenAni later reads
            // the start and target positions from it. Both slots are then refreshed and the board
            // is saved.
            _mergeGroup._methodsInfo = new ExchangeMethodsInfo(transform.position, _dragPlane.item.transform.position, curMethods);
            Refresh();
            _dragPlane.item.Refresh();
            _mergeGroup.MergeDataRecord();
            _mergeGroup.TargetPlaneTweenAni(_dragPlane.item.itemID);

            SetGirdLinesActive(false);
            _mergeGroup.SetDeleteButton(false);
            // The drag image is destroyed after the grid lines and the delete button are cleared.
            // The air-drop manager is then told to update box creation.
            _dragPlane.DestroyDragImage();

            _mergeGroup.DragPlaneGirdlines(100, 100);
            AirBoxMgr.Instance.UpdateCreateAirBox();
        }
    }

    void MergeNewPlane()
    {
        //新飞机解锁
        if (index > PlaneMergeMgr.Instance.GetMaxUnlockLevel)
        {
            SoundSys.Instance.PlaySoundByType(SoundType.UnLock, 1, 1, 0);
            // The vacancy check runs before the unlock. When it returns false, a slot is added and
            // the group rebuilds its planes.
            bool state = MergeMgr.Instance.IsFullPlaneVacancy(index);
            PlaneMergeMgr.Instance.UnlockNewPlane();//声明解锁,先解锁飞机再增加位置
            UIMgr.Instance.ShowTip(UITipId.UnLockTip, Params.Factory.Create(index));
            if (!state)
            {
                MergeMgr.Instance.AddPlaneVacancy();
                _mergeGroup.ReCreateMergePlane();
            }
        }
        else//飞机合成
        {
            MainWindow.Instance.JudgeTaskGuideCondition(GuideStageType.FirstFinishTask);
        }
        MainWindow.Instance.SetMaskGoActive(false);
    }
    #endregion
}
