/*
 * Direction and axis enums; each Corners member shares its number with the matching Anchors
 * member.
 */
using UnityEngine;

namespace Briletia.Extensions
{
	public enum Anchors
	{
		Center,
		TopLeft = 1,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		BottomLeft,
		Left
	}

	public enum Axes
	{
		X,
		Y,
		Z,
		W
	};

	public enum Corners
	{
		TopLeft = 1,
		TopRight = 3,
		BottomRight = 5,
		BottomLeft = 7
	};
}
