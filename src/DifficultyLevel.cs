/// <summary>
/// A single difficulty, Normal, which is also the default value 0.
/// </summary>
public enum DifficultyLevel
{
	Normal
}
