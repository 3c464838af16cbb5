namespace Tablet
{
	/// <summary>
	/// The tablet layout switches of the catalog. GalvoDexAppViews sets them in Awake; after a
	/// language change the texts are fitted again, as their lengths changed.
	/// </summary>
	public static class TabletMain
	{
		/// <summary>
		/// Forces the tablet layout on a phone (devForceTablet).
		/// </summary>
		public static bool Test;

		/// <summary>
		/// The tablet layout is on.
		/// </summary>
		public static bool TabletModeEnabled;

		/// <summary>
		/// Fits the registered texts of the catalog again (sizes by text group, shrinking the ones
		/// that no longer fit), when the tablet layout is in use.
		/// </summary>
		public static void RescaleTextsOnLanguageChange()
		{
			if ((TabletModeEnabled || Test) && app.texts != null)
				app.texts.ProcessTexts();
		}
	}
}
