/// <summary>
/// Speed (0) and LastElement (1) are the only attributes defined.
/// </summary>
public enum PlayerAttributeID
{
	Speed,
	LastElement
}
