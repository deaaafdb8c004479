// Part of the Unity engine stand-in: UnityEngine.EventSystems (UIBehaviour, EventSystem with the current selection).
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected UIBehaviour()
		{
		}

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public class EventSystem : UIBehaviour
	{
		GameObject m_Selected;

		protected EventSystem()
		{
		}

		// The most recently enabled event system.
		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject
		{
			get { return m_Selected; }
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			m_Selected = selected;
		}

		void OnEnable()
		{
			current = this;
		}

		void OnDisable()
		{
			if (current == this)
				current = null;
		}
	}
}
