using UnityEngine;

public class NewUIWindow : AbstractUIWindow
{
    /// <summary>
    /// Set in the inspector; identifies which window this is.
    /// </summary>
    [SerializeField]
    public UIWindowID window;

    public GameObject getGameObject
    {
        get { return gameObject; }
    }

    /// <summary>
    /// Instantiates the window prefab "prefab/UI/" + name.
    /// </summary>
    public static NewUIWindow Create(string name)
    {
        GameObject go = Instantiate(NewUITip.GetPrefable(name));
        return go.GetComponent<NewUIWindow>();
    }
}
