/// <summary>
/// Enum of four directions plus Interaction and Back, numbered 0 to 5.
/// </summary>
public enum PlayerControls
{
	Up,
	Down,
	Left,
	Right,
	Interaction,
	Back
}
