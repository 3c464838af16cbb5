// Stand-in for the engine: the old networking's view of this machine (its own IPv4 address); nothing is rendered.
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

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
	/// The old networking: only this machine.
	/// </summary>
	public sealed class Network
	{
		/// <summary>This machine, by its IPv4 address on the first network interface that is up (the loopback address when there is none).</summary>
		public static NetworkPlayer player
		{
			get
			{
				foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (adapter.OperationalStatus != OperationalStatus.Up || adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
					{
						continue;
					}
					foreach (UnicastIPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
					{
						if (address.Address.AddressFamily == AddressFamily.InterNetwork)
						{
							return new NetworkPlayer { ipAddress = address.Address.ToString() };
						}
					}
				}
				return new NetworkPlayer { ipAddress = IPAddress.Loopback.ToString() };
			}
		}
	}
}
