/*
 * Holds kToolBar's device, status-bar and bundle-history fields, set by Awake,
 * CalculateStatusBarHeight and SetBundleHistory.
 */
using UnityEngine;

public partial class kToolBar : kAsset {

	float iOSStatusBarHeight;
	bool isIpad;
	float oldStatusBarValue;
	ScreenOrientation lastScreenOrientation;
	bool hasBundleHistory;
	int bundleHistoryLength;
	int bundleHistoryId;
}
