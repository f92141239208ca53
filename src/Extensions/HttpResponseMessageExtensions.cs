/*
 * Turns an HTTP response into either a typed result or an exception. EnsureSuccessOperation
 * returns a success response unchanged and otherwise reads the body as an ErrorResponse to build
 * the exception message. EnsureSuccessAndReadJsonAsync runs that check before
 * ReadFromJsonOrThrowAsync, so an error body is never read as T.
 */
using Brarelia.Client.Models;
using System.Net.Http.Json;

namespace Brarelia.Client.Extensions;

internal static class HttpResponseMessageExtensions
{
    public static async Task<HttpResponseMessage> EnsureSuccessOperation(this HttpResponseMessage response
        , CancellationToken cancellationToken = default)
    {
        if (response.IsSuccessStatusCode)
        {
            return response;
        }

        // A body holding the JSON literal null leads to the generic message below; a body that is
        // not JSON makes this read throw instead.
        var errorResponse = await response.Content.ReadFromJsonAsync<ErrorResponse>(cancellationToken);

        if (errorResponse == null)
        {
            throw new HttpRequestException(
                $"An error occurred while fetching Brarelia information.");
        }

        var errorMessage = $"{errorResponse.Error}: {errorResponse.Message}";

        if (!string.IsNullOrWhiteSpace(errorResponse.Ip))
        {
            errorMessage += $" (IP: {errorResponse.Ip})";
        }

        throw new HttpRequestException(errorMessage);
    }

    public static async Task<T> ReadFromJsonOrThrowAsync<T>(this HttpResponseMessage response, CancellationToken cancellationToken = default)
    {
        var result = await response.Content.ReadFromJsonAsync<T>(cancellationToken);

        // A JSON null body lands here, so callers never receive a null T.
        if (result == null)
        {
            throw new InvalidOperationException(
                $"Failed to deserialize response content to type {typeof(T).Name}. Content was null.");
        }

        return result;
    }

    public static async Task<T> EnsureSuccessAndReadJsonAsync<T>(
        this HttpResponseMessage response, CancellationToken cancellationToken = default)
    {
        await response.EnsureSuccessOperation(cancellationToken);
        return await response.ReadFromJsonOrThrowAsync<T>(cancellationToken);
    }
}
