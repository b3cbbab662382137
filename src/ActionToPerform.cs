/// <summary>
/// Either None, the default 0, or one of two launch actions.
/// </summary>
public enum ActionToPerform
{
	None,
	LaunchLevelSelectionTrainingMode,
	LaunchChallengeIntroTwoMode
}
