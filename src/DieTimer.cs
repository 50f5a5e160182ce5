/*
 * Destroys or deactivates its GameObject once dieTime seconds of Update time have passed.
 */
using UnityEngine;

public class DieTimer : MonoBehaviour
{
    [Header("销毁/隐藏的时间")]
    public float dieTime = 1.0f;

    [Header("销毁/隐藏")]
    public bool isHide = false;	

    float _curTime;

    void Start()
    {
    }

    void Update()
    {
        if (_curTime >= dieTime)
        {
            if (isHide)
                Hide();
            else
                Destroy();

            // Resetting lets a hidden object count a full dieTime again after it is reactivated.
            _curTime = 0;
        }

        _curTime += Time.deltaTime;
    }

    void Destroy()
    {
        // The argument picks Unity's Object.Destroy rather than this method.
        Destroy(gameObject);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
