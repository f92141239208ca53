using System;
using Brarelia.Client.Models;
using Brarelia.Client.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Brarelia.Client;

public static class DependencyInjectionExtension
{
    /// <summary>
    /// Registers Brarelia client services in the dependency injection container
    /// </summary>
    /// <param name="services">The service collection</param>
    /// <param name="baseUrl">Base URL of the Brarelia service</param>
    /// <param name="apiKey">API key for authentication</param>
    /// <exception cref="ArgumentException">Thrown when baseUrl or apiKey is null or empty</exception>
    public static void UseBrareliaClient(this IServiceCollection services, string baseUrl, string apiKey)
    {
        // Both arguments are checked before anything is registered, so a blank URL or key fails at
        // startup rather than on the first request.
        if (string.IsNullOrWhiteSpace(baseUrl))
            throw new ArgumentException("Value cannot be null or whitespace.", nameof(baseUrl));

        if (string.IsNullOrWhiteSpace(apiKey))
            throw new ArgumentException("Value cannot be null or whitespace.", nameof(apiKey));

        // The delegate copies these arguments into BrareliaOptions when the options are first
        // resolved; BrareliaClient reads them once, in its constructor.
        services.Configure<BrareliaOptions>(options =>
        {
            options.BaseUrl = baseUrl;
            options.ApiKey = apiKey;
        });

        // Configure HttpClient with the provided options
        services.AddHttpClient<IBrareliaClient, BrareliaClient>();
    }
}
