/// <summary>
/// Four enemy states, from Idle (0) through Turning and Running to Dying (3).
/// </summary>
public enum EnemyState
{
	Idle,
	Turning,
	Running,
	Dying
}
