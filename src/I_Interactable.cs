/*
 * Contract exposing a settable interactable flag and a read-only Sprite icon.
 */
using UnityEngine;

public interface I_Interactable
{
	bool IsInteractable { get; set; }

	Sprite Icon { get; }
}
