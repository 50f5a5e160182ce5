/*
 * Lets a pooled object hand itself back to the shared GameObjectPool.
 */
using UnityEngine;
public class PoolObject : MonoBehaviour
{
    /// <summary>
    /// Unity never serializes this field into scene or prefab data.
    /// </summary>
    [System.NonSerialized]
    public string prefabName;


    public void Return()
    {
        GameObjectPool.Instance.ReturnObject(this);
    }
}
