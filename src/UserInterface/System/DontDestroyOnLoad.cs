/*
 * Marks its GameObject to survive scene loads, then removes this component.
 */
using UnityEngine;

namespace UserInterface.System
{
	public class DontDestroyOnLoad : MonoBehaviour
	{
		private void Start()
		{
			DontDestroyOnLoad(gameObject);

			Destroy(this);
		}
	}
}
