using UnityEngine;

public partial class RenderPlayerDevGUI {

	/// <summary>
	/// Where the development menu loads bundles from; with OnlineDevelopment a failed menu load is
	/// retried.
	/// </summary>
	public RenderPlayerDevelopmentMode developmentMenuAssetLoadMode;

	/// <summary>
	/// Starts a fresh project list download for the current level when the shown list is out of
	/// date and none is running, while the loader menu is in use and no bundle runs.
	/// </summary>
	public virtual void UpdateDevelopmentModeMenuList() {
		if (!levelUpdated && !finishProjectListUpdate && Application.isPlaying && RenderPlayer.renderPlayer != null &&
			!RenderPlayer.renderPlayer.bundleRun && RenderPlayer.renderPlayer.useGUIServerLoader) {
			menuListOrig = new LoaderMenuItem[0];
			StartCoroutine(FinishProjectListUpdate(menuLevel, showTestBundles));
		}
	}
}
