using UnityEngine;

public class CameraMgr : MonoBehaviour {
    public Camera mergeCamera;
    public static CameraMgr Instance;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    void Awake()
    {
        // Set in Awake so other scripts can use Instance from their Start; the last instance to
        // wake wins.
        Instance = this;
    }

    public void SetMergeCameraState(bool flag)
    {
        // Toggles the camera's whole GameObject, so its components are switched along with it.
        mergeCamera.gameObject.SetActive(flag);
    }
}
