using System.Text.Json.Serialization;

namespace Brarelia.Client.Models;

/// <summary>
/// Response model for batch IP lookup operations containing both successful and failed lookups
/// </summary>
public record BatchIpLookupResponse
{
    /// <summary>
    /// Successfully looked up IP addresses with their geolocation information
    /// </summary>
    [JsonPropertyName("succeeded")]
    public required IEnumerable<IpLocation> Succeeded { get; init; }

    /// <summary>
    /// IP addresses that failed to be looked up with their error information
    /// </summary>
    [JsonPropertyName("failed")]
    public required IEnumerable<BatchIpLookupError> Failed { get; init; }
}
