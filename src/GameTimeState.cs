/// <summary>
/// None, the default 0, then SlowingDown and Restoring.
/// </summary>
public enum GameTimeState
{
	None,
	SlowingDown,
	Restoring
}
