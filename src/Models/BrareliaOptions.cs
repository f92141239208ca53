namespace Brarelia.Client.Models;

/// <summary>
/// Configuration options for the Brarelia client
/// </summary>
internal record BrareliaOptions
{
    /// <summary>
    /// Base URL of the Brarelia service
    /// </summary>
    public required string BaseUrl { get; set; }

    /// <summary>
    /// API key for authentication
    /// </summary>
    public required string ApiKey { get; set; }
}
