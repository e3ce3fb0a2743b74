// Stand-in for the Unity engine: UI scrolling and layout components (plain values, no layout math).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] private RectTransform m_Content;
		[SerializeField] private bool m_Horizontal = true;
		[SerializeField] private bool m_Vertical = true;
		private Vector2 normalizedPosition = new Vector2(0f, 1f);

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public Vector2 velocity { get; set; }

		/// <summary>
		/// Unity derives this from the content's bounds and moves the content when it is set; here
		/// the number is only stored.
		/// </summary>
		public float horizontalNormalizedPosition
		{
			get { return normalizedPosition.x; }
			set { normalizedPosition.x = value; }
		}

		public float verticalNormalizedPosition
		{
			get { return normalizedPosition.y; }
			set { normalizedPosition.y = value; }
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class ContentSizeFitter : UIBehaviour
	{
	}
}
