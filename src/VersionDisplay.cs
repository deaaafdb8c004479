/*
 * Shows a build string: "P" for Production mode, otherwise "D", followed by the version, "b" and
 * the build number, formatted into a localized template. Reset runs the same fill again.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class VersionDisplay : MonoBehaviour
{
	[SerializeField] private Text		_displayText;
	[SerializeField] private string		_localizedTag;
	
	private void Start()
	{
		if(_displayText == null || _localizedTag == null)
		{
			return;
		}

        String buildVersionTypeString = Version.GetVersionInfo().mode == "Production" ? "P" : "D";
        
        String buildString = buildVersionTypeString + Version.GetVersionInfo().version + "b" + Version.GetVersionInfo().buildNumber;

		_displayText.text = string.Format(ScriptLocalization.Get(_localizedTag), buildString);
	}
	
	public void Reset()
	{
        Start();
	}
}
