/*
 * Popup control for an unlock that shows either a bestiary entry or a quickplay puzzle pack,
 * chosen by UnlockPopup.IsPuzzle. In entry mode it shows the page object, spawns the entry's panel
 * from Resources and shows a star count. In puzzle mode it shows the pack's name, description and
 * icon. Opening is two-stage: the first tap or Escape plays the chest-open sound and sets the
 * "Chest" trigger, and a later Escape closes the popup. Try Now loads the quickplay state for a
 * pack, or the bestiary state otherwise.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class UnlockPopupControl : AnimatedPopupControl
{
	[SerializeField]
	private Transform _spawnParent;

	[SerializeField]
	private Text _starCount;

	[SerializeField]
	private Text _title;

	[SerializeField]
	private Text _tryNowText;

	[SerializeField]
	private Text _continueButton;

	[SerializeField]
	private GameObject _pageObject;

	[SerializeField]
	private GameObject _puzzleObject;

	[SerializeField]
	private Image _puzzleIcon;

	[SerializeField]
	private Text _puzzleTitle;

	[SerializeField]
	private Text _puzzleDescription;

	private GameObject _spawned;

	private bool _isPuzzle;

	private bool playedSound;
	/// <summary>
	/// Set once the chest animation has been triggered. Escape uses it to choose between opening
	/// the chest and closing.
	/// </summary>
	private bool _isTapped;

	public override void BeginPopup()
	{
		base.BeginPopup();

		UnlockPopup popup = GetPopup<UnlockPopup>();

		if (popup != null)
		{
			_isPuzzle = popup.IsPuzzle;
			if (!_isPuzzle)
				SetEntry(popup.GetEntry());
			else
				SetPuzzle(popup.QpPackIndex);

			UpdateTexts();
		}
		// This also runs when no popup was found, because _isPuzzle then keeps its default of
		// false.
		if (!_isPuzzle)
			AchievementTriggers.UnlockQualityDocumentation();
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

	public void SetEntry(BestiaryEntry entry)
	{
		_pageObject.SetActive(true);
		_puzzleObject.SetActive(false);

		SpawnPanel(entry.leftResource);

		int totalStars = ParseModule.GameStateController.RetrieveUserTotalStarCount();

		if (_starCount != null)
		{
			// Shows the larger of the requirement and the player's total. A requirement of 30 with
			// 25 stars shows 30; with 40 stars it shows 40.
			_starCount.text = Mathf.Max(entry.starRequirement, totalStars).ToString();
		}
	}

	public void SetPuzzle(int index)
	{
		_pageObject.SetActive(false);
		_puzzleObject.SetActive(true);

		_puzzleTitle.text = QuickplayMediator.GetPackName(index);
		// The description is always requested with 0 as its second argument.
		_puzzleDescription.text = QuickplayMediator.GetPackDescription(index, 0);

		int totalStars = ParseModule.GameStateController.RetrieveUserTotalStarCount();

		if (_starCount != null)
		{
			_starCount.text = totalStars.ToString();
		}

		Sprite icon = QuickplayMediator.GetPackIcon(index);

		if (icon == null)
		{
			// A missing icon hides the image object instead of leaving the prefab's sprite
			// showing.
			_puzzleIcon.gameObject.SetActive(false);
		}
		else
		{
			_puzzleIcon.sprite = icon;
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

	private void SpawnPanel(string resource)
	{
		if (_spawnParent == null)
		{
			return;
		}

		// Clears before the resource checks, so a null or empty resource still removes the
		// previously spawned panel.
		ClearSpawn();

		if (resource == null)
		{
			return;
		}

		if (resource.Length == 0)
		{
			return;
		}

		GameObject resourceValue = Resources.Load<GameObject>(resource);

		if (resourceValue == null)
		{
			return;
		}

		_spawned = Instantiate(resourceValue);

		if (_spawned == null)
		{
			return;
		}

		// Passing false keeps the prefab's local layout values under the new parent.
		_spawned.transform.SetParent(_spawnParent, false);
	}

	public override void Escape()
	{
		if (_isTapped)
		{
			Close();
		}
		else
		{
			TapChest();
		}
	}

	public void TapChest()
	{
		if (_isTapped)
		{
			return;
		}

		// A tap during the intro animation is ignored and leaves _isTapped false, so a later tap
		// still works.
		if (IsAnimating)
		{
			return;
		}

		AudioPool.Instance.PlaySound(Audio.GetClip("chestOpen"));

		Animator animator = GetComponent<Animator>();

		if (animator == null)
		{
			// Without an Animator the popup closes at once, and _isTapped stays false.
			Close();

			return;
		}

		animator.SetTrigger("Chest");

		_isTapped = true;
	}

	public void TapTryNow()
	{
		if (_isPuzzle)
		{
			Close();

			StateMachine.LoadNewState(new QuickplayState());
		}
		else
		{
			Close();

			StateMachine.LoadNewState(new BestiaryState(BestiaryState.FromState.Map, true));
		}
	}

	public void TapContinue()
	{
		Close();

	}

	private void UpdateTexts()
	{
		// The title and Try Now keys switch with the mode. The continue key is the same for both
		// modes.
		_title.text = ScriptLocalization.Get(_isPuzzle ? "UNLOCK_QPTitle" : "BUN_Title");
		_tryNowText.text = ScriptLocalization.Get(_isPuzzle ? "UNLOCK_TryNow" : "UNLOCK_ViewNow");
		_continueButton.text = ScriptLocalization.Get("UNLOCK_Continue");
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
