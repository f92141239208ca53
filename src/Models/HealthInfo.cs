/*
 * Health report returned by the health route, with optional error text.
 */
namespace Brarelia.Client.Models;

public record HealthInfo
{
    public required string Status { get; init; }
    public required string Service { get; init; }
    public DateTime Timestamp { get; init; }
    public string? Error { get; init; }
}
