// The host: builds in code the UI objects a scene file or prefab would hold (no art, no layout).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
	public static class Ui
	{
		/// <summary>A root canvas with its scaler and raycaster.</summary>
		public static GameObject Canvas(string name)
		{
			var canvas = new GameObject(name, typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
			canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
			return canvas;
		}

		/// <summary>A UI object under the parent, with the given components.</summary>
		public static GameObject Node(string name, Transform parent, params System.Type[] components)
		{
			var node = new GameObject(name, typeof(RectTransform));
			if (parent != null) node.transform.SetParent(parent, false);
			foreach (var component in components) node.AddComponent(component);
			return node;
		}

		public static T Add<T>(string name, Transform parent) where T : Component
		{
			return Node(name, parent).AddComponent<T>();
		}

		public static Text Label(string name, Transform parent, string text = "")
		{
			var label = Add<Text>(name, parent);
			label.text = text;
			return label;
		}

		public static Image Image(string name, Transform parent)
		{
			var image = Add<Image>(name, parent);
			image.sprite = Art.Blank;
			return image;
		}

		/// <summary>A button with an image and a child Text "Text" holding its label; the click runs onClick.</summary>
		public static Button Button(string name, Transform parent, string label = null, UnityAction onClick = null)
		{
			var button = Node(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
			button.image = button.GetComponent<Image>();
			if (label != null) Label("Text", button.transform, label);
			if (onClick != null) button.onClick.AddListener(onClick);
			return button;
		}

		public static Slider Slider(string name, Transform parent, float min = 0, float max = 1)
		{
			var slider = Add<Slider>(name, parent);
			slider.minValue = min;
			slider.maxValue = max;
			return slider;
		}
	}
}
