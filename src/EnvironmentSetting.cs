/*
 * Shows one background from the list at a time, starting from a random one; SetEnvironment
 * activates the entry at the index modulo the list count, hides the rest, and pressing P calls it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentSetting : MonoBehaviour
{
    public static EnvironmentSetting Instance = null;

    [Header("背景列表")] public List<GameObject> bgLists;

    private int currentEnvIndex;

    private int timer = 0;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
            SetEnvironment();
    }

    /// <summary>
    ///     加载随机环境
    /// </summary>
    public void InitEnvironment()
    {
        currentEnvIndex = Random.Range(0, bgLists.Count);
        SetEnvironment();
    }

    /// <summary>
    ///     设置环境
    /// </summary>
    public void SetEnvironment()
    {
        for (var i = 0; i < bgLists.Count; i++)
            if (currentEnvIndex % bgLists.Count == i)
                bgLists[i].SetActive(true);
            else
                bgLists[i].SetActive(false);
        // Because timer starts at 0, the first call advances the index at once; after that it
        // advances every third call, so later backgrounds stay for three calls.
        if (timer % 3 == 0)
        {
            currentEnvIndex++;
        }

        timer++;
    }
}
