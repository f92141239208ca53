using Brarelia.Client.Constants;
using Brarelia.Client.Extensions;
using Brarelia.Client.Helpers;
using Brarelia.Client.Models;
using System.Net.Http.Json;

namespace Brarelia.Client.Services;

/// <summary>
/// Interface for interacting with the Brarelia API.
/// </summary>
public interface IBrareliaClient
{
    /// <summary>
    /// Retrieves the health status of the Brarelia service.
    /// </summary>
    /// <param name="cancellationToken">A token to cancel the operation.</param>
    /// <returns><see cref="HealthInfo"/> containing status information.</returns>
    Task<HealthInfo> GetHealth(CancellationToken cancellationToken = default);

    /// <summary>
    /// Retrieves version metadata for the Brarelia service.
    /// </summary>
    /// <param name="cancellationToken">A token to cancel the operation.</param>
    /// <returns><see cref="VersionInfo"/> containing version information.</returns>
    Task<VersionInfo> GetVersion(CancellationToken cancellationToken = default);

    /// <summary>
    /// Retrieves basic IP location information.
    /// </summary>
    /// <param name="ip">The public IP address to lookup.</param>
    /// <param name="cancellationToken">A token to cancel the operation.</param>
    /// <returns><see cref="IpLocation"/> containing basic IP location data.</returns>
    /// <exception cref="ArgumentException">Thrown when <paramref name="ip"/> is null, empty, whitespace, or invalid.</exception>
    Task<IpLocation> GetIpLocation(string ip, CancellationToken cancellationToken = default);

    /// <summary>
    /// Retrieves detailed IP location information including IP version, language, and ASN details.
    /// </summary>
    /// <param name="ip">The public IP address to lookup.</param>
    /// <param name="cancellationToken">A token to cancel the operation.</param>
    /// <returns><see cref="DetailedIpLocation"/> containing detailed IP location data.</returns>
    /// <exception cref="ArgumentException">Thrown when <paramref name="ip"/> is null, empty, whitespace, or invalid.</exception>
    Task<DetailedIpLocation> GetDetailedIpLocation(string ip, CancellationToken cancellationToken = default);

    /// <summary>
    /// Retrieves IP location information for multiple IP addresses in a single request.
    /// </summary>
    /// <param name="ips">A collection of public IP addresses to lookup.</param>
    /// <param name="cancellationToken">A token to cancel the operation.</param>
    /// <returns><see cref="BatchIpLookupResponse"/> containing results for each requested IP address.</returns>
    Task<BatchIpLookupResponse> GetBatchIpLocation(IEnumerable<string> ips, CancellationToken cancellationToken = default);
}
