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
        Tweener tween1 = gameObject.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1), 0.2f);
        sequence.Append(tween1);

        //之后缩放整体
        Tweener tween2 = transform.DOScale(1, 0.1f);
        // Appended, so scaling starts only after the 0.2s backdrop fade, giving 0.5s total.
        sequence.Append(tween2);

        //缩放完毕之后，出来图片
        Tweener tween3 = infoImage.DOColor(new Color(1, 1, 1, 1), 0.2f);
        sequence.Append(tween3);
    }




}
