using UnityEngine;

/// <summary>
/// Empty holder component; Start and Update do nothing yet.
/// </summary>
public class GoldControl : MonoBehaviour
{
    //*****************起始函数
    private void Start()
    {
       
    }

    // Update is called once per frame
    private void Update()
    {
       
    }
}
