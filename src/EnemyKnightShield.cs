/*
 * Gives the enemy a one-time shield: at enable it records current HP as the total and sets
 * shieldHp from shieldPercent, then shows the shield and sets the KnightShield property type once
 * HP falls to conditionPercent of that total.
 */
using UnityEngine;

/// <summary>
/// 骑士 表现类
/// </summary>

public class EnemyKnightShield : EnemyProperty
{
	[Header("保护罩")]
	public GameObject shieldGo;

	[Header("触发的血量条件"), Range(0,1)]
	public float conditionPercent;

	[Header("护盾厚度")]
	public float shieldPercent;

	private bool isUsed = false;

	/// <summary>
	/// 当前血量
	/// </summary>
	private long curHp;

	/// <summary>
	/// 总血量
	/// </summary>
	private long totalHp;

	private void OnEnable()
	{
		totalHp = _enemy.curHP;
		shieldGo.SetActive(false);
		isUsed = false;
		_enemy.shieldHp = (long)(totalHp*shieldPercent);
		_enemy.propertyType = Enemy.PropertyType.None;
		_enemy.OnHideShieldEvent += HideShield;
	}

	private void OnDisable()
	{
		_enemy.OnHideShieldEvent -= HideShield;
	}

	protected override void Update ()
	{
		// isUsed limits this to one trigger per enable; with a total of 1000 and 0.3 it triggers
		// at 300 HP or less.
		if(_enemy.curHP <= totalHp * conditionPercent && isUsed == false)
		{
			shieldGo.SetActive(true);
			isUsed = true;
			_enemy.propertyType = Enemy.PropertyType.KnightShield;

		}
		base.Update();
	}

	private void OnTriggerEnter(Collider target)
	{
	}

	private void HideShield()
	{
		shieldGo.SetActive(false);
	}
}
