/*
 * Color is passed by value, so setting alpha changes only the returned copy.
 */
using UnityEngine;

namespace Briletia.Extensions {
    public static class ColorExtensions {
        public static Color GetCopyWithAlpha(this Color c, float alpha) {
            c.a = alpha;
            return c;
        }
    }
}
