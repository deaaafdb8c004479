/*
 * Popup shown after a lost level. It keeps that level's data so its two actions can either load a
 * MapState built from the level or reload the same level.
 */
using UnityEngine;
using UserInterface.System;

namespace UserInterface
{
    public class LosePopup : Popup
    {
        private LevelData _levelData;

        public LosePopup(LevelData data)
        {
            _levelData = data;
        }

        protected override string UiToLoad
        {
            get { return "LosePopup"; }
        }

		public void MapReturn()
		{
            UserInterface.System.StateMachine.LoadNewState(new MapState(_levelData, false));
		}
		
		public void RestartLevel()
		{
			UserInterface.System.StateMachine.LoadNewState(new GameState(_levelData));
		}
	}    
}
