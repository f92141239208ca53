/*
 * Checks that a string parses as an IPv4 or IPv6 address. Validate throws ArgumentException naming
 * the ip parameter, while IsValid returns false for the same inputs.
 */
using System.Net;

namespace Brarelia.Client.Helpers;

internal static class IpValidator
{
    public static void Validate(string ip)
    {
        if (string.IsNullOrWhiteSpace(ip))
        {
            throw new ArgumentException("Value cannot be null or whitespace.", nameof(ip));
        }

        if (!IPAddress.TryParse(ip, out _))
        {
            throw new ArgumentException("The provided IP address is not valid.", nameof(ip));
        }
    }

    public static bool IsValid(string ip)
    {
        if (string.IsNullOrWhiteSpace(ip))
        {
            return false;
        }

        return IPAddress.TryParse(ip, out _);
    }
}
