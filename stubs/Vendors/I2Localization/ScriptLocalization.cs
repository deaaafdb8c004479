// Stands in for I2 Localization's ScriptLocalization (I2.Loc): term lookup for scripts.
namespace I2.Loc
{
	public static class ScriptLocalization
	{
		/// <summary>
		/// The term's text in the current language, else its English text; null for a term the
		/// terms file does not hold. FixForRTL is accepted and has nothing to fix here.
		/// </summary>
		public static string Get(string Term, bool FixForRTL = true)
		{
			return LocalizationManager.GetTermTranslation(Term);
		}
	}
}
