/*
 * Animated promotion panel inside the cross-promotion popup. Init stores the close callback and
 * opens the panel. Tap opens the running platform's link and then closes, while TapClose only
 * closes. Open and Close each set an Animator trigger and run a timed coroutine that holds
 * _animating true, and taps are ignored meanwhile. Starting either coroutine stops the other, and
 * only the close coroutine calls the callback when it ends, so a close that cuts an open short
 * still finishes the popup.
 */
using UnityEngine;
using System.Collections;

public class CrossPromotionSpawn : MonoBehaviour
{
	[SerializeField]
	private Animator _animator;

	[Header("Contains All Links - Indexes:", order = 0)]
	[Header("0 = Fallback (Unsupported Platform)", order = 1)]
	[Header("1 = iOS", order = 2)]
	[Header("2 = Android", order = 3)]
	[Header("3 = Webplayer & WebGL (Facebook)", order = 4)]
	[Header("4 = Amazon", order = 5)]
	[Header("5 = Windows Phone", order = 6)]
	[Header("6 = Windows Store", order = 7)]
	[Header("7 = OSX Standalone", order = 8)]
	[Header("8 = Windows Standalone", order = 9)]
	[Header("If array is short, missing indexes will fallback to 0", order = 10)]

	[SerializeField]
	private string[] _links;

	/// <summary>
	/// Indices into _links, matching the header list above.
	/// </summary>
	private const int _FALLBACK = 0;
	private const int _IOS = 1;
	private const int _ANDROID = 2;
	private const int _WEB = 3;
	private const int _AMAZON = 4;
	private const int _WINDOWS_PHONE = 5;
	private const int _WINDOWS_STORE = 6;
	private const int _OSX = 7;
	private const int _WINDOWS = 8;

	/// <summary>
	/// Seconds that taps stay blocked after Open or Close.
	/// </summary>
	[SerializeField]
	private float _openTime = 0.4f;
	[SerializeField]
	private float _closeTime = 0.4f;

	/// <summary>
	/// Null if Init was never called, and CloseAnimation then skips the call.
	/// </summary>
	private System.Action _closeCallback;
	private bool _animating;
	/// <summary>
	/// The running animation coroutine, kept so the next Open or Close can stop it.
	/// </summary>
	private IEnumerator _playingTime;

	public void Init(System.Action closeCallback)
	{
		_closeCallback = closeCallback;
		Open();
	}

	#region Buttons

	public void Tap()
	{
		if(_animating == true)
			return;

		// Opens the running platform's link; other platforms, and a short array, fall back to
		// index 0. Amazon builds run as Android.
		int index = _FALLBACK;
		switch(Application.platform)
		{
			case RuntimePlatform.IPhonePlayer: index = _IOS; break;
			case RuntimePlatform.Android: index = _ANDROID; break;
			case RuntimePlatform.OSXWebPlayer:
			case RuntimePlatform.WindowsWebPlayer:
			case RuntimePlatform.WebGLPlayer: index = _WEB; break;
			case RuntimePlatform.WP8Player: index = _WINDOWS_PHONE; break;
			case RuntimePlatform.WSAPlayerX86:
			case RuntimePlatform.WSAPlayerX64:
			case RuntimePlatform.WSAPlayerARM: index = _WINDOWS_STORE; break;
			case RuntimePlatform.OSXPlayer: index = _OSX; break;
			case RuntimePlatform.WindowsPlayer: index = _WINDOWS; break;
		}
		OpenLink(index);

		// Closing follows even when no link was opened.
		Close();
	}

	public void TapClose()
	{
		if(_animating == true)
			return;

		Close();
	}

	#endregion

	#region Controls

	private void OpenLink(int index)
	{
		// With no links, nothing opens, but Tap still closes.
		if(_links == null || _links.Length == 0)
		{
			return;
		}

		// For example, on OSX (index 7) with only three links, the index falls back to 0.
		if(index < 0 || index >= _links.Length)
		{
			index = _FALLBACK;
		}

		Application.OpenURL(_links[index]);
	}

	#endregion
	
	#region Animation

	public void Open()
	{
		if(_animator != null)
		{
			_animator.SetTrigger("Open");
		}

		// Do coroutine swapping if applicable
		if(_playingTime != null)
		{
			StopCoroutine(_playingTime);
			_playingTime = null;
		}

		_playingTime = OpenAnimation();

		StartCoroutine(_playingTime);
	}

	public void Close()
	{
		if(_animator != null)
		{
			_animator.SetTrigger("Close");
		}

		// Do coroutine swapping if applicable
		if(_playingTime != null)
		{
			StopCoroutine(_playingTime);
			_playingTime = null;
		}

		_playingTime = CloseAnimation();

		StartCoroutine(_playingTime);
	}

	private IEnumerator OpenAnimation()
	{
		_animating = true;

		yield return new WaitForSeconds(_openTime);

		_animating = false;
	}

	private IEnumerator CloseAnimation()
	{
		_animating = true;

		yield return new WaitForSeconds(_closeTime);

		_animating = false;

		if(_closeCallback != null)
		{
			_closeCallback();
		}
	}

	#endregion
}
