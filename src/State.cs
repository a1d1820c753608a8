/// <summary>
/// Phases: three UI screens, then selecting, selected and moving.
/// </summary>
public enum State
{
	UI_Menu,
	UI_Shop,
	UI_Tutorial,
	WaitingToSelect,
	Selected,
	Moving
}
