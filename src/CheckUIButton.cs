/*
 * On each left mouse release, plays the "buttonTap" clip through AudioPool if the EventSystem's
 * selected object has a Button and no StopClickSound component.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

	public class CheckUIButton : MonoBehaviour
	{
		Button _initialButton;

		Vector3 _initialPosition;
	
		void Update() {
			if (Input.GetMouseButtonUp(0)) {
				ValidateUp();
			}
		}

		Button SelectedButton() {
			// With no EventSystem in the scene there is no selection, so nothing plays.
			if (EventSystem.current == null) {
				return null;
			}

			GameObject obj = EventSystem.current.currentSelectedGameObject;
			return obj == null ? null : obj.GetComponent<Button>();
		}

		void ValidateUp() {
			Button button = SelectedButton();
			if (button == null) return;
			if (button.GetComponent<StopClickSound>() != null) return;
			PlayClick();
		}

		void PlayClick() {
			AudioPool.Instance.PlaySound(Audio.GetClip("buttonTap"));
		}
	}
