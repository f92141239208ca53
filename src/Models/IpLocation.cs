/*
 * Location data for one IP address, mapped from snake_case JSON names through JsonPropertyName
 * attributes. Members marked required must be present in the JSON or deserialization fails, while
 * nullable members stay null when absent.
 */
using System.Text.Json.Serialization;

namespace Brarelia.Client.Models;

public record IpLocation
{
    [JsonPropertyName("ip")]
    public required string Ip { get; init; }

    [JsonPropertyName("country")]
    public required string Country { get; init; }

    [JsonPropertyName("country_code")]
    public required string CountryCode { get; init; }

    [JsonPropertyName("is_in_european_union")]
    public required bool IsInEuropeanUnion { get; init; }

    [JsonPropertyName("region")]
    public required string Region { get; init; }

    [JsonPropertyName("region_code")]
    public string? RegionCode { get; init; }

    [JsonPropertyName("city")]
    public required string City { get; init; }

    /// <summary>
    /// Coordinates are nullable, so a missing position stays null instead of becoming 0.
    /// </summary>
    [JsonPropertyName("latitude")]
    public double? Latitude { get; init; }

    [JsonPropertyName("longitude")]
    public double? Longitude { get; init; }

    [JsonPropertyName("timezone")]
    public string? Timezone { get; init; }

    [JsonPropertyName("postal_code")]
    public string? PostalCode { get; init; }

    [JsonPropertyName("continent_code")]
    public string? ContinentCode { get; init; }

    [JsonPropertyName("continent_name")]
    public string? ContinentName { get; init; }

    [JsonPropertyName("organization")]
    public string? Organization { get; init; }

    /// <summary>
    /// A long holds every 32-bit unsigned ASN value, which can exceed the int range.
    /// </summary>
    [JsonPropertyName("asn")]
    public long? Asn { get; init; }
}
