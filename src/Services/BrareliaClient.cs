using System.Diagnostics.CodeAnalysis;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Brarelia.Client.Constants;
using Brarelia.Client.Extensions;
using Microsoft.Extensions.Options;
using Brarelia.Client.Helpers;
using Brarelia.Client.Models;

namespace Brarelia.Client.Services;

/// <summary>
/// HTTP client for the Brarelia API service that provides IP geolocation functionality
/// </summary>
internal class BrareliaClient : IBrareliaClient
{
    private readonly HttpClient _httpClient;

    /// <summary>
    /// Initializes a new instance of the <see cref="BrareliaClient"/> class
    /// </summary>
    /// <param name="httpClient">HTTP client for making requests</param>
    /// <param name="options">Configuration options containing base URL and API key</param>
    public BrareliaClient(HttpClient httpClient, IOptions<BrareliaOptions> options)
    {
        httpClient.BaseAddress = UriNormalizer.EnsureTrailingSlash(options.Value.BaseUrl, "/api");
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        // The key is sent as a default header, so every call from this client carries it,
        // including health and version.
        httpClient.DefaultRequestHeaders.Add(ApiKeys.HttpHeader, options.Value.ApiKey);
        
        _httpClient = httpClient;
    }

    /// <summary>
    /// Checks the health status of the Brarelia service
    /// </summary>
    /// <param name="cancellationToken">Cancellation token to cancel the operation</param>
    /// <returns>Task that represents the asynchronous operation. The task result contains health information about the service</returns>
    /// <exception cref="HttpRequestException">Thrown when the request fails or service is unavailable</exception>
    public Task<HealthInfo> GetHealth(CancellationToken cancellationToken = default)
    {
        return _httpClient.GetAndReadJsonAsync<HealthInfo>(ApiRoutes.Health, cancellationToken);
    }

    /// <summary>
    /// Gets version information about the Brarelia service
    /// </summary>
    /// <param name="cancellationToken">Cancellation token to cancel the operation</param>
    /// <returns>Task that represents the asynchronous operation. The task result contains version information</returns>
    /// <exception cref="HttpRequestException">Thrown when the request fails or service is unavailable</exception>
    public Task<VersionInfo> GetVersion(CancellationToken cancellationToken = default)
    {
        return _httpClient.GetAndReadJsonAsync<VersionInfo>(ApiRoutes.Version, cancellationToken);
    }

    /// <summary>
    /// Looks up geolocation information for a specific IP address
    /// </summary>
    /// <param name="ip">IP address to look up</param>
    /// <param name="cancellationToken">Cancellation token to cancel the operation</param>
    /// <returns>Task that represents the asynchronous operation. The task result contains IP location information</returns>
    /// <exception cref="ArgumentException">Thrown when the IP address format is invalid</exception>
    public Task<IpLocation> GetIpLocation(string ip, CancellationToken cancellationToken = default)
    {
        // Validation runs before any request, so a malformed address throws ArgumentException
        // without a network round trip.
        IpValidator.Validate(ip);
        return _httpClient.GetAndReadJsonAsync<IpLocation>($"lookup?ip={ip}", cancellationToken);
    }

    /// <summary>
    /// Gets detailed geolocation and ASN information for a specific IP address
    /// </summary>
    /// <param name="ip">IP address to look up</param>
    /// <param name="cancellationToken">Cancellation token to cancel the operation</param>
    /// <returns>Task that represents the asynchronous operation. The task result contains detailed IP location and ASN information</returns>
    /// <exception cref="ArgumentException">Thrown when the IP address format is invalid</exception>
    public async Task<DetailedIpLocation> GetDetailedIpLocation(string ip, CancellationToken cancellationToken = default)
    {
        // The same local check as the plain lookup, so both endpoints reject the same inputs
        // before sending.
        IpValidator.Validate(ip);
        return await _httpClient.GetAndReadJsonAsync<DetailedIpLocation>($"lookup/detailed?ip={ip}", cancellationToken);
    }

    /// <summary>
    /// Performs a batch geolocation lookup for multiple IP addresses
    /// </summary>
    /// <param name="ips">Collection of IP addresses to look up</param>
    /// <param name="cancellationToken">Cancellation token to cancel the operation</param>
    /// <returns>Task that represents the asynchronous operation. The task result contains successful lookups and failed attempts</returns>
    /// <exception cref="ArgumentException">Thrown when the IP list is empty</exception>
    /// <exception cref="HttpRequestException">Thrown when the request fails or service is unavailable</exception>
    public async Task<BatchIpLookupResponse> GetBatchIpLocation(IEnumerable<string> ips, CancellationToken cancellationToken = default)
    {
        if (ips == null)
            throw new ArgumentNullException(nameof(ips));

        // An empty collection is rejected outright, whereas null or malformed entries in a
        // non-empty collection are reported per entry in Failed rather than thrown.
        if (!ips.Any())
        {
            throw new ArgumentException("IP list cannot be empty", nameof(ips));
        }

        // Separate valid IPs from clearly invalid ones
        var validIps = new List<string>();
        var clientErrors = new List<BatchIpLookupError>();
        
        foreach (var ipAddress in ips)
        {
            // Each entry is validated independently, so one bad address never fails the whole
            // batch.
            if (IpValidator.IsValid(ipAddress))
            {
                validIps.Add(ipAddress);
            }
            else
            {
                // A null entry is recorded with an empty Ip so the required non-null string on
                // BatchIpLookupError holds.
                clientErrors.Add(new BatchIpLookupError 
                { 
                    Ip = ipAddress ?? string.Empty, 
                    Error = "Invalid IP address format" 
                });
            }
        }

        // If no valid IPs, return client errors only
        if (!validIps.Any())
        {
            // When every entry is invalid, no request is sent. Every input comes back in Failed,
            // in input order, with Succeeded empty.
            return new BatchIpLookupResponse
            {
                Succeeded = [],
                Failed = clientErrors
            };
        }

        // Only entries that passed local validation are sent, so the service never sees the
        // locally rejected ones.
        var request = new BatchIpLookupRequest { Ips = validIps };
        var response = await _httpClient.PostAsJsonAsync(ApiRoutes.BatchLookup, request, cancellationToken);
        // A non-success status throws HttpRequestException here, before the body is read, and the
        // local errors are not returned in that case.
        response.EnsureSuccessStatusCode();

        // In the combined result, the service's failures come first in Failed, followed by the
        // local validation errors in input order.
        var batchResponse = await response.Content.ReadFromJsonAsync<BatchIpLookupResponse>(cancellationToken);
        // A literal JSON null body deserializes to null and is treated as a failed request rather
        // than as an empty result.
        if (batchResponse == null)
            throw new HttpRequestException("Failed to deserialize batch lookup response");

        // Combine server-side failures with client-side validation errors
        return new BatchIpLookupResponse
        {
            Succeeded = batchResponse.Succeeded,
            Failed = batchResponse.Failed.Concat(clientErrors)
        };
    }
}
