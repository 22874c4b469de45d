// Stand-in for the Unity engine's UI and events (not the engine itself): nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
				call(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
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

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		Image targetImage;

		public Image image
		{
			get { return targetImage != null ? targetImage : GetComponent<Image>(); }
			set { targetImage = value; }
		}

		/// <summary>Interactable itself and in every CanvasGroup above it.</summary>
		public bool IsInteractable()
		{
			// Every CanvasGroup above counts here, while Unity stops at a group that sets
			// ignoreParentGroups.
			foreach (CanvasGroup group in gameObject.GetComponentsInParent<CanvasGroup>())
				if (!group.interactable)
					return false;
			return interactable;
		}
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		bool on;

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
		public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();
		float horizontal;

		public float horizontalNormalizedPosition
		{
			get { return horizontal; }
			set
			{
				horizontal = value;
				onValueChanged.Invoke(new Vector2(value, 0));
			}
		}
	}
}
