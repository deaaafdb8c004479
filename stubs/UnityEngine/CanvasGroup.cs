// Part of the Unity engine stand-in: CanvasGroup, which holds its alpha and whether it takes input.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		CanvasGroup()
		{
		}

		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
