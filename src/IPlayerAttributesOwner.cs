/// <summary>
/// A scene script that takes the profile's attributes; PlayerAttributes.UpdateWith pushes them to
/// every one it finds.
/// </summary>
public interface IPlayerAttributesOwner
{
	void UpdatePlayerAttributes(PlayerAttributes attributes);
}
