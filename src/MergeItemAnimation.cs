/*
 * Clones the effect prefab under this object and starts its animation with the given sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MergeItemAnimation : MonoBehaviour
{
    public UIPlaneItemAnimation planeAnim;
    public GameObject mixPlaneEffect; 

    void Start()
    {
    }

    void Update()
    {
    }

    public void PlayMixEffect(Sprite sp)
    {
        GameObject go = Instantiate(mixPlaneEffect, transform);
        // The prefab needs a MixPlaneEffect component; otherwise effect is null here.
        MixPlaneEffect effect = go.GetComponent<MixPlaneEffect>();
        effect.StartMixAnimation(sp);
    }
}
