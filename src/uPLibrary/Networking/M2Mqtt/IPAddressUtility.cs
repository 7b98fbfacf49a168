/*
 * Adds an extension method that returns an IPAddress's AddressFamily, so it can be called on the
 * address.
 */
using System.Net;
using System.Net.Sockets;

namespace uPLibrary.Networking.M2Mqtt
{
    /// <summary>
    /// Utility class for IPAddress
    /// </summary>
    public static class IPAddressUtility
    {
        public static AddressFamily GetAddressFamily(this IPAddress ipAddress)
        {
            return ipAddress.AddressFamily;
        }
    }
}
