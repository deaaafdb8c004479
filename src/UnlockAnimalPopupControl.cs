/*
 * Popup control for unlocking an animal. On opening, it takes the product from its
 * UnlockAnimalPopup, fires the unlock achievement and fills in the titles, description and head
 * sprite. The chest-appear sound plays on the first pre-animation only, and the unlock sound plays
 * after each post-animation. The tutorial animal hides the continue button. Try Now closes the
 * popup and loads the bestiary state with the product and the tutorial flag.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;
using Purchasing;

public class UnlockAnimalPopupControl : AnimatedPopupControl
{
	/// <summary>
	/// Compared against the product's UniqueId to detect the tutorial animal.
	/// </summary>
	private const int _TUTORIAL_ANIMAL_INDEX = 21;

	[SerializeField]
	private Transform _spawnParent;

	[SerializeField]
	private Text _title;

	[SerializeField]
	private Text _tryNowText;

	[SerializeField]
	private Text _continueButton;

	[SerializeField]
	private Text _puzzleTitle;

	[SerializeField]
	private Text _description;

	[SerializeField]
	private Image _animalHead;

	[SerializeField]
	private GameObject _continueButtonObject;

	private GameObject _spawned;

	private AnimalProduct _product;

	private bool _isTutorial;

	/// <summary>
	/// Keeps the chest-appear sound to one play per instance, even when the pre-animation runs
	/// again.
	/// </summary>
	private bool playedSound;

	public override void BeginPopup()
	{
		base.BeginPopup();

		UnlockAnimalPopup popup = GetPopup<UnlockAnimalPopup>();

		// With no popup, _product stays null and SetUp is skipped, so Try Now would pass a null
		// product.
		if (popup != null)
		{
			_product = popup.Product;
			AchievementTriggers.UnlockAnimaSkin(_product.UniqueId);
			SetUp();
		}
	}

	public override void BeginPreAnimation()
	{
		base.BeginPreAnimation();

		if (!playedSound)
		{
			AudioPool.Instance.PlaySound(Audio.GetClip("chestAppear"));

			playedSound = true;
		}
	}

	public override void BeginPostAnimation()
	{
		base.BeginPostAnimation();

		AudioPool.Instance.PlayBestiaryUnlockSound();
	}

	private void SetUp()
	{
		_title.text = ScriptLocalization.Get("UNLOCKAN_Title");
		_tryNowText.text = ScriptLocalization.Get("UNLOCKAN_ViewNow");
		_continueButton.text = ScriptLocalization.Get("UNLOCKAN_Continue");
		_description.text = _product.Animal();

		_animalHead.sprite = _product.AnimalHead();

		_isTutorial = _product.UniqueId == _TUTORIAL_ANIMAL_INDEX;

		if (_isTutorial)
		{
			_continueButtonObject.SetActive(false);
		}
	}

	private void ClearSpawn()
	{
		if (_spawned != null)
		{
			Destroy(_spawned);
			_spawned = null;
		}
	}

	public void TapTryNow()
	{
		// Closes before loading the new state, so the popup does not carry over into it.
		Close();

		StateMachine.LoadNewState(new BestiaryState(BestiaryState.FromState.Map, _product, _isTutorial));
	}

	public void TapContinue()
	{
		Close();
	}

	protected override bool WaitForLoad()
	{
		return true;
	}

	protected override bool OverrideBackgroundFadeAmount()
	{
		return false;
	}
}
