/*
 * Keeps the LevelData given by SetData, and LoadLevel starts a game state for the chosen level on
 * that same map before closing; SetData must come first.
 */
using UnityEngine;

public class CompletedRoadblockPopupControl : AnimatedPopupControl {
	private LevelData _data;

	#region Interaction

	public void LoadLevel(int level)
	{
		UserInterface.System.StateMachine.LoadNewState(new GameState(new LevelData(_data.map, -1, level)));
		Close();
	}

	#endregion

	#region Setup

	public void SetData(LevelData data)
	{
		_data = data;
	}

	#endregion
}
