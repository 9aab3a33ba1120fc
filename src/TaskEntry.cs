/*
 * Exposes a single UI Text field, assignable in the Unity inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskEntry : MonoBehaviour
{
    public Text Text;
}
