/*
 * Relative request paths for the service; the two lookup routes carry an {ip} placeholder in their
 * query string.
 */
namespace Brarelia.Client.Constants;

internal struct ApiRoutes
{
    public const string Health = "health";
    public const string Version = "version";
    public const string Lookup = "lookup?ip={ip}";
    public const string DetailedLookup = "lookup/detailed?ip={ip}";
    public const string BatchLookup = "lookup/batch";
}
