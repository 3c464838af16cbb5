// Stand-in for the engine's SystemInfo: facts about this machine (nothing is rendered, so there is no graphics device).
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>The kind of device.</summary>
	public enum DeviceType
	{
		Unknown = 0,
		Handheld = 1,
		Console = 2,
		Desktop = 3
	}

	/// <summary>
	/// Facts about the machine the player runs on; the graphics device is the null device (nothing is drawn).
	/// </summary>
	public static class SystemInfo
	{
		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		public static string deviceModel
		{
			get { return RuntimeInformation.OSDescription; }
		}

		public static DeviceType deviceType
		{
			get { return DeviceType.Desktop; }
		}

		/// <summary>A stable identifier of this machine: a hash of its name and operating system.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + RuntimeInformation.OSDescription));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}

		public static string processorType
		{
			get { return RuntimeInformation.ProcessArchitecture.ToString(); }
		}

		/// <summary>The null graphics device has no vendor.</summary>
		public static string graphicsDeviceVendor
		{
			get { return string.Empty; }
		}

		/// <summary>The null graphics device has no shaders.</summary>
		public static int graphicsShaderLevel
		{
			get { return 0; }
		}
	}
}
