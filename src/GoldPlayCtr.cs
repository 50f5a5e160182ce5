/*
 * Keeps the shared GoldSpawn's gold-effect flag in step with this object's active state: on when
 * enabled, off when disabled, skipped when no spawner exists.
 */
using UnityEngine;

public class GoldPlayCtr : MonoBehaviour {
    private void OnEnable() {
        if (GoldSpawn.Instance != null) {
            GoldSpawn.Instance.SetPlayGoldEffectState(true);
        }
    }
    private void OnDisable() {
        if (GoldSpawn.Instance != null) {
            GoldSpawn.Instance.SetPlayGoldEffectState(false);
        }
    }
    private void Start() {
    }
    private void Update() {
    }
}
