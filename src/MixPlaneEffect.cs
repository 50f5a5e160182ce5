/*
 * Puts one sprite on both the left and right images, then tweens both together to the world origin
 * over 0.1 seconds so they meet at one point.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class MixPlaneEffect : MonoBehaviour
{
    public Image leftImg;
    public Image rightImg;

    void Start()
    {
    }

    void Update()
    {
    }

    public void StartMixAnimation(Sprite sp)
    {
        leftImg.sprite = sp;
        rightImg.sprite = sp;

        leftImg.rectTransform.DOMove(Vector3.zero, 0.1f);
        rightImg.rectTransform.DOMove(Vector3.zero, 0.1f);
    }
}
