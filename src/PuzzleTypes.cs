using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puzzle Types
///
/// Defines all puzzle types.
/// </summary>
public enum PuzzleTypes
{
	FastClick,
	Balance,
	Sort,
	Swipe,
	Fetch
}
