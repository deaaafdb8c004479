/*
 * Reads the bestiary pages from a JSON text resource into a list of categories, each a list of
 * entries, and answers counts and lookups from it; whichever method is called first triggers the
 * one-time load.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The pages of the bestiary diary by category, read once from Resources/BestiaryData.
/// </summary>
public static class BestiaryData
{
    private const string _DATA_RESOURCE = "BestiaryData";

    private static List<List<BestiaryEntry>> _categories;

    private static List<List<BestiaryEntry>> Categories
    {
        get
        {
            // Loaded on first use only; later calls reuse the cached lists.
            if (_categories == null)
            {
                TextAsset data = Resources.Load<TextAsset>(_DATA_RESOURCE);
                _categories = JsonConvert.DeserializeObject<List<List<BestiaryEntry>>>(data.text);
            }
            return _categories;
        }
    }

    public static int GetCategoryCount()
    {
        return Categories.Count;
    }

    public static int GetEntryCount(int category)
    {
        return Categories[category].Count;
    }

    public static BestiaryEntry GetEntry(int category, int index)
    {
        // Both indices are zero-based positions within the file's order.
        return Categories[category][index];
    }
}
