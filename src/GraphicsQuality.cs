/// <summary>
/// A single quality setting, Normal, which is also the default value 0.
/// </summary>
public enum GraphicsQuality
{
	Normal
}
