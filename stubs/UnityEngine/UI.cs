// Stands in for the Unity engine: the UI components and the pointer events that the scripts use.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}

	public class ScrollRect : MonoBehaviour
	{
		public Vector2 normalizedPosition;
	}

	/// A tap runs onClick while the button is interactable.
	public class Button : MonoBehaviour, IPointerClickHandler
	{
		public bool interactable = true;
		public Action onClick;

		public void OnPointerClick (PointerEventData eventData)
		{
			if (interactable && onClick != null)
				onClick ();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick (PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag (PointerEventData eventData);
	}

	public interface IEndDragHandler
	{
		void OnEndDrag (PointerEventData eventData);
	}
}
