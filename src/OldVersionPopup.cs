/*
 * Popup for an outdated build. VersionCheck spawns it when the config reports that an update is
 * needed, and sets the static active flag.
 */
using UnityEngine;
using UserInterface.System;
using ParseModule;

public class OldVersionPopup : Popup
{
	public static bool active = false;
	protected override string UiToLoad
	{
		get { return "OldVersionPopup"; }
	}
	
	public static bool VersionCheck()
	{
		if(!ConfigController.VersionUpdateCheck())
		{
			return false;
		}
		PopupMachine.Spawn(new OldVersionPopup(), true);
		active = true;
        return true;
    }
}
