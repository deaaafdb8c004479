using UnityEngine;
using System.Collections.Generic;
using UserInterface.System;
using UserInterface.Menus;

/// <summary>
/// This class provides a set of tools for executing tutorial scenes
/// </summary>
public static class TutorialSequencer
{
	#region Variables

	static bool _isActive;
	static TutorialPointerPath _pointer = null;

	#endregion
	
	#region Properties

	/// <summary>
	/// Determines if the tutorial should be active for the current puzzle
	/// </summary>
	public static bool IsActive
	{
		get
		{
			return _isActive;
		}
		set
		{
			_isActive = value;
			// Turning the tutorial off also removes any pointer on screen.
			if (!_isActive) DestroyPointer();
		}
	}

	#endregion

	#region Methods

	/// <summary>
	/// Instantiates a new tutorial pointer path object
	/// </summary>
	public static void NewPointer()
	{
		// The old pointer is always cleared first, so at most one pointer exists at a time.
		DestroyPointer();

		if (!IsActive) return;

		TutorialPointerPath pointerPrefab = Resources.Load<TutorialPointerPath>("Tutorial/TutorialPointer");

		if (pointerPrefab == null)
			return;

		_pointer = GameObject.Instantiate<TutorialPointerPath>(pointerPrefab);

		if (_pointer == null)
			return;

		// The pointer follows the same longest unfinished line that a hint would show.
		List<GridElement> hintPath = HintVendor.GetTutorialLine();
		_pointer.LoadNewNodes(hintPath);
		_pointer.Playing = true;
	}

    /// <summary>
    /// Destroys the current tutorial pointer path object if it exists
    /// </summary>
	public static void DestroyPointer()
	{
		// If no pointer exists, do nothing since there is nothing to destroy
		if (_pointer == null) return;

		GameObject.Destroy(_pointer.gameObject);
		_pointer = null;
	}

	/// <summary>
	/// Interprets the given criteria string and executes the associated behaviour.
	/// </summary>
	/// <param name="criteria">Criteria - Identifies the tutorial to execute</param>
	public static void Interpret(string criteria)
	{
		if (criteria == null)
			return;

		// Lower-casing makes the criteria match regardless of case.
		criteria = criteria.ToLower();

		Debug.Log(string.Format("Interpret Tutorial String: {0}", criteria));

		switch (criteria)
		{
			case "food_pickup":
				if (FirstPlayAnalytics.IsFirstPlay())
					AnalyticsEventHandler.firstPlay.FireEvent("Food Pickup Tutorial");
				PopupMachine.Spawn(new TutorialFoodPopup(), false);
				break;
			case "multi_end":
				if (FirstPlayAnalytics.IsFirstPlay())
					AnalyticsEventHandler.firstPlay.FireEvent("Multi-End Tutorial");
				PopupMachine.Spawn(new TutorialMultiHomePopup(), false);
				break;
			case "bridge_pop":
				if (FirstPlayAnalytics.IsFirstPlay())
					AnalyticsEventHandler.firstPlay.FireEvent("Bridge Tutorial");
				PopupMachine.Spawn(new TutorialBridgePopup(), false);
				break;
			case "first_draw":
				GameState gState = StateMachine.State as GameState;
				// The draw text needs the game state; in any other state the request is ignored.
				if (gState == null) return;

				gState.ShowDrawText();
				break;
		}
	}

	#endregion
}
