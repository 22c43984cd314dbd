// Stand-in for Microsoft.WindowsAPICodePack.Net (the Windows network list), which no registry serves.
// Written from the program's calls: the connected networks are read from the machine's network
// interfaces; one counts as connected to the internet when it is up, is not loopback or tunnel, and
// has a gateway.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Microsoft.WindowsAPICodePack.Net
{
    public enum NetworkConnectivityLevels
    {
        Connected = 1
    }

    public class Network
    {
        internal Network(NetworkInterface networkInterface)
        {
            IsConnected = networkInterface.OperationalStatus == OperationalStatus.Up;
            IsConnectedToInternet = IsConnected
                && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback
                && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel
                && networkInterface.GetIPProperties().GatewayAddresses.Any(g => g.Address != null);
        }

        public bool IsConnected { get; }
        public bool IsConnectedToInternet { get; }
    }

    public class NetworkCollection : IEnumerable<Network>
    {
        private readonly List<Network> networks;

        internal NetworkCollection(IEnumerable<Network> networks)
        {
            this.networks = networks.ToList();
        }

        public IEnumerator<Network> GetEnumerator() => networks.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class NetworkListManager
    {
        public static NetworkCollection GetNetworks(NetworkConnectivityLevels level)
        {
            // The program asks for the Connected level only.
            return new NetworkCollection(NetworkInterface.GetAllNetworkInterfaces().Select(n => new Network(n)).Where(n => n.IsConnected));
        }
    }
}
