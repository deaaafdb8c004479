/*
 * Popup for a won level that holds the level, its completion data and the previous score for
 * WinPopupControl to read. It can wrap a control spawned in advance. Its navigation methods
 * forward to LevelEndNavigation or reload the level.
 */
using UnityEngine;
using UserInterface.System;

namespace UserInterface
{
	public class WinPopup : PreloadablePopup<WinPopupControl>
	{
		private LevelData _levelData;
		private CompletionData _completionData;

		public WinPopup(LevelData data, CompletionData completionData, float previousScore)
		{	
			_levelData = data;
			_completionData = completionData;
			
			PreviousScore = previousScore;
		}

        /// <summary>
        /// Variant for a control already spawned in advance, which is stored in PreloadedUi.
        /// </summary>
        public WinPopup(WinPopupControl preSpawn, LevelData data, CompletionData completionData, float previousScore)
		{
            PreloadedUi = preSpawn;
			
            _levelData = data;
			_completionData = completionData;

			PreviousScore = previousScore;
		}

        public LevelData LevelData
		{
			get { return _levelData; }
		}

        public CompletionData CompletionData
        {
            get { return _completionData; }
        }

		public float Score { get; private set; }

		public float PreviousScore { get; private set; }
		
		protected override string UiToLoad
		{
			get { return "WinPopup"; }
		}

        /// <summary>
        /// Continue and exit both use LevelEndNavigation.MapReturn. MapExit sets closeButton, so
        /// the map is loaded rather than another level unless the quest was just finished.
        /// </summary>
        public void MapReturn()
        {
            LevelEndNavigation.MapReturn(_levelData);
        }
        
        public void MapExit()
        {
            LevelEndNavigation.MapReturn(_levelData, true);
        }

		public void RestartLevel()
        {
			// The retry is reported under the level's global puzzle number from MapConstants
			// before the same level loads again.
			int puzzle = MapConstants.GlobalPuzzleNumber(_levelData.map, _levelData.quest, _levelData.level);
			AnalyticsEventHandler.levelRetry.FireEvent(puzzle);
			StateMachine.LoadNewState(new GameState(_levelData));
        }
    }
}
