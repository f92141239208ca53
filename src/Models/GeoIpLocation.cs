using System.Text.Json.Serialization;

namespace Brarelia.Client.Models;

/// <summary>
/// Comprehensive IP geolocation information
/// </summary>
public record GeoIpLocation
{
    /// <summary>
    /// Country information
    /// </summary>
    [JsonPropertyName("country")]
    public CountryInfo? Country { get; init; }

    /// <summary>
    /// City information
    /// </summary>
    [JsonPropertyName("city")]
    public CityInfo? City { get; init; }

    /// <summary>
    /// Subdivision information (states, provinces, etc.)
    /// </summary>
    [JsonPropertyName("subdivisions")]
    public List<Subdivision>? Subdivisions { get; init; }

    /// <summary>
    /// Location coordinates and metadata
    /// </summary>
    [JsonPropertyName("location")]
    public LocationInfo? Location { get; init; }

    /// <summary>
    /// Postal code information
    /// </summary>
    [JsonPropertyName("postal")]
    public PostalInfo? Postal { get; init; }

    /// <summary>
    /// Continent information
    /// </summary>
    [JsonPropertyName("continent")]
    public ContinentInfo? Continent { get; init; }

    /// <summary>
    /// Registered country information
    /// </summary>
    [JsonPropertyName("registered_country")]
    public CountryInfo? RegisteredCountry { get; init; }

    /// <summary>
    /// Additional IP traits and characteristics
    /// </summary>
    [JsonPropertyName("traits")]
    public TraitsInfo? Traits { get; init; }
}
