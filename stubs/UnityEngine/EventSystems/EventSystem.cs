// Part of the Unity engine stand-in: UnityEngine.EventSystems (UIBehaviour, EventSystem).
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
		protected EventSystem()
		{
		}

		// The most recently enabled event system.
		public static EventSystem current { get; private set; }

		// Nothing is ever selected: there are no pointer events.
		public GameObject currentSelectedGameObject
		{
			get { return null; }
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
