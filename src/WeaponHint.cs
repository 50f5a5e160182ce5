/*
 * Shows weapon hints by buff type: enabling the component hides every listed item, then
 * HintAnimationByType shows and animates the items whose type matches and hides the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponHint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    public List<WeaponItem> weaponList;

    /// <summary>
    /// Hides all items each time the object is enabled, so a hint from an earlier showing does not
    /// stay visible.
    /// </summary>
    private void OnEnable()
    {
        for (int i=0;i<weaponList.Count;i++)
        {
            weaponList[i].gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void HintAnimationByType(LuckBox.BuffType type)
    {
        for (int i = 0; i < weaponList.Count; i++)
        {
            // Several items with the same type will all be shown together.
            if(weaponList[i].myType==type)
            {
                weaponList[i].gameObject.SetActive(true);
                weaponList[i].ImageAnimation();
            }
            else
            {
                weaponList[i].gameObject.SetActive(false);
            }
        }
    }

}
