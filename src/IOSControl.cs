using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class IOSControl : MonoBehaviour
{
    public static IOSControl _instance;
    public void Awake()
    {
        // Last Awake wins; Init runs right after the instance is set.
        _instance = this;
        Init();
    }

    public void Init()
    {

    }

    /// <summary>
    /// 震动
    /// </summary>
    public void ShockFun()
    {
    }

    /// <summary>
    /// 请求应用内评分
    /// </summary>
    public void RequestScoreFun()
    {
    }

    /// <summary> 推送通知
    /// </summary>
    /// <param name="type"></param>
    public void PushMessege(PushType type)
    {
    }
}
