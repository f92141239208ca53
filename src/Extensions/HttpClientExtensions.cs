/*
 * Sends a GET request and passes the response to the shared step that checks success and
 * deserializes the body.
 */
using System.Net.Http.Json;

namespace Brarelia.Client.Extensions;

internal static class HttpClientExtensions
{
    public static async Task<T> GetAndReadJsonAsync<T>(
        this HttpClient httpClient, string requestUri, CancellationToken cancellationToken = default)
    {
        // The using declaration disposes the response only after the awaited read on the next line
        // has finished.
        using var response = await httpClient.GetAsync(requestUri, cancellationToken);
        return await response.EnsureSuccessAndReadJsonAsync<T>(cancellationToken);
    }
}
