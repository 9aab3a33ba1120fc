using UnityEngine;

namespace Briletia.Helpers {

    /// <summary>
    /// Camera.main must exist when WorldMousePosition is read. The mouse position's z of 0 is taken
    /// as distance from that camera.
    /// </summary>
    public static class UI_Helper {
        #region Mouse Position Helpers
        /// <summary>
        /// Mouse Position in ABSOLUTE World Space Position<para/>
        /// https://docs.unity3d.com/ScriptReference/Camera.ScreenToWorldPoint.html
        /// </summary>
        public static Vector2 WorldMousePosition => (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);

        #endregion Mouse Position Helpers
    }
}
