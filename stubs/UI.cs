// Stand-in for the Unity engine's UI and event system: text components, and UI objects that the
// host places at screen rects so that touches can hit them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		public GameObject currentSelectedGameObject;
		readonly List<(GameObject ui, Rect rect, Action onClick)> placed = new List<(GameObject, Rect, Action)>();

		void Awake() { current = this; }

		/// <summary>The host puts a UI object at a screen rect, with what a click on it calls.</summary>
		public void Place(GameObject ui, Rect rect, Action onClick = null) { placed.Add((ui, rect, onClick)); }

		/// <summary>The screen rect of the active UI object of that name.</summary>
		public Rect RectOf(string name) { return placed.First(p => p.ui.activeInHierarchy && p.ui.name == name).rect; }

		public bool IsPointerOverGameObject(int pointerId)
		{
			return Input.touches.Any(t => t.fingerId == pointerId && Hit(t.position).ui);
		}

		(GameObject ui, Rect rect, Action onClick) Hit(Vector2 position)
		{
			return placed.FirstOrDefault(p => p.ui.activeInHierarchy && p.rect.Contains(position));
		}

		// A touch that begins on a UI object selects it and clicks it; a text can't be selected.
		internal void Press(Vector2 position)
		{
			var hit = Hit(position);
			if (!hit.ui) return;
			currentSelectedGameObject = hit.ui.GetComponent<UnityEngine.UI.Text>() ? null : hit.ui;
			hit.onClick?.Invoke();
		}
	}
}
