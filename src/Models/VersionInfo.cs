/*
 * Version metadata returned by the version route, including commit hash and build date.
 */
namespace Brarelia.Client.Models;

public record VersionInfo
{
    public required string Version { get; init; }
    public required string CommitHash { get; init; }
    public DateTime BuildDate { get; init; }
}
