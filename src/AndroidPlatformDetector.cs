using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Tells a Chrome OS device (Android apps running on a Chromebook, with a desktop-like window)
/// from a phone or tablet.
/// </summary>
public static class AndroidPlatformDetector
{
	/// <summary>
	/// True on Android under Chrome OS: the system's build properties name a Chrome OS release
	/// (ro.boot.hardware.chromeos / ro.chromeos.*), or the device model says "Chromebook".
	/// </summary>
	public static bool IsChromeOS()
	{
		if (Application.platform != RuntimePlatform.Android)
			return false;
		if (SystemInfo.deviceModel != null && SystemInfo.deviceModel.IndexOf("Chromebook", StringComparison.OrdinalIgnoreCase) > -1)
			return true;
		try
		{
			return File.Exists("/system/build.prop") && File.ReadAllText("/system/build.prop").IndexOf("chromeos", StringComparison.OrdinalIgnoreCase) > -1;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
