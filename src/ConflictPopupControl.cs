/*
 * Lets the player settle a conflict between server and local account data. BeginPopup shows the
 * icon of the service that the ConflictPopup reports. Each choice records isServer on the popup,
 * hides both buttons and shows the loading text. It then calls the UserController method for
 * Facebook or for the game services, with Close as the completion callback. SetUserId must be
 * called before a button is pressed, because the id goes with each request, and Escape is disabled
 * so a choice is required.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;
using ParseModule;

public class ConflictPopupControl : AnimatedPopupControl
{
	[SerializeField]
	private GameObject _serverButton;

	[SerializeField]
	private GameObject _localButton;

	[SerializeField]
	private GameObject _loadingText;

	[SerializeField]
	private Image _serviceIcon;

	[SerializeField]
	private Sprite _facebookIcon;

	[SerializeField]
	private Sprite _googlePlayIcon;

	[SerializeField]
	private Sprite _gameServicesIcon;

	[SerializeField]
	private Sprite _gameCircleIcon;

	/// <summary>
	/// Starts empty, and an empty id is what gets sent if SetUserId was never called.
	/// </summary>
	private string _userId = string.Empty;

	#region Setup

	public void SetUserId(string id)
	{
		_userId = id;
	}

	public ConflictPopup.Service GetService()
	{
		ConflictPopup popup = GetPopup<ConflictPopup>();
		// Without a ConflictPopup the service is Mock, which takes the game-service path in both
		// choices.
		return popup == null ? ConflictPopup.Service.Mock : popup.UsingService;
	}

	public override void BeginPopup ()
	{
		base.BeginPopup();

		ConflictPopup.Service service = GetService();

		Sprite sprite;

		// Set the sprite for our service
		switch(service)
		{
		case ConflictPopup.Service.Facebook:
			sprite = _facebookIcon;
			break;
		case ConflictPopup.Service.GooglePlay:
			sprite = _googlePlayIcon;
			break;
		case ConflictPopup.Service.GameCenter:
			sprite = _gameServicesIcon;
			break;
		case ConflictPopup.Service.GameCircle:
			sprite = _gameCircleIcon;
			break;
		default:
			// Mock, and any other unlisted service, clear the icon sprite.
			sprite = null;
			break;
		}

		_serviceIcon.sprite = sprite;
	}

	#endregion

	#region Interaction

	#region Use Server
	public void UseServer()
	{
		GetPopup<ConflictPopup>().isServer = true;

		// Remove input
		DisableButtons();

		ConflictPopup.Service service = GetService();

		switch(service)
		{
		case ConflictPopup.Service.Facebook:
			// The Facebook path also sends the current Facebook access token and its expiry.
			UserController.RetrieveFacebookAccount(_userId, FB.AccessToken, FB.AccessTokenExpiresAt, Close);
			break;
		case ConflictPopup.Service.GooglePlay:
		case ConflictPopup.Service.GameCenter:
		case ConflictPopup.Service.GameCircle:
		case ConflictPopup.Service.Mock:
			UserController.RetrieveGameServiceAccount(_userId, Close);
			break;
		default:
			Debug.Log("Generic use server goes here if you wanna do anything with that");
			break;
		}
	}
	#endregion

	#region Use Local
	public void UseLocal()
	{
		GetPopup<ConflictPopup>().isServer = false;

		// Remove input
		DisableButtons();

		ConflictPopup.Service service = GetService();

		switch(service)
		{
		case ConflictPopup.Service.Facebook:
			UserController.OverwriteFacebookAccount(_userId, FB.AccessToken, FB.AccessTokenExpiresAt, Close);
			break;
		case ConflictPopup.Service.GooglePlay:
		case ConflictPopup.Service.GameCenter:
		case ConflictPopup.Service.GameCircle:
		case ConflictPopup.Service.Mock:
			UserController.OverwriteGameServiceAccount(_userId, Close);
			break;
		default:
			Debug.Log("Generic use local goes here if you wanna do anything with that");
			break;
		}
	}

	#endregion

	/// <summary>
	/// Hiding both buttons at once stops a second choice while the first request runs.
	/// </summary>
	private void DisableButtons()
	{
		_serverButton.SetActive(false);
		_localButton.SetActive(false);
		_loadingText.SetActive(true);
	}

	public override void Escape()
	{
		// No Escaping this one.
	}

	#endregion
}
