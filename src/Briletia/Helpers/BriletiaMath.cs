/*
 * Easing helpers. ApplyLerp reshapes a 0..1 progress value by an InterpolationTypes curve. Both
 * Lerp overloads blend a toward b by that reshaped value, and the int overload then rounds the
 * result by an IntRounding mode.
 */
using UnityEngine;

namespace Briletia.Helpers
{
    public enum InterpolationTypes
    {
        Linear,
        Smooth,
        Smoother,
        Squared,
        InverseSquared,
        Cubic,
        InverseCubic,
        Sin,
        InverseSin
    }

    public enum IntRounding
    {
        Regular,
        Floor,
        Ceiling
    }

    /// <summary>
    /// Eases t, clamped to 0..1, by an interpolation type; each Inverse type mirrors its partner.
    /// </summary>
    public static class BriletiaMath
    {
        public static float ApplyLerp(float t, InterpolationTypes type)
        {
            t = Mathf.Clamp01(t);
            switch (type)
            {
                // Smooth is 3t²−2t³ and Smoother is 6t⁵−15t⁴+10t³, both flat at 0 and 1; at t 0.25
                // they give 0.15625 and about 0.1035.
                case InterpolationTypes.Smooth: return t * t * (3f - 2f * t);
                case InterpolationTypes.Smoother: return t * t * t * (t * (6f * t - 15f) + 10f);
                case InterpolationTypes.Squared: return t * t;
                // Mirroring turns a slow start into a fast one: at t 0.25 this gives 1 − 0.75² =
                // 0.4375.
                case InterpolationTypes.InverseSquared: return 1f - ApplyLerp(1f - t, InterpolationTypes.Squared);
                case InterpolationTypes.Cubic: return t * t * t;
                case InterpolationTypes.InverseCubic: return 1f - ApplyLerp(1f - t, InterpolationTypes.Cubic);
                case InterpolationTypes.Sin: return Mathf.Sin(t * Mathf.PI * 0.5f);
                case InterpolationTypes.InverseSin: return 1f - ApplyLerp(1f - t, InterpolationTypes.Sin);
                // Linear, and any value not listed above, returns t unchanged.
                default: return t;
            }
        }

        public static float Lerp(float a, float b, float t, InterpolationTypes type = InterpolationTypes.Linear)
        {
            // Because t is clamped, the result stays between a and b; for example, a 2, b 10, t
            // 1.5 returns 10.
            return a + (b - a) * ApplyLerp(t, type);
        }

        public static int Lerp(int a, int b, float t, InterpolationTypes type, IntRounding rounding)
        {
            float value = Lerp(a, b, t, type);
            switch (rounding)
            {
                case IntRounding.Floor: return Mathf.FloorToInt(value);
                case IntRounding.Ceiling: return Mathf.CeilToInt(value);
                // Regular and any unlisted mode use RoundToInt, which sends halves to the even
                // integer, so 2.5 gives 2 and 3.5 gives 4.
                default: return Mathf.RoundToInt(value);
            }
        }
    }
}
