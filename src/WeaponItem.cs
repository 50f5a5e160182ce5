using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class WeaponItem : MonoBehaviour {
    public LuckBox.BuffType myType;
    public Image infoImage;
    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    //出场动画
    public void ImageAnimation()
    {
        //先隐藏两个图片
        gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        // Both alphas start at zero so the sequence can fade them in; without this the icon shows
        // fully before the animation runs.
        infoImage.color = new Color(1, 1, 1, 0);

        //首先出来背后的星星图片
        Sequence sequence = DOTween.Sequence();
        sequence.Append(gameObject.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1), 0.2f));

        //之后缩放整体
        // Appended, so scaling starts only after the 0.2s backdrop fade, giving 0.5s total.
        sequence.Append(transform.DOScale(1, 0.1f));

        //缩放完毕之后，出来图片
        sequence.Append(infoImage.DOColor(new Color(1, 1, 1, 1), 0.2f));
    }




}
