using UnityEngine;

/// <summary>
/// Base of every window, tip and dialog: showing and hiding switch the object at once.
/// </summary>
public abstract class AbstractUIWindow : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
