/*
 * Inspector-editable set of three materials tied to one enemy HP type.
 */
using UnityEngine;

[System.Serializable]
public class VirusMaterial {

    public Enemy.HpType _virusType;

    public Material maskMaterial;
    public Material outerRingMaterial;
    public Material insideMaterial;
}
