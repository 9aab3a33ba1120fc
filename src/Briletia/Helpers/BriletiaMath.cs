using UnityEngine;

namespace Briletia.Helpers
{
    public enum InterpolationTypes
    {
        Linear,
        Smooth,
        /// <summary>
        /// Camera transitions use Smoother.
        /// </summary>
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
        /// <summary>
        /// IntRange.Lerp uses Regular.
        /// </summary>
        Regular,
        Floor,
        Ceiling
    }
}
