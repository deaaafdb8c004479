/*
 * Describes the map screen as a UI state: the Map scene, its UI, the resources to preload, and a
 * return to the splash state on escape. The constructor used decides the entry popup. The quest
 * constructor shows a quest popup unless the quest is complete. The roadblock constructor shows
 * the roadblock levels popup once unlocked progress reaches the map's last quest. Entry also hides
 * the banner ad, starts menu music, and checks for downloads, the next bestiary unlock and special
 * offers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UserInterface.System;
using Parse.Unity.BlackBox;
using Vectrosity;
using Ads;

namespace UserInterface {
	public class MapState : UiState {

		private bool _overrideInit;
		private bool _overrideComplete;
		private bool _overrideRoadblock;

		private LevelData _questData;

		public bool OverrideComplete { get { return _overrideComplete; } }
		public bool OverrideRoadblock { get { return _overrideRoadblock; } }
		public bool LoadedFromSplash { get; private set; }

		//========================
		// Constructor(s)
		//========================

		public MapState(bool loadedFromSplash = false) {
			LoadedFromSplash = loadedFromSplash;
		}

		public MapState(LevelData data, bool questComplete = false) {
			_overrideInit = true;
			_overrideComplete = questComplete;
			_questData = data;
			_questData.level = -1;
		}

		public MapState(bool isRoadblockWin, LevelData data) {
			_overrideInit = false;
			_overrideRoadblock = true;
			_questData = data;
		}

		//========================
		// Main Methods
		//========================

		public override string SceneToLoad { get { return "Map"; } }
		protected override string UiToLoad { get { return "MapUi"; } }

		protected override string[] GetPreloadResources() {
			return new string[] {
				"QuestPopup", "StarDisplayBase"
			};
		}

		protected override string[] GetAsyncPreloadResources() {
			return new string[] {
				"StorePopup", "StoreSlide", "LifePopup",
				"RoadblockPopup", "GenericTextPopup", "PurchaseSuccessPopup",
				"InviteFriendsPopup", "SendLivesPopup", "MessagesPopup",
				"MessageSlide", "RoadblockLevelsPopup", "SelectFriendsPopup"
			};
		}

		public override void Escape() {
			base.Escape();
			StateMachine.LoadNewState(new SplashState());
		}

		public override void BeginState() {
			base.BeginState();
			Ads.AdVendor.Banner.Hide();

			// A roadblock state whose progress has not reached the quest amount shows no popup,
			// since _overrideInit stays false.
			if(_overrideRoadblock && StorageMediator.UnlockedProgress.quest == MapConstants.QuestAmount(StorageMediator.UnlockedProgress.map)) {
				PopupMachine.Spawn(new RoadblockLevelsPopup(_questData), true);
			} else if(_overrideInit) {
				if(!_overrideComplete) PopupMachine.Spawn(new QuestPopup(_questData, false), true);
			}

			PlayMusic();
			CheckForTriggeredDownloadContent();
			BestiaryMediator.PopupNextUnlock();
			SpecialOffer.CheckForSpawn();
		}

		void CheckForTriggeredDownloadContent() {
			if (!Reachability.IsServerReachable) {
				return;
			}

			Dictionary<string, ParseModule.AssetTrigger.TriggerCondition> triggers;
			if (!ParseModule.AssetLibrary.IsDownloadRequired(out triggers)) {
				return;
			}

			// The map count is captured before downloading, so the map is rebuilt and unlock
			// popups are shown only if the download changed it.
			var cachedMapAmount = QuestBreakdown.MapsDownloaded();
			PopupMachine.Spawn(new DownloadPopup(() => {
				if (cachedMapAmount != QuestBreakdown.MapsDownloaded()) {
					// Loads a fresh MapState and then regenerates the quest breakdown; the unlock
					// popups wait for that generation's callback.
					ResetMap(() => {
						ShowQuickPlayUnlockPopups(triggers);
					});
				}
			}));
		}

		void ShowQuickPlayUnlockPopups(Dictionary<string, ParseModule.AssetTrigger.TriggerCondition> triggers) {
			Debug.Log("Downloaded " + triggers.Count + " bundles with triggers");
			// Shows an unlock popup for the first trigger key that names a quick play pack
			// product, then stops. Other keys are skipped.
			if (triggers.Count > 0) {
				foreach (var trigger in triggers) {
					Debug.Log("Downloaded bundle for product: " + trigger.Key);
					if (!ProductList.AllProducts.ContainsKey(trigger.Key)) {
						continue;
					}

					var product = ProductList.AllProducts[trigger.Key] as Purchasing.QuickPlayPackProduct;
					if (product == null) {
						continue;
					}

					var origPackId = (int)QuickplayMediator.InverseTranslatePackIndex(product.PackIndex).x;
					PopupMachine.Spawn(new UnlockPopup(origPackId));
					break;
				}
			}
		}

		void ResetMap(Action action) {
			StateMachine.LoadNewState(new MapState());
			QuestBreakdown.Generate(action);
		}

		void PlayMusic() {
			AudioPool.Instance.ForceNewMusicTrack(Audio.GetClip("menuMusic"), Audio.GetClip("menuAmbience"), 0.7f, 0);
		}
	}
}
