/*
 * MonoBehaviour that exposes inspector-assigned root transforms for pooled bullets, explosion
 * effects and missiles through a static Instance, which is set in Awake.
 */
using UnityEngine;

//游戏内对象池系统，统一管理游戏在由对象池管理的东西
public class GameObjectPoolSys : MonoBehaviour {

    [Header("飞机子弹缓存池根节点")]
    public Transform bulletRoot;
    [Header("炸开特效根节点")]
    public Transform effectRoot;
    [Header("导弹缓存池根节点")]
    public Transform shellRoot;

    public static GameObjectPoolSys Instance;
    void Awake () {
        Instance = this;
    }

    void Start () {
    	
    }
    void Update () {
    	
    }
}
