/*
 * While EarningMgr reports five-multiple earning, spawns a randomly rotated, horizontally offset
 * gold effect under this transform every 0.05 seconds, each with a three-second DieTimer.
 */
using UnityEngine;

public class GoldRain : MonoBehaviour {
    [Header("金币预设")]
    public GameObject goldEffectPrefab;
    private float stepTime;
    private void Start() {
    }
    private void Update() {
        if (EarningMgr.Instance.IsFiveMultipleEarning()) {
            stepTime += Time.deltaTime;
            if (stepTime >= 0.05f) {
                PlayGoldEffect();
                // Subtracting keeps leftover time, so spawns average 20 per second; a long frame
                // still spawns only one.
                stepTime -= 0.05f;
            }
        }
    }
    private void PlayGoldEffect() {
        GameObject effect = Object.Instantiate(goldEffectPrefab, transform);
        effect.transform.localScale = Vector3.one;
        effect.transform.localEulerAngles = Vector3.forward * Random.Range(0, 360);
        // Integer Range excludes 64, so x runs from -640 to 630 in steps of 10.
        effect.transform.localPosition = Vector3.right * Random.Range(-64, 64) * 10f;
        DieTimer dieTimer = effect.AddComponent<DieTimer>();
        dieTimer.dieTime = 3f;
        dieTimer.isHide = false;
        effect.SetActive(true);
    }
}
