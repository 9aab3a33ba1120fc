using UnityEngine;

/// <summary>
/// The key prompt beside a puzzle: the control to press, greyed out while disabled.
/// </summary>
public class ButtonPrompt : MonoBehaviour
{
	[SerializeField] Color _disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	bool _disabled;

	public PlayerControls ControlType { get; set; }

	public bool Disabled
	{
		get => _disabled;
		set
		{
			_disabled = value;
			GetComponent<SpriteRenderer>().color = value ? _disabledColor : Color.white;
		}
	}
}
