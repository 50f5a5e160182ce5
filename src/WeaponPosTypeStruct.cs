using UnityEngine;

/// <summary>
/// One weapon mount on the player: the model mounted there, its side and the node it hangs on.
/// </summary>
[System.Serializable]
public class WeaponPosTypeStruct
{
    public GameObject curWeaponModel;
    public WeaponPosType posType;
    public Transform leftPos;
}

[System.Serializable]
public class WeaponTypeModel
{
    public WeaponType type;
    public GameObject weaponPrefab;
}
