/*
 * Shows a notification object, and sets a bool on its animators, while the configured PlayerPrefs
 * key is absent. The key is read only at Start, so SetUsed and SetUnused change what shows on the
 * next Start, not right away.
 */
using UnityEngine;

public class GenericPrefNotification : MonoBehaviour
{
	[SerializeField] private GameObject		_notification;
	[SerializeField] private Animator		_wobbleAnimator;
	[SerializeField] private Animator[]		_extraAnimators;
	[SerializeField] private string			_playerPrefString;
	[SerializeField] private string			_animatorBool = "Wobble";

	private void Start()
	{
		SetNotificationStatus();
	}

	private void SetNotificationStatus()
	{
		SetNotification(!PlayerPrefs.HasKey(_playerPrefString));
	}

	private void SetNotification(bool isOn)
	{
		_notification.SetActive(isOn);
		if(_wobbleAnimator != null)
		{
			_wobbleAnimator.SetBool(_animatorBool, isOn);
		}
		if(_extraAnimators.Length <= 0)
		{
			return;
		}
		for(int i = 0; i < _extraAnimators.Length; i++)
		{
			_extraAnimators[i].SetBool(_animatorBool, isOn);
		}
	}

	public void SetUsed()
	{
		PlayerPrefs.SetInt(_playerPrefString, 1);
	}

	public void SetUnused()
	{
		PlayerPrefs.DeleteKey(_playerPrefString);
	}
}
