using UnityEngine;
using Briletia.Helpers;


namespace Briletia.Extensions {
    public static class RectTransformExtensions {

        #region coordinate space extensions

        /// <summary>
        /// Convert the absolute Rect in local space to the world space
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <returns></returns>
        public static Rect ToWorldSpaceRect(this RectTransform rectTransform) {
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right. Corners 0 and
            // 2 give position and size, and z is dropped.
            Vector3[] v = new Vector3[4];
            rectTransform.GetWorldCorners(v);
            // Abs keeps width and height positive. For a rotated rect the result spans only those
            // two corners.
            return new Rect(v[0].x, v[0].y, Mathf.Abs(v[2].x - v[0].x), Mathf.Abs(v[2].y - v[0].y));
        }

        #endregion coordinate space extensions


        #region axis-based setters / getters / transforms

        /// <summary>
        /// Only change the 'width' or 'height' of this RectTransform without setting it manually<para/>
        /// This method keeps the other axis untouched.
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        public static void SetSizeDelta(this RectTransform rt, Axes axis, float value) {
            // sizeDelta equals the size only when both anchors on that axis coincide. Otherwise it
            // is added to the span between the anchors.
            switch (axis) {
                case Axes.X:
                    rt.sizeDelta = new Vector2(value, rt.sizeDelta.y);
                    break;
                case Axes.Y:
                    rt.sizeDelta = new Vector2(rt.sizeDelta.x, value);
                    break;
                // Any Axes value other than X or Y only logs a warning and changes nothing. The
                // same holds for every axis setter below.
                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set SizeDelta for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }

        /// <summary>
        /// Only change the 'x' or 'y' of this RectTransform's anchoredPosition without setting it manually<para/>
        /// This method keeps the other axis untouched.
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        public static void SetAnchoredPosition(this RectTransform rt, Axes axis, float value) {
            // anchoredPosition is the pivot's offset from the anchor reference point.
            switch (axis) {
                case Axes.X:
                    rt.anchoredPosition = new Vector2(value, rt.anchoredPosition.y);
                    break;
                case Axes.Y:
                    rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, value);
                    break;
                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set AnchoredPosition for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }




        /// <summary>
        /// Only change the 'x' or 'y' of this RectTransform's anchorMin without setting it manually<para/>
        /// This method keeps the other axis untouched.
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        public static void SetAnchorMin(this RectTransform rt, Axes axis, float value) {
            // Anchor values are fractions of the parent rect, from 0 to 1.
            switch (axis) {
                case Axes.X:
                    rt.anchorMin = new Vector2(value, rt.anchorMin.y);
                    break;
                case Axes.Y:
                    rt.anchorMin = new Vector2(rt.anchorMin.x, value);
                    break;
                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set AnchorMin for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }


        /// <summary>
        /// Only change the 'x' or 'y' of this RectTransform's anchorMax without setting it manually<para/>
        /// This method keeps the other axis untouched.
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        public static void SetAnchorMax(this RectTransform rt, Axes axis, float value) {
            switch (axis) {
                case Axes.X:
                    rt.anchorMax = new Vector2(value, rt.anchorMax.y);
                    break;
                case Axes.Y:
                    rt.anchorMax = new Vector2(rt.anchorMax.x, value);
                    break;
                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set AnchorMax for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }


        /// <summary>
        /// Sets the anchorMin for this RectTransform to be the specified alignment<para/>
        /// Does NOT have the same logic as 'SetPivot' or 'MoveCorner'!
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="anchor"></param>
        public static void SetAnchorMin(this RectTransform rt, Anchors anchor) {
            // For example, Anchors.Top gives (0.5, 1).
            rt.anchorMin = AnchorToVector(anchor);
        }

        /// <summary>
        /// Sets the anchorMax for this RectTransform to be the specified alignment<para/>
        /// Does NOT have the same logic as 'SetPivot' or 'MoveCorner'!
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="anchor"></param>
        public static void SetAnchorMax(this RectTransform rt, Anchors anchor) {
            rt.anchorMax = AnchorToVector(anchor);
        }


        /// <summary>
        /// Makes this Rect to be fully 'locked' to the specified anchor.
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="anchor"></param>
        public static void SetUniformAnchors(this RectTransform rt, Anchors anchor) {
            // With anchorMin equal to anchorMax the rect no longer stretches with the parent, and
            // sizeDelta gives its size directly.
            rt.SetAnchorMin(anchor);
            rt.SetAnchorMax(anchor);
        }



        /// <summary>
        /// Only changes the specified axis without setting the full Vector manually
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        public static void SetPivot(this RectTransform rt, Axes axis, float value) {
            switch (axis) {
                case Axes.X:
                    rt.pivot = new Vector2(value, rt.pivot.y);
                    break;
                case Axes.Y:
                    rt.pivot = new Vector2(rt.pivot.x, value);
                    break;
                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set Pivot for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }

        /// <summary>
        /// Only changes the pivot in the inspector (does not change anchorMax or anchoredPosition)<para/>
        /// Goes from 0f to 1f
        /// From Bottom to Top, from Left to Right
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="anchor"></param>
        public static void SetPivot(this RectTransform rt, Anchors anchor) {
            // Only pivot is assigned. Setting pivot from code keeps anchoredPosition, so the rect
            // shifts around that same position.
            rt.pivot = AnchorToVector(anchor);
        }

        /// <summary>
        /// Subtracts from this axis parent vertex start.<para/>
        /// Example [Axis X]: 0 means locked to the left, 50 means 50px from the left side, -50 means 50px from the right side, etc.
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        public static void SetOffsetMin(this RectTransform rt, Axes axis, float value) {
            // offsetMin is the lower-left corner measured from the lower-left anchor.
            switch (axis) {
                case Axes.X:
                    rt.offsetMin = new Vector2(value, rt.offsetMin.y);
                    break;
                case Axes.Y:
                    rt.offsetMin = new Vector2(rt.offsetMin.x, value);
                    break;
                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set OffsetMin for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }

        /// <summary>
        /// Subtracts from this axis parent vertex end.<para/>
        /// Example [Axis X]: 0 means locked to the right, 50 means 50px from the right side, -50 means 50px from the left side, etc.
        /// </summary>
        /// <param name="rt"></param>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        public static void SetOffsetMax(this RectTransform rt, Axes axis, float value) {
            // Counterpart of SetOffsetMin for the upper-right corner, measured from the
            // upper-right anchor.
            switch (axis) {
                case Axes.X:
                    rt.offsetMax = new Vector2(value, rt.offsetMax.y);
                    break;
                case Axes.Y:
                    rt.offsetMax = new Vector2(rt.offsetMax.x, value);
                    break;
                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set OffsetMax for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }







        /// <summary>
        /// Converts the given corner to the respective Vector2<para/>
        /// Used mainly in anchorMin, anchorMax and pivot
        /// </summary>
        /// <param name="corner"></param>
        /// <returns></returns>
        private static Vector2 CornerToVector(Corners corner) => AnchorToVector((Anchors)corner);

        /// <summary>
        /// Converts the given Anchor to the respective Vector2<para/>
        /// If the anchor is not 0-1 on any of the axis, it defaults to 50%
        /// </summary>
        /// <param name="anchor"></param>
        /// <returns></returns>
        private static Vector2 AnchorToVector(Anchors anchor) {
            // CornerToVector casts Corners straight to Anchors, so shared names must keep the same
            // numeric values in both enums.
            switch (anchor) {
                case Anchors.Center:
                    // x runs from 0 at the left to 1 at the right, and y from 0 at the bottom to 1
                    // at the top.
                    return new Vector2(0.5f, .5f);
                case Anchors.TopLeft:
                    return new Vector2(0f, 1f);
                case Anchors.Top:
                    return new Vector2(0.5f, 1f);
                case Anchors.TopRight:
                    return new Vector2(1f, 1f);
                case Anchors.Right:
                    return new Vector2(1f, 0.5f);
                case Anchors.BottomRight:
                    return new Vector2(1f, 0f);
                case Anchors.Bottom:
                    return new Vector2(0.5f, 0f);
                case Anchors.BottomLeft:
                    return new Vector2(0f, 0f);
                case Anchors.Left:
                    return new Vector2(0f, 0.5f);
            }
            // Any other Anchors value falls back to the center.
            return new Vector2(0.5f, .5f);
        }
        #endregion axis-based setters / getters / transforms
    }
}
