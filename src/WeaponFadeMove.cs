/*
 * Slides a wingman weapon in local space from startPos to targetPos and only then lets its
 * AbstractWeapon start firing. While the player reports buff time for this mount, Update blinks
 * the mesh object on and off; otherwise the mesh stays visible.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponFadeMove : MonoBehaviour
{
    [Header("位置类型")]
    public WeaponPosType _posType;

    [Header("初始位置")]
    public Vector3 startPos;
    [Header("目标位置")]
    public Vector3 targetPos;

    [Header("僚机网格")]
    public GameObject meshRenderer;

    private bool isTimeOver = false;
    private float curTime = 0;

    //启动动画
    public void WeaponFadeIn()
    {
        isTimeOver = false;
        transform.localPosition = startPos;
        // The callback is appended after the one-second move, so firing begins only once the
        // weapon has reached targetPos.
        Sequence _seq = DOTween.Sequence();
        var _tween = transform.DOLocalMove(targetPos, 1f);
        _seq.Append(_tween);
        _seq.AppendCallback(() =>
        {
            GetComponent<AbstractWeapon>().isStartFire = true;
        });
    }

    IEnumerator StartFire()
    {
        yield return new WaitForSeconds(1);
    }

    public void WeaponFadeOut()
    {
        isTimeOver = true;
    }

    void Update()
    {
        if(Player.Instance.GetWeaponBuffTime(_posType))
        { 
            curTime += Time.deltaTime;
            // curTime keeps growing and is never reset, so the remainder gives a 0.2 s cycle: at
            // 0.25 it is 0.05 and the mesh shows, at 0.35 it is 0.15 and it hides.
            if (curTime % 0.2f < 0.1f)
            {
                meshRenderer.gameObject.SetActive(true);
            }
            else
            {
                meshRenderer.gameObject.SetActive(false);
            }
        }
        else
        {
            meshRenderer.gameObject.SetActive(true);
        }
    }
}
