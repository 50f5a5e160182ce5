/*
 * Shows the chosen plane model under a fixed anchor and looks up bullet prefabs for plane indexes.
 * Awake caches the two configs from Launch.Instance, so Launch must be set up before this
 * component wakes.
 */
using UnityEngine;

public class SkinSys : MonoBehaviour {

    private PlaneMergeConfig _planeMergeConfig;
    private BulletListConfig _bulletListConfig;

    [Header("飞机模型生成位置")]
    public Transform planePos;
    public GameObject planeModel;
    [Header("适配原大小百分比")]
    public float scleSize;

    private void Awake()
    {
        _planeMergeConfig = Launch.Instance._planeMergeConfig;
        _bulletListConfig = Launch.Instance._bulletListConfig;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetPlaneMode(int index)
    {
        // Only one model is kept at a time; the previous one is destroyed before the new one is
        // fetched.
        if (planeModel != null)
        {
            Destroy(planeModel);
        }
        //按照ID获取飞机模型
        planeModel = PlaneMergeMgr.Instance.PlaneModeListConfig.GetPlaneMode(index);
        //添加到父物体
        planeModel.transform.SetParent(planePos);
        //调整缩放大小
        planeModel.transform.localScale = Vector3.one * scleSize;
        //设置生成位置
        planeModel.transform.localPosition = Vector3.zero;
        //重置角度
        planeModel.transform.localEulerAngles = Vector3.zero;
        //开启
        planeModel.GetComponent<PlaneModeParticleControl>().ParticleControl(ShowParticleType.PlayGame);
    }

    public GameObject GetBulletPrefab(int index)
    {
        // The plane index maps to a bullet name, and that name picks the prefab.
        string bulletName = _planeMergeConfig.GetPlaneMergeInfo(index).bulletName;
        GameObject bulletPrefab = _bulletListConfig.GetbulletMode(bulletName);
        // The returned object is renamed to the bullet name, so it matches the name used to look
        // it up.
        bulletPrefab.name = bulletName;
        return bulletPrefab;
    }
}
