/*
 * Serializable stages in declared order, from HelpPage at 0 to End at 6.
 */
using System;


[Serializable]

public enum PageManagerInitializeStage {
	HelpPage,
	InfoPage,
	RelatedPage,
	SettingsPage,
	ExportPage,
	WaitForOnGUI,
	End
}
