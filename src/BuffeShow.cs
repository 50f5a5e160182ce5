/*
 * Drives a buff indicator. On activation it picks the icon for Left and Right displays. Each frame
 * it copies the player's remaining buff time into a fill image and deactivates itself once that
 * reaches zero, so reactivating it reruns the icon choice.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BuffShowInfo
{
    public BuffShowType showType = BuffShowType.Normal;
    public LuckBox.BuffType buffType;
}

public class BuffeShow : MonoBehaviour
{
    public BuffShowInfo _info;

    public Image fill;

    public Sprite[] buffSprites;

	private void OnEnable()
	{
        switch (_info.showType)
        {
            case BuffShowType.Normal:
                break;
            case BuffShowType.Left:
                // Enum values map one below their index: a buffType of 1 uses buffSprites[0], so
                // the value must lie between 1 and the array length.
                this.GetComponent<Image>().sprite = buffSprites[(int)_info.buffType - 1];
                break;
            case BuffShowType.Right:
                this.GetComponent<Image>().sprite = buffSprites[(int)_info.buffType - 1];
                break;
            
        }
    }

	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {

        switch (_info.showType)
        {
            case BuffShowType.Normal:
                fill.fillAmount = Player.Instance.GetBuffTimer(_info.buffType);
                break;
            case BuffShowType.Left:
                fill.fillAmount = Player.Instance.GetBuffTimer(_info.buffType, true);
                break;
            case BuffShowType.Right:
                fill.fillAmount = Player.Instance.GetBuffTimer(_info.buffType);
                break;
            
        }

        // Deactivating here triggers OnEnable again on the next activation, which refreshes the
        // sprite.
        if (fill.fillAmount <= 0)
            this.gameObject.SetActive(false);

    }
}
