using System.Collections;
using UnityEngine;
using UserInterface.System;

/// <summary>
/// Shows an animal the first time it appears in a level: its name is shown and its home pulses
/// for a few seconds, or until a tap, and then the player may draw.
/// </summary>
public class AnimalIntroduction : MonoBehaviour
{
	private const float _SHOW_TIME = 3f;
	private const float _MIN_SHOW_TIME = 0.5f;

	private bool _showing;

	public void ShowcaseAnimal(int lineId, int spriteId)
	{
		_showing = true;
		GameControl control = Control();
		if (control != null)
			control.AnimalNameText(PathMediator.ReturnAnimalByID(spriteId).name);
		StartCoroutine(Showcase(lineId));
	}

	// Ends a showcase at once, as when the screen turns.
	public void VoidIntroduction()
	{
		if (!_showing)
			return;
		StopAllCoroutines();
		EndIntroduction();
	}

	private IEnumerator Showcase(int lineId)
	{
		Puzzle.Instance.ShowHome(lineId);
		float time = 0;
		while (time < _SHOW_TIME)
		{
			time += Time.deltaTime;
			if (time > _MIN_SHOW_TIME && Input.GetMouseButtonDown(0))
				break;
			yield return null;
		}
		EndIntroduction();
	}

	private void EndIntroduction()
	{
		_showing = false;
		GameControl control = Control();
		if (control != null)
			control.AnimalNameText(string.Empty, false);
		GridInput.Instance.StopInput(false);
		// As the puzzle does when no animal is introduced.
		Puzzle.Instance.CheckTutorialMisc();
	}

	private static GameControl Control()
	{
		GameState state = StateMachine.State as GameState;
		return state == null ? null : state.GetControl<GameControl>();
	}
}
