/*
 * Shows one day of a sign-in reward row: Start writes the day number and amount into the texts,
 * and Refresh sets the mask and highlight by comparing that day with the sign-in manager's current
 * day and its claimed state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SignInItem : MonoBehaviour
{
    [Header("类型")]
    public CurrencyType _type;
	[Header("天数")]
	public int days;
	[Header("金币数量")]
	public int goldNum;
	[Header("选中的框框")]
	public GameObject selectGo;
	[Header("蒙版")]
	public GameObject mask;
	[Header("天数信息")]
	public Text daysText;
	[Header("金币显示")]
	public Text goldText;
	
    private void Start()
    {
        // The inspector value of _type is overwritten here, so every item holds Jewel once
        // started.
        _type = CurrencyType.Jewel;
        daysText.text = days.ToString();
        goldText.text = "x" + goldNum;
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void Refresh()
    {
        int currentDay = SignInMgr.Instance.CurDay;
        // Earlier days get only the mask. The current day always gets the highlight, plus the mask
        // once GetState is true. Later days get neither.
        if (days < currentDay)//已经领取
        {
            mask.SetActive(true);
            selectGo.SetActive(false);
        }
        else if (days == currentDay)
        {
            if (SignInMgr.Instance.GetState == true)//今天领过
            {
                mask.SetActive(true);
                selectGo.SetActive(true);
            }
            else//今天还没领
            {
                mask.SetActive(false);
                selectGo.SetActive(true);
            }
        }
        else//还没领取
        {
            mask.SetActive(false);
            selectGo.SetActive(false);
        }
    }
}
