using System.Text.Json.Serialization;

namespace Brarelia.Client.Models;

/// <summary>
/// Request model for batch IP lookup operations
/// </summary>
public record BatchIpLookupRequest
{
    /// <summary>
    /// IP addresses to look up
    /// </summary>
    [JsonPropertyName("ips")]
    public required IEnumerable<string> Ips { get; init; }
}
