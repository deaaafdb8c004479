/*
 * Fills a text field with the localized template formatted with the local user's name. Reset runs
 * the same fill again.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using ParseModule;

public class UsernameDisplay : MonoBehaviour
{
	[SerializeField] private Text		_displayText;
	[SerializeField] private string		_localizedTag;
	
	private void Start()
	{
		if(_displayText == null || _localizedTag == null)
		{
			return;
		}
		_displayText.text = string.Format(ScriptLocalization.Get(_localizedTag), UserController.LocalUser.Username);
	}
	
	public void Reset()
	{
		Start();
	}
}
