/// <summary>
/// Scenes uses Arcade for "ALevel 01" and Tutorial for every "Level NN" scene.
/// </summary>
public enum GameplayType
{
	Arcade,
	Tutorial
}
