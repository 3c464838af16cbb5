// Stand-in for the engine: the old networking's view of this machine (its loopback address); nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A machine taking part in the old networking.
	/// </summary>
	public struct NetworkPlayer
	{
		/// <summary>The machine's IP address.</summary>
		public string ipAddress { get; internal set; }
	}

	/// <summary>
	/// The old networking: only this machine, known by its loopback address.
	/// </summary>
	public sealed class Network
	{
		/// <summary>This machine.</summary>
		public static NetworkPlayer player
		{
			get { return new NetworkPlayer { ipAddress = "127.0.0.1" }; }
		}
	}
}
