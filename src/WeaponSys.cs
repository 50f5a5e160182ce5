/*
 * Spawns weapon models into two alternating mount slots, left and right, from a list of prefabs
 * matched by weapon type. GenerateWeaponByType picks the slot, replaces whatever model it held,
 * initialises the new one from the config and plays its fade-in. Update wires debug keys to it and
 * to player power-ups. curPosTypeSt is the shared state: it remembers the last slot filled so the
 * next call takes the other one. When the Player on the same object raises its clear-screen event,
 * both slots are emptied and the rotation restarts at the left.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponSys : MonoBehaviour {

    [Header("左位置")]
    public WeaponPosTypeStruct leftPosSt;
    [Header("右位置")]
    public WeaponPosTypeStruct rightPosSt;
    //当前的位置
    private WeaponPosTypeStruct curPosTypeSt;
    //所有武器
    public List<WeaponTypeModel> listWeapons;
    public WeaponConfig _weaponConfig;

    /// <summary>
    /// Set in Awake, so it is valid only after this component has awakened, and a later instance
    /// overwrites it.
    /// </summary>
    public static WeaponSys Instance;
    private BuffShowType _showType;
    private void Awake()
    {
        Instance = this;
    }
    void Start () {
		
	}
	
	/// <summary>
	/// Each key is checked on its own, so several keys pressed in one frame spawn several weapons
	/// in turn.
	/// </summary>
	void Update () {
        if (Input.GetKeyDown(KeyCode.C))
        {
            GenerateWeaponByType(WeaponType.PowerShell, out _showType);
        }
        if (Input.GetKeyDown(KeyCode.V))
        {
            GenerateWeaponByType(WeaponType.Laser, out _showType);
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            GenerateWeaponByType(WeaponType.SplitShell, out _showType);
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            GenerateWeaponByType(WeaponType.RotateShell, out _showType);
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            GenerateWeaponByType(WeaponType.DoubleFire, out _showType);
        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            Player.Instance.StartAddFirePower();
        }
        if (Input.GetKeyDown(KeyCode.O))
        {
            Player.Instance.StartAddShootSpeed();
        }
    }

    /// <summary>
    /// 根据武器类型生成武器
    /// </summary>
    /// <param name="type"></param>
    /// <param name="showType">仅用来确定UI</param>
    public void GenerateWeaponByType(WeaponType type , out BuffShowType showType)
    {
        // Stays Normal only when no prefab matches the type and nothing is spawned.
        showType = BuffShowType.Normal;
        WeaponTypeModel model = listWeapons.Find(wtm => wtm.type == type);
        if(model == null)
        {
            Debugger.LogError("Cannot find weapon " + type);
            return;
        }
        // Alternates slots: the first call goes left, the second right, and the third left again.
        if(curPosTypeSt == null || curPosTypeSt == rightPosSt) //使用左边
        {
            showType = BuffShowType.Left;
            curPosTypeSt = leftPosSt;
        }
        else//右边
        {
            showType = BuffShowType.Right;
            curPosTypeSt = rightPosSt;
        }
        if (curPosTypeSt.curWeaponModel)
        {
            // The old model is removed before the new one is placed, so each slot holds at most
            // one model.
            Destroy(curPosTypeSt.curWeaponModel);
            curPosTypeSt.curWeaponModel = null;
        }
        
        curPosTypeSt.curWeaponModel = Instantiate(model.weaponPrefab);
        WeaponInfo weaponInfo = Launch.Instance._weaponConfig.GetInfo(type);
        curPosTypeSt.curWeaponModel.GetComponent<AbstractWeapon>().Init(weaponInfo, curPosTypeSt.posType);
        curPosTypeSt.curWeaponModel.transform.SetParent(curPosTypeSt.leftPos);
        curPosTypeSt.curWeaponModel.transform.localPosition = Vector3.zero;

        //弹出动画
        var weaponFadeMove = curPosTypeSt.curWeaponModel.GetComponent<WeaponFadeMove>();
        weaponFadeMove._posType = curPosTypeSt.posType;
        weaponFadeMove.WeaponFadeIn();
    }

    void OnEnable()
    {
        GetComponent<Player>().ClearScreenEvent += DestoryWeaponModel;
    }
    void OnDisable()
    {
        GetComponent<Player>().ClearScreenEvent -= DestoryWeaponModel;
    }
    void DestoryWeaponModel()
    {
        Destroy(leftPosSt.curWeaponModel);
        leftPosSt.curWeaponModel = null;

        Destroy(rightPosSt.curWeaponModel);
        rightPosSt.curWeaponModel = null;

        // Reset so the next spawn starts on the left slot.
        curPosTypeSt = null;
    }
}
