using System.Collections.Generic;
using ParseModule;
using Purchasing;
using UnityEngine;

namespace UserInterface.System
{
    /// <summary>
    /// State of the bestiary book: the animal store and the diary. It remembers where it was opened
    /// from, so the book can return there, and keeps the player's choice of animal for each path
    /// while it is open.
    /// </summary>
    public class BestiaryState : UiState
    {
        public enum FromState
        {
            Landing,
            Map,
            Quickplay
        }

        private const string _PREF_LOADED = "BestiaryPreviouslyLoaded";

        private readonly FromState _fromState;
        private readonly bool _defaultToBestiary;
        private readonly AnimalProduct _initialAnimal;
        private readonly bool _beginTutorial;
        private readonly bool _useLevelData;
        private readonly LevelData _levelData;

        public BestiaryState(FromState fromState)
        {
            _fromState = fromState;
        }

        /// <summary>
        /// Opens on the diary pages instead of the animal store.
        /// </summary>
        public BestiaryState(FromState fromState, bool defaultToBestiary)
        {
            _fromState = fromState;
            _defaultToBestiary = defaultToBestiary;
        }

        /// <summary>
        /// Opens on the path of the given animal, optionally running the store tutorial.
        /// </summary>
        public BestiaryState(FromState fromState, AnimalProduct initialAnimal, bool beginTutorial)
        {
            _fromState = fromState;
            _initialAnimal = initialAnimal;
            _beginTutorial = beginTutorial;
        }

        /// <summary>
        /// Opened from a level, which the book goes back to.
        /// </summary>
        public BestiaryState(LevelData levelData)
        {
            _useLevelData = true;
            _levelData = levelData;
        }

        public override string SceneToLoad { get { return "Bestiary"; } }
        protected override string UiToLoad { get { return "BestiaryUi"; } }

        /// <summary>
        /// The animal chosen for each path, by unique id.
        /// </summary>
        public List<int> SelectedAnimals { get; private set; }

        public static bool PreviouslyLoaded()
        {
            return PlayerPrefs.HasKey(_PREF_LOADED);
        }

        public override void BeginState()
        {
            SelectedAnimals = new List<int>(GameStateController.GameState.SelectedAnimals);
            base.BeginState();
            PlayerPrefs.SetInt(_PREF_LOADED, 1);

            BestiaryControl control = GetControl<BestiaryControl>();
            if (control == null)
            {
                return;
            }

            control.SetFromState(_fromState);
            if (_useLevelData)
            {
                control.SetLevelData(_levelData);
            }
            control.Init(_defaultToBestiary, -1, _initialAnimal, _beginTutorial);
        }

        /// <summary>
        /// The choices made in the book become the animals used in levels.
        /// </summary>
        public override void EndState()
        {
            GameStateController.GameState.SelectedAnimals = SelectedAnimals;
            UserController.Save(null, false, false);
            base.EndState();
        }

        public override void Escape()
        {
            base.Escape();
            BestiaryControl control = GetControl<BestiaryControl>();
            if (control == null)
            {
                return;
            }
            control.BackToMenu();
        }
    }
}
