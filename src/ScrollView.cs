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
        // First cell centre; each later cell is 240 units further right.
        float x = 120;
        float y = -150;
        int count = 40;

        for (int i = 0; i < count; i++)
        {
            GameObject tmpItem = GameObject.Instantiate(levelItem) as GameObject;

            tmpItem.transform.SetParent(content);
            tmpItem.transform.localScale = Vector3.one;
            tmpItem.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(x, y, 0);
            tmpItem.GetComponent<Item>().SetText(i);
            tmpItem.SetActive(true);
            x += 240;
        }

        // Content width equals cells times spacing, 40 by 240 giving 9600.
        content.sizeDelta = new Vector2(240 * count, 300);
        // Snap positions must exist before pageTo, which indexes them.
        scroller.ResetPos(count);
        scroller.pageTo(0);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
