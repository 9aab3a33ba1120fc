// Stand-in for Unity's engine: canvases, UI graphics, buttons, layout groups, events and the event system.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Behaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => _listeners.Add(call);

		public void Invoke()
		{
			foreach (UnityAction call in _listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		public void Select() => EventSystems.EventSystem.current?.SetSelectedGameObject(gameObject);
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public enum Constraint
		{
			Flexible,
			FixedColumnCount,
			FixedRowCount
		}

		public Constraint constraint;
		public int constraintCount = 2;
		public Vector2 cellSize = new Vector2(100, 100);
		public RectOffset padding = new RectOffset();
		public Vector2 spacing;
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Return clicks the selected button while it is active; UpArrow and DownArrow select the
	/// previous and next active button.
	/// </summary>
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }

		public GameObject firstSelectedGameObject;
		public GameObject currentSelectedGameObject { get; private set; }

		/// <summary>
		/// Only stores the object; Unity also sends deselect and select events to the old and new
		/// selection.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

		void OnEnable() => current = this;

		void Update()
		{
			GameObject selected = currentSelectedGameObject;
			if (selected == null || !selected.activeInHierarchy)
				return;
			if (Input.GetKeyDown(KeyCode.Return))
				selected.GetComponent<UI.Button>()?.onClick.Invoke();
			int step = Input.GetKeyDown(KeyCode.DownArrow) ? 1 : Input.GetKeyDown(KeyCode.UpArrow) ? -1 : 0;
			// Steps through buttons in FindObjectsOfType order; Unity navigates by each
			// Selectable's navigation settings.
			UI.Button[] buttons = FindObjectsOfType<UI.Button>();
			int index = Array.FindIndex(buttons, b => b.gameObject == selected) + step;
			if (step != 0 && index >= 0 && index < buttons.Length)
				buttons[index].Select();
		}
	}
}
