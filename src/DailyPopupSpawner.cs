/*
 * When logged in and the map state came from the splash screen, asks the vendor for a daily popup,
 * spawns it and reports it shown.
 */
using UnityEngine;
using UserInterface;
using UserInterface.System;
using SocialModule;

public class DailyPopupSpawner : MonoBehaviour {

	void Start() {
		if(!SocialNetwork.Service.IsLoggedIn) return;
		var state = StateMachine.State as MapState;
		if(state == null || !state.LoadedFromSplash) return;
		DailyPopupVendor.GetDailyPopup((popup, onShown) => {
			if(popup != null) {
				PopupMachine.Spawn(popup);
				if(onShown != null) onShown();
			}
		});
	}
}
