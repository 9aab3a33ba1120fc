/*
 * While enabled, including in edit mode, makes the attached camera render with a replacement
 * shader, and resets the camera on disable.
 */
using UnityEngine;

namespace Briletia.Graphics {
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public class ApplyReplacementShader : MonoBehaviour {

        [SerializeField]
        private Shader _replacementShader;
        [SerializeField]
        private string _tag;

        private Camera _cam;

        private void OnEnable() {
            _cam = GetComponent<Camera>();
            // With no shader assigned, the camera keeps its normal rendering.
            if (_replacementShader != null) _cam.SetReplacementShader(_replacementShader, _tag);
        }

        private void OnDisable() {
            _cam.ResetReplacementShader();
        }
    }
}
