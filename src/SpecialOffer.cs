/*
 * Decides when to show a single-product deal popup and records when it last appeared.
 * CheckForSpawn is a random, rate-limited path. SpawnPlanned shows the offer only if it is the
 * first spawn ever, tracked in PlayerPrefs. Both skip the offer when the product is missing or
 * consumed.
 */
using System;
using UnityEngine;
using UserInterface.System;

public static class SpecialOffer
{
	private const int OFFER_FREE_PERIOD = 300;

	private const string PRODUCT_ID = "rennenia.fiat.qpackChint7";

	private static DateTime? _lastShowTime;

	private static TimeSpan MINIMUM_FREQUENCY = new TimeSpan(1, 0, 0);

	/// <summary>
	/// -1 means PlayerPrefs has not been read yet, 0 means this is the first spawn ever, and 1
	/// means it is not.
	/// </summary>
	private static int SpawnedFirstBefore = -1;

	private static bool FirstPuzzleSpawn
	{
		get
		{
			if (SpawnedFirstBefore < 0)
			{
				if (PlayerPrefs.GetInt("SpawnedSpecial") == 0)
				{
					SpawnedFirstBefore = 0;
					// The flag is saved on the first read, so later runs read 1.
					PlayerPrefs.SetInt("SpawnedSpecial", 1);
				}
				else
				{
					SpawnedFirstBefore = 1;
				}
			}
			return SpawnedFirstBefore == 0;
		}
	}

	public static void CheckForSpawn()
	{
		if (Time.realtimeSinceStartup < OFFER_FREE_PERIOD)
		{
			return;
		}
		if (!ProductList.AllProducts.ContainsKey("rennenia.fiat.qpackChint7"))
		{
			return;
		}
		if (ProductList.AllProducts["rennenia.fiat.qpackChint7"].IsConsumed())
		{
			return;
		}
		if (_lastShowTime.HasValue)
		{
			DateTime? lastShowTime = _lastShowTime;
			TimeSpan? timeSpan = ((!lastShowTime.HasValue) ? null : new TimeSpan?(DateTime.UtcNow - lastShowTime.Value));
			if (timeSpan.HasValue && timeSpan.Value < MINIMUM_FREQUENCY)
			{
				return;
			}
		}
		if (PopupMachine.IsPopupActive)
		{
			return;
		}
		// Range with int bounds excludes 10, so this passes one time in ten.
		if (UnityEngine.Random.Range(0, 10) != 0)
		{
			return;
		}
		Spawn();
	}

	private static void Spawn()
	{
		PopupMachine.Spawn(new QuickplayDealPopup(ProductList.AllProducts["rennenia.fiat.qpackChint7"]), false);
		_lastShowTime = DateTime.UtcNow;
	}

	public static void SpawnPlanned()
	{
		if (!ProductList.AllProducts.ContainsKey("rennenia.fiat.qpackChint7"))
		{
			return;
		}
		if (ProductList.AllProducts["rennenia.fiat.qpackChint7"].IsConsumed())
		{
			return;
		}
		if (FirstPuzzleSpawn)
		{
			Spawn();
		}
		// Setting this stops further planned spawns for the rest of the session.
		SpawnedFirstBefore = 1;
	}
}
