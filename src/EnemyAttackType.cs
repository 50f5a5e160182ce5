/// <summary>
/// There is no zero member, so a default value matches no named attack type.
/// </summary>
public enum EnemyAttackType
{
	Linear = 1, // 直线
	Triangle = 2, // 三角形
}
