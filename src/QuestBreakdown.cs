using UnityEngine;
using System.IO;
using System.Linq;
using System;
using System.Collections.Generic;
using Parse;
using ParseModule;

public class QuestBreakdown
{
	//each bundle has 2 breakdowns or chunks, as we break up the on our server by Quest / Room
	static string FileName = "Breakdown";

	public static void Generate(System.Action callback)
	{
		int availableBundles = MapsDownloaded ();
		
		bool needsBreakdown = !FileIO.FileExists(FileName, string.Empty);
		
		//if this file exists, the amount of bundles available should match what we load up
		if (!needsBreakdown)
		{
			Breakdown loadedBreakdown = FileIO.Deserialize<Breakdown>(File.ReadAllText(FileName));
			// Each bundle holds two map chunks, so a stored breakdown is reused only if its length
			// is twice the bundle count; otherwise it is rebuilt.
			needsBreakdown = (availableBundles * 2 != loadedBreakdown.breakdown.Length);
			if (!needsBreakdown)
			{
				MapConstants.SetPuzzleBreakdown(loadedBreakdown);
			}
		}

		//if we haven't loaded a breakdown, create one
		if (needsBreakdown)
		{
			UpdateBreakDown(availableBundles, callback);
		}
		else if (callback != null)
		{
			callback();
		}
	}
	
	public static int MapsDownloaded()
	{
		int maps = 0;
		
		// Counts bundles from 1 upward and stops at the first gap, so bundles past a missing
		// number are not counted.
		while (AssetLibrary.BundleExists (PuzzleName (maps + 1)))
		{
			maps += 1;
		}
		
		return (maps);
	}
	
	static void UpdateBreakDown (int bundles, System.Action callback)
	{
		Breakdown breakdown = new Breakdown();
		breakdown.breakdown = new int[bundles * 2][];
		breakdown.tutorials = new List<LevelData> ();
		breakdown.gridSizes = new Dictionary<LevelData, int> ();

		ConstructBreakdown (breakdown, 1, bundles, callback);
	}
	
	static void GetAssets(string name, Action<TextAsset[]> callback)
	{
		object[] assets = AssetLibrary.Load(name);
		
		if (callback != null)
		{
			callback(Array.ConvertAll<object, TextAsset>(assets,(item)=>(TextAsset)item));
		}
	}

	static string PuzzleName (int map)
	{
        // Numbers below 10 are padded to two digits, so 3 becomes advpuzzles_03 and 12 stays
        // advpuzzles_12.
        return "advpuzzles_" + string.Format(map > 9 ? "{0}" : "0{0}", map);
	}

	static void ConstructBreakdown (Breakdown breakdown, int bundle, int totalBundles, System.Action callback)
	{
		// Bundles load one at a time through the callback chain; the breakdown is published and
		// the callback called only after the last bundle.
		if (bundle == totalBundles + 1)
		{
			MapConstants.SetPuzzleBreakdown(breakdown);
			
			if (callback != null)
			{
				callback();
			}
			
			return;
		}

		GetAssets (PuzzleName (bundle), (puzzles)=>{
			puzzles = FilterRoadblocks(puzzles);
			LevelData[] levels = LevelsAsLevelData (puzzles);
			
			int[] map1;
			int[] map2;
			
			// Bundle 1 fills slots 0 and 1, bundle 2 fills slots 2 and 3.
			int bundleIndex = (bundle - 1) * 2;
			
			FindQuestPuzzleAmounts (levels, out map1, out map2, bundleIndex);
			
			breakdown.breakdown[bundleIndex] = map1;
			breakdown.breakdown[bundleIndex + 1] = map2;
			
			//with our map breakdown set, we need to search through the maps again since
			//we are creating a breakdown of the amount of tutorial levels available in a quest
			//so we can determine the tutorial level sequence
			LoadPuzzles (puzzles, levels, ref breakdown);
			
			ConstructBreakdown(breakdown, bundle + 1, totalBundles, callback);
		});
	}

	static TextAsset[] FilterRoadblocks(TextAsset[] puzzles)
	{
		List<TextAsset> levels = new List<TextAsset> ();
		for (int i=0; i<puzzles.Length; i++)
		{
			// Any name containing an uppercase R is skipped and left out of the counts, tutorials
			// and grid sizes.
			if (puzzles[i].name.Contains("R"))
				continue;

			levels.Add (puzzles[i]);
		}
		return levels.ToArray ();
	}

	//classifies level data from a list of puzzle assets
	static LevelData[] LevelsAsLevelData (TextAsset[] files)
	{
		LevelData[] levels = new LevelData[files.Length];
		
		for (int i = 0; i < files.Length; i++)
		{
			levels[i] = ParseName (files[i].name);
		}
		
		return (levels);
	}

	//parses the puzzle asset name for level data (map, quest, level)
	static LevelData ParseName (string levelName)
	{
		// Names split on underscores with map, quest and level at positions 1 to 3; a name with
		// fewer parts or non-numeric parts throws.
		string[] components = levelName.Split ('_');
		int mapIndex = Int32.Parse (components[1]);
		int questIndex = Int32.Parse (components[2]);
		int levelIndex = Int32.Parse (components[3]);
		
		return (new LevelData (mapIndex, questIndex, levelIndex, string.Empty));
	}

	//create an array with a list of the amount of puzzles available in each quest
	//for all maps needed for this chunk
	//map1 - first map amounts
	//map2 - second map amounts
	static void FindQuestPuzzleAmounts (LevelData[] levels, out int[] chunk1, out int[] chunk2, int chunk1Index)
	{
		List<int> map1 = new List<int> ();
		List<int> map2 = new List<int> ();
		
		for (int i = 0; i < levels.Count (); i++)
		{
			// Levels whose map equals the first chunk index go to the first list, all others to
			// the second.
			List<int> resultMap = (levels[i].map == chunk1Index) ? map1 : map2;
			
			while (resultMap.Count <= levels[i].quest) { resultMap.Add (0); }
			// The count per quest is the highest level index plus one; quests with no levels below
			// the highest stay 0.
			if (resultMap[levels[i].quest] < levels[i].level + 1) { resultMap[levels[i].quest] = levels[i].level + 1; }
		}

		chunk1 = map1.ToArray ();
		chunk2 = map2.ToArray ();
	}

	//loads each puzzle from the puzzle map
	static void LoadPuzzles (TextAsset[] files, LevelData[] levels, ref Breakdown breakdown)
	{
		for (int i = 0; i < files.Length; i++)
		{
			PuzzleData puzzle = FileIO.Deserialize<PuzzleData>(files[i].bytes, true);
			
			if (!string.IsNullOrEmpty (puzzle.isTutorial))
			{
				breakdown.tutorials.Add (levels [i]);
			}
			
			// Adding the same level twice throws, since the dictionary keys must be unique.
			breakdown.gridSizes.Add (levels [i], puzzle.gridSize.x);
		}
	}
}
