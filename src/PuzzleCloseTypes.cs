/// <summary>
/// Enum of three close outcomes, Exit, Fail and Solve, numbered 0 to 2.
/// </summary>
public enum PuzzleCloseTypes
{
	Exit,
	Fail,
	Solve,
}
