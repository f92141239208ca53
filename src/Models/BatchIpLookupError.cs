using System.Text.Json.Serialization;

namespace Brarelia.Client.Models;

/// <summary>
/// Error information for a failed IP lookup in batch operations
/// </summary>
public record BatchIpLookupError
{
    /// <summary>
    /// IP address that failed to be looked up
    /// </summary>
    [JsonPropertyName("ip")]
    public required string Ip { get; init; }

    /// <summary>
    /// Error message describing why the lookup failed
    /// </summary>
    [JsonPropertyName("error")]
    public required string Error { get; init; }
}
