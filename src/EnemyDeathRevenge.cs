/*
 * Listens for the enemy's broken event and then spawns one enemy per ID in enemyNumList at this
 * position, each with a random prefab and a direction fanned out from a random start angle.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敌人死亡时，刷出另外的敌人
/// </summary>

public class EnemyDeathRevenge : EnemyProperty
{
	[Header("吐出病毒的ID列表")]
	public List<int> enemyNumList;
	[Header("吐出病毒的类型"), HideInInspector]
	public Enemy.HpType hpType = Enemy.HpType.Yellow;

	[Header("病毒的分裂次数"), HideInInspector]
	public int divideNum;

	private float angle = 0;

	/// <summary>
	/// 复活病毒时
	/// </summary>
	private void OnEnable()
	{
		_enemy.OnBrokenBehaviorEvent += DivideEnemy;
	}

	/// <summary>
	/// 病毒屏蔽时，
	/// </summary>
	private void OnDisable()
	{
		_enemy.OnBrokenBehaviorEvent -= DivideEnemy;
	}

	private void DivideEnemy()
	{
        // The integer range gives 0 to 89 degrees, and each spawn adds 72, so a start of 30 gives
        // directions 30, 102, 174 and so on.
        angle = Random.Range(0, 90);

		for (int i = 0; i < enemyNumList.Count; i++)
		{
            GameObject prefab = _enemyListConfig.modeList[Random.Range(0, _enemyListConfig.modeList.Count)];
			_Spawner(transform.position, prefab, _enemyConfig.GetInfo(enemyNumList[i]), new Enemy.EnemyIndex(0, i));
		}
		// The Spawner total rises once by the list count, while _Spawner adds one scene count per
		// enemy.
		Spawner.Instance.EnemyTotalNum += enemyNumList.Count;
	}

	private void _Spawner(Vector3 pos, GameObject _go, EnemyInfo info, Enemy.EnemyIndex index)
	{
		SceneManager.Instance.AddEnemyNum(1);

		Vector3 direction = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180),0);
		GameObject go = GameObject.Instantiate(_go,pos,Quaternion.identity);

        go.transform.SetParent(Spawner.Instance.virusRootPos);
        go.GetComponent<Enemy>().PropertyInitData(info,0, index, direction,0);

		angle += 72; 
	}

}
