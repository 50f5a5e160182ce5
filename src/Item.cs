/*
 * Shows a number in its text label; SetText writes the given index as a decimal string.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public Text text;
    void Start()
    {
    }
    void Update()
    {
    }

    public void SetText(int index)
    {
        text.text = index.ToString();
    }
}
