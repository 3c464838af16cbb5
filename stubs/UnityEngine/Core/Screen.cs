// Stand-in for the engine's Screen: a size the start sets (nothing is rendered).
namespace UnityEngine
{
	/// <summary>The orientation of the screen.</summary>
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
		Landscape = 3
	}

	/// <summary>A display mode: size in pixels and refresh rate.</summary>
	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	/// <summary>Sleep timeouts of the screen.</summary>
	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>
	/// The screen the player draws to: its size (set by the start or SetResolution), orientation and settings.
	/// </summary>
	public static class Screen
	{
		private static int widthValue = 1024;
		private static int heightValue = 768;
		private static ScreenOrientation orientationValue = ScreenOrientation.LandscapeLeft;

		public static int width
		{
			get { return widthValue; }
		}

		public static int height
		{
			get { return heightValue; }
		}

		/// <summary>Set by the start: the screen's size in pixels.</summary>
		internal static void SetSize(int width, int height)
		{
			widthValue = width;
			heightValue = height;
		}

		public static float dpi = 96f;

		public static bool fullScreen;

		public static int sleepTimeout = SleepTimeout.SystemSetting;

		public static bool autorotateToPortrait = true;

		public static bool autorotateToPortraitUpsideDown = true;

		public static bool autorotateToLandscapeLeft = true;

		public static bool autorotateToLandscapeRight = true;

		public static ScreenOrientation orientation
		{
			get { return orientationValue; }
			set { orientationValue = value == ScreenOrientation.AutoRotation ? ScreenOrientation.LandscapeLeft : value; }
		}

		public static Resolution currentResolution
		{
			get { return new Resolution { width = widthValue, height = heightValue, refreshRate = 60 }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			widthValue = width;
			heightValue = height;
			fullScreen = fullscreen;
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			SetResolution(width, height, fullscreen, 0);
		}
	}
}
