/*
 * On Awake, builds 40 copies of levelItem under content, spaced 240 units apart, and labels each
 * one with its index. It then sizes content to fit them, gives the scroller one page position per
 * item and jumps to page 0.
 */
using UnityEngine;


/// <summary>
/// 可缩放滚动条
/// </summary>
public class ScrollView : MonoBehaviour
{
    [SerializeField]
    private GameObject levelItem;
    //滚动节点
    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private EnhancedScroller scroller;

    private void Awake()
    {
        InitPageInfo();
    }

    // Use this for initialization
    void Start()
    {
    }

    public void InitPageInfo()
    {
        float x = 120;
        float y = -150;
        int count = 40;

        for (int i = 0; i < count; i++)
        {
            GameObject item = GameObject.Instantiate(levelItem);

            item.transform.SetParent(content);
            // SetParent keeps the world transform by default, which can change the scale, so
            // localScale is reset to one.
            item.transform.localScale = Vector3.one;
            item.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(x, y, 0);
            item.GetComponent<Item>().SetText(i);
            item.SetActive(true);
            x += 240;
        }

        // A width of 240 × 40 = 9600 leaves the last item's centre, at 120 + 39 × 240 = 9480, 120
        // units from the right edge.
        content.sizeDelta = new Vector2(240 * count, 300);
        // ResetPos must come before pageTo, because pageTo on an empty posList only logs a
        // warning.
        scroller.ResetPos(count);
        scroller.pageTo(0);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
