/*
 * Spawns gold effect clones as children of this object and exposes an instance through a static
 * field. Each clone gets a random horizontal offset and a three-second DieTimer.
 */
using UnityEngine;

public class GoldSpawn : MonoBehaviour
{
    [Header("金币预置")]
    public GameObject goldPrefab;

    private float _curTimer = 0f;

    private float intervalTime = 0.1f;

    //次
    private int   numberTimes = 1;

    private bool isPlayGold = false;

    public static GoldSpawn Instance;

    //***********起始函数
    private void Awake()
    {
        // Every Awake overwrites Instance, so if several GoldSpawn objects exist, the last one to
        // wake is kept.
        Instance = this;
    }
    //***********起始函数
    private void Start()
    {
        
    }
    // Update is called once per frame
    private void Update()
    {
       
    }

    private void PlayGoldEffect()
    {
       

        GameObject effect = Instantiate(goldPrefab, transform);
        effect.transform.localScale    = Vector3.one;
        effect.transform.localEulerAngles = Vector3.zero;
        // The x offset is uniform between -3.5 and 3.5 local units, with y and z at zero.
        effect.transform.localPosition = Vector3.right * Random.Range(-3.5f, 3.5f);

        DieTimer timer = effect.AddComponent<DieTimer>();
        timer.dieTime = 3f;
        timer.isHide  = false;
        effect.SetActive(true);
    }

    public void SetPlayGoldEffectState(bool isPlay)
    {
        this.isPlayGold = isPlay;
    }
}
