using System;
using System.Collections.Generic;
using ParseModule;
using UnityEngine;
using UserInterface.System;

/// <summary>
/// Decides when achievements unlock and keeps the unlocked ones and the progress towards counted
/// ones in the player's achievement file. No game service takes them here, so they stay local.
/// </summary>
public static class AchievementTriggers
{
	[Serializable]
	private class Achievements
	{
		public List<string> unlocked = new List<string>();
		public Dictionary<string, int> progress = new Dictionary<string, int>();
	}

	private const string _FILE_NAME = "Achievements";

	// Totals at which the star, level and quest achievements unlock, one achievement per total.
	private static readonly int[] _STAR_GOALS = { 50, 150, 300 };
	private static readonly int[] _LEVEL_GOALS = { 25, 100, 250 };
	private static readonly int[] _QUEST_GOALS = { 5, 20, 50 };

	private const int _THREE_STAR_GOAL = 50;
	private const int _HINT_GOAL = 25;

	// A level finished within this many seconds unlocks Quick Thinking.
	private const float _QUICK_THINKING_SECONDS = 10f;

	private static Achievements _data;

	private static Achievements Data
	{
		get
		{
			if (_data == null)
			{
				_data = FileIO.FileExists(_FILE_NAME)
					? FileIO.Deserialize<Achievements>(FileIO.ReadFromDisk<string>(_FILE_NAME))
					: new Achievements();
			}
			return _data;
		}
	}

	public static void StarCountChecks(int totalStars)
	{
		CheckGoals("Stars", _STAR_GOALS, totalStars);
	}

	public static void LevelCountCheck()
	{
		int finished = 0;
		foreach (var map in GameStateController.GameState.Scores)
			foreach (var quest in map)
				foreach (var score in quest)
					if (score > 0f)
						finished++;
		CheckGoals("Levels", _LEVEL_GOALS, finished);
	}

	public static void QuestCountCheck()
	{
		CheckGoals("Quests", _QUEST_GOALS, GetCompletedQuests());
	}

	/// <summary>
	/// Quests whose every level is finished.
	/// </summary>
	public static int GetCompletedQuests()
	{
		var scores = GameStateController.GameState.Scores;
		int completed = 0;
		for (int map = 0; map < scores.Count; map++)
		{
			for (int quest = 0; quest < scores[map].Count; quest++)
			{
				if (UserInterface.Win.LevelScores.QuestComplete(new LevelData(map, quest, 0)))
					completed++;
			}
		}
		return completed;
	}

	public static void UnlockQuickThinking(float seconds)
	{
		if (seconds <= _QUICK_THINKING_SECONDS)
			Unlock("QuickThinking");
	}

	/// <summary>
	/// Unlocks when the level just won is a roadblock.
	/// </summary>
	public static void UnlockCrossyRoad()
	{
		GameState state = StateMachine.State as GameState;
		if (state != null && state.IsRoadblock())
			Unlock("CrossyRoad");
	}

	public static void UnlockRaisingTheBar()
	{
		Unlock("RaisingTheBar");
	}

	public static void UnlockAnimaSkin(int animalId)
	{
		Unlock("AnimaSkin");
	}

	public static void UnlockQualityDocumentation()
	{
		Unlock("QualityDocumentation");
	}

	public static void UnlockQuickmas()
	{
		Unlock("Quickmas");
	}

	public static void UnlockTheProphecy()
	{
		Unlock("TheProphecy");
	}

	public static void ProgressThreeStarsEarned()
	{
		Progress("ThreeStars", _THREE_STAR_GOAL);
	}

	public static void ProgressHintsUsed()
	{
		Progress("HintsUsed", _HINT_GOAL);
	}

	private static void CheckGoals(string name, int[] goals, int count)
	{
		for (int i = 0; i < goals.Length; i++)
		{
			if (count >= goals[i])
				Unlock(name + goals[i]);
		}
	}

	private static void Progress(string name, int goal)
	{
		int count;
		Data.progress.TryGetValue(name, out count);
		Data.progress[name] = ++count;
		Save();
		if (count >= goal)
			Unlock(name);
	}

	private static void Unlock(string name)
	{
		if (Data.unlocked.Contains(name))
			return;
		Data.unlocked.Add(name);
		Save();
		Debug.Log("Achievement unlocked: " + name);
	}

	private static void Save()
	{
		FileIO.WriteToDisk(FileIO.Serialize(Data), _FILE_NAME);
	}
}
