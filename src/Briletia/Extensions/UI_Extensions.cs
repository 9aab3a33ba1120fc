/*
 * UI helpers: the mouse position in world space via the main camera, a check that no CanvasGroup
 * on a button or its parents blocks interaction, and a texture's full rect.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Briletia.Extensions
{
	public static class UI_Extensions
	{
		public static Vector2 WorldMousePosition => (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		public static bool IsCanvasGroupInteractable(this Button b)
		{
			foreach(CanvasGroup group in b.GetComponentsInParent<CanvasGroup>())
				if(!group.interactable) return false;
			return true;
		}
		
		public static Rect GetTextureRect(this Texture2D tex)
		{
			return new Rect(0, 0, tex.width, tex.height);
		}
	}
}
