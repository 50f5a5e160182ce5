/*
 * Regenerates health over time, capped at the HP the enemy had when enabled.
 */
using UnityEngine;

/// <summary>
/// 血量恢复，可一直存在
/// </summary>

public class EnemyHealthGained : EnemyProperty
{
	private float curTime;
	private long totalHp;

	[Header("CD")]
	public float cdTime = 2.0f;

	[Header("回复血量的百分比"), Range(0,1)]
	public float healthPercent = 0.05f;

	private void OnEnable()
	{
		totalHp = _enemy.curHP;
		curTime = 0.0f;
	}

	protected override void Update ()
	{
		// The timer pauses while velocityPercent is below 1.
		curTime += Time.deltaTime * (Spawner.Instance.velocityPercent < 1f ? 0 : 1);
		if(curTime >= cdTime)
		{
			curTime = 0f;
			// Heals a fixed share of the enabled HP, for example 0.05 of 1000 adds 50 per cycle.
			_enemy.curHP += (long)(healthPercent*totalHp);
			_enemy.curHP = System.Math.Min(_enemy.curHP, totalHp);
			_enemy.UpdateMeshText();
		}

		base.Update();
	}
}
