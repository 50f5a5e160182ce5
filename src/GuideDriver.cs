/*
 * Brings this object's UI in front of other UI while its own guide step is active. It listens to
 * the guide manager's event; a matching step adds a top-sorted canvas and registers this driver as
 * the target, and any other step removes them.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GuideDriver : MonoBehaviour
{
    public GuideStep curGuideState;

    private Canvas _canvas;
    private GraphicRaycaster _graphicRaycaster;

    void Awake()
    {
       
    }
    void OnEnable()
    {
        GuideMgr.Instance.OnGuideEvent += OnGuideConductAction;
        // Called after subscribing, so any event this call raises already reaches the handler.
        GuideMgr.Instance.UpdateGuideEvent();
    }

    void OnDisable()
    {
        GuideMgr.Instance.OnGuideEvent -= OnGuideConductAction;
    }

    /// <summary>
    /// on guide event
    /// </summary>
    /// <param name="step"></param>
    private void OnGuideConductAction(GuideStep step)
    {
        if (step == curGuideState)
        {
            OpenCurrentGuideStep();
            GuideMgr.Instance.TargetGuideDriver = this;
        }
        else
        {
            // Runs for every step that is not this driver's own, so the added components are
            // removed again.
            CloseCurrentGuideStep();
        }
    }

    /// <summary>
    /// 打开指引的时候，设当前的canvas为最高优先级，
    /// 可以用来响应ui在此时牌面上的UI点击响应
    /// </summary>
    private void OpenCurrentGuideStep()
    {
        if (_canvas == null)
        {
            _canvas = this.gameObject.AddComponent<Canvas>();
        }

        if (_graphicRaycaster == null)
        {
            // Without a raycaster on the overriding canvas, clicks on its graphics would not
            // register.
            _graphicRaycaster = this.gameObject.AddComponent<GraphicRaycaster>();
        }
        _canvas.overrideSorting = true;
        _canvas.sortingOrder = 10;
    }


    private void CloseCurrentGuideStep()
    {
        if (_graphicRaycaster != null)
        {
            GameObject.Destroy(_graphicRaycaster);
            // The fields are cleared so the next open adds new components.
            _graphicRaycaster = null;
        }
        if (_canvas != null)
        {
            GameObject.Destroy(_canvas);
            _canvas = null;
        }
    }
}
