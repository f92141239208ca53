using System.Text.Json.Serialization;

namespace Brarelia.Client.Models;

/// <summary>
/// Detailed IP location information including ASN (Autonomous System Number) data
/// </summary>
public record DetailedIpLocation
{
    /// <summary>
    /// IP address
    /// </summary>
    [JsonPropertyName("ip")]
    public required string Ip { get; init; }
    
    /// <summary>
    /// Geolocation information
    /// </summary>
    [JsonPropertyName("location")]
    public required GeoIpLocation Location { get; init; }
    
    /// <summary>
    /// ASN (Autonomous System Number) information
    /// </summary>
    [JsonPropertyName("asn")]
    public required AsnInfo Asn { get; init; }
}
