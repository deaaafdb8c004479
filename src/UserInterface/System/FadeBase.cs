using System;
using UnityEngine;

namespace UserInterface.System
{
	/// <summary>
	/// Overlay that the FadeManager keeps for a UI depth and starts fades on.
	/// </summary>
	public abstract class FadeBase : MonoBehaviour
	{
		/// <summary>
		/// True while a fade runs; cleared when it ends, before its callback.
		/// </summary>
		public bool IsActive { get; protected set; }

		public abstract void StartFade(bool isFadeToBlack, Action callback, float time);
	}
}
