/// <summary>
/// An empty interface; implementing it adds no members to a type.
/// </summary>
public interface IPlayerProfile
{
}
