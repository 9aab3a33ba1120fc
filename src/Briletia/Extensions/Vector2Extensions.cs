/*
 * Random picks between a vector's x and y; the int version adds 1 so y itself can be returned.
 */
using UnityEngine;
namespace Briletia.Extensions
{
	public static class Vector2Extensions
	{
		public static float RandomXY(this Vector2 vec)
		{
			return Random.Range(vec.x, vec.y);
		}
		
		public static int RandomXY(this Vector2Int vec)
		{
			return Random.Range(vec.x, vec.y+1);
		}
	}
}
