// Stand-in for the Plugin.Connectivity plug-in (assemblies Plugin.Connectivity and
// Plugin.Connectivity.Abstractions, here one): CrossConnectivity.Current, which the app asks
// whether the device is online and whether its server answers. Written from the app's calls; it
// reads this machine's network interfaces and really opens the TCP connection. A host that plays a
// phone without network (the app's launcher, a test) forces the state with
// ((Connectivity)CrossConnectivity.Current).Forced = false, which raises ConnectivityChanged.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// Carries whether the device is now connected.
    /// </summary>
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    /// <summary>
    /// Whether the device is online, and whether a host answers.
    /// </summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }

        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);

        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    /// <summary>
    /// The app's way to the connectivity of the device.
    /// </summary>
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new Connectivity();
    }

    /// <summary>
    /// The connectivity of this machine: connected when a network interface other than loopback
    /// is up, unless the host forces the state.
    /// </summary>
    public class Connectivity : IConnectivity
    {
        bool? forced;
        bool last;

        public Connectivity()
        {
            last = IsConnected;
            NetworkChange.NetworkAvailabilityChanged += (s, e) => Check();
            NetworkChange.NetworkAddressChanged += (s, e) => Check();
        }

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>
        /// Null: the network interfaces decide; true or false: the host's state, in force until
        /// set back to null.
        /// </summary>
        public bool? Forced
        {
            get { return forced; }
            set
            {
                forced = value;
                Check();
            }
        }

        public bool IsConnected => forced ?? NetworkInterface.GetAllNetworkInterfaces().Any(n =>
            n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);

        /// <summary>
        /// True when a TCP connection to host:port opens within msTimeout; never when forced offline.
        /// </summary>
        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (forced == false)
                return false;

            using (var client = new TcpClient())
            {
                try
                {
                    var connect = client.ConnectAsync(host, port);
                    if (await Task.WhenAny(connect, Task.Delay(msTimeout)) != connect)
                        return false;
                    await connect;
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }

        void Check()
        {
            var now = IsConnected;
            if (now == last)
                return;
            last = now;
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = now });
        }
    }
}
