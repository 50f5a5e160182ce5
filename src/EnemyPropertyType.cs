/// <summary>
/// None is zero, so a default value means the enemy has no special property.
/// </summary>
public enum EnemyPropertyType
{
	None = 0, // 无
	BigMouth = 1, //血怪
	KnightShield = 2, //护盾怪
	HealthGained = 3, //加血怪
	DeathRevenge = 4, //死亡复仇
}
