using UnityEngine;

/// <summary>
/// Keeps the camera at a fixed offset from its target.
/// </summary>
public class CameraController : MonoBehaviour
{
    public Transform Target = null;                                 // The transform to follow, set by Game.Init
    [SerializeField]
    Vector3 Offset = new Vector3(-8, 10, -8);                       // Camera position relative to the Target

    void LateUpdate()
    {
        if (Target)
        {
            transform.position = Target.position + Offset;
        }
    }
}
