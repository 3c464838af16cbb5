/*
 * Serializable setup options: three skin resource choices at 0 to 2, then enable and disable pairs
 * for Android and iOS plugins at 3 to 6.
 */
using System;


	/// <summary>RenderPlayerCustomSetup komponens beállítási lehetőségei felhasználói felülettel.</summary>
[Serializable]

public enum RenderPlayerCustomSetupOptions {
	OnlyFlatSkinResources,
	OnlyDefaultSkinResources,
	AllSkinResources,
	EnableAndroidPlugins,
	DisableAndroidPlugins,
	EnableIOSPlugins,
	DisableIOSPlugins
}
