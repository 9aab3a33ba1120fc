/*
 * Picks one of four 2D corners of a Bounds box from its min and max points, where top means max y
 * and right means max x.
 */
using UnityEngine;

namespace Briletia.Extensions {
    public static class BoundsExtensions {
        /// <summary>
        /// https://forum.unity.com/threads/convert-bounds-to-rectangle.275091/#post-1859858
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="corner"></param>
        /// <returns></returns>
        public static Vector2 GetCorner(this Bounds bounds, Corners corner) {
            switch (corner) {
                case Corners.TopLeft:
                    return new Vector2(bounds.min.x, bounds.max.y);
                case Corners.TopRight:
                    return bounds.max;
                case Corners.BottomRight:
                    return new(bounds.max.x, bounds.min.y);
                case Corners.BottomLeft:
                    return bounds.min;
            }
            // Any Corners value not matched above yields the origin; min and max come back with z
            // dropped by the Vector3-to-Vector2 conversion.
            return Vector2.zero;
        }
    }
}
