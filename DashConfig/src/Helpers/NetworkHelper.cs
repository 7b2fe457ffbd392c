/*
 * Tests reachability by sending one ICMP ping with a two-second timeout.
 */
using System.Net.NetworkInformation;

namespace DashConfig.Helpers
{
    public static class NetworkHelper
    {
        public static bool IsInternetAvailable(string destination = "8.8.8.8")
        {
            try
            {
                using (var ping = new Ping())
                {
                    var reply = ping.Send(destination, 2000); // timeout 2s
                    // Any other status, such as TimedOut, counts as unavailable.
                    return reply.Status == IPStatus.Success;
                }
            }
            catch
            {
                // Exceptions, for example from an unresolvable host name, are reported as false
                // rather than thrown.
                return false;
            }
        }
    }
}
