// Part of the Unity engine stand-in: UnityEngine.UI layout (ILayoutSelfController, LayoutElement, AspectRatioFitter). They hold their values; no layout pass is run.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public interface ILayoutSelfController
	{
		void SetLayoutHorizontal();
		void SetLayoutVertical();
	}

	public class LayoutElement : UIBehaviour
	{
		protected LayoutElement()
		{
		}

		public float minWidth { get; set; } = -1f;
		public float minHeight { get; set; } = -1f;
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;

		public virtual void CalculateLayoutInputHorizontal()
		{
		}

		public virtual void CalculateLayoutInputVertical()
		{
		}

		// Asks for a new layout pass; none is run here.
		protected void SetDirty()
		{
		}
	}

	public class AspectRatioFitter : UIBehaviour
	{
		protected AspectRatioFitter()
		{
		}

		public float aspectRatio { get; set; } = 1f;
	}
}
