/// <summary>
/// Defines two achievement identifiers, None (0) and LastElement (1).
/// </summary>
public enum AchievementID
{
	None,
	LastElement
}
