using System.Text.Json.Serialization;

namespace Brarelia.Client.Models;

// --- Country: Maps "iso_code", "names", and "is_in_european_union" ---
public record CountryInfo
{
    /// <summary>
    /// ISO code is nullable; a missing key, an explicit null or a lookup that found no country all
    /// leave it null, so callers must check before use.
    /// </summary>
    [JsonPropertyName("iso_code")]
    public string? IsoCode { get; init; }

    /// <summary>
    /// Names is keyed by language code, and a language absent from the map has no fallback here, so
    /// read it with TryGetValue.
    /// </summary>
    [JsonPropertyName("names")]
    public Dictionary<string, string>? Names { get; init; }

    /// <summary>
    /// Nullable bool keeps "not reported" apart from false; treating null as false would mark
    /// unknown countries as outside the union.
    /// </summary>
    [JsonPropertyName("is_in_european_union")]
    public bool? IsInEuropeanUnion { get; init; }
}

// --- City: Maps "names" (e.g., {"en": "New York"}) ---
public record CityInfo
{
    [JsonPropertyName("names")]
    public Dictionary<string, string>? Names { get; init; }
}


// --- Subdivision: Maps ISO codes and names for states/provinces ---
public record Subdivision
{
    [JsonPropertyName("iso_code")]
    public string? IsoCode { get; init; }

    [JsonPropertyName("names")]
    public Dictionary<string, string>? Names { get; init; }
}

// --- Location: Maps Latitude, Longitude, and TimeZone ---
public record LocationInfo
{
    /// <summary>
    /// Latitude and longitude are null together when the lookup has no coordinates, and zero is a
    /// real position, not a missing one.
    /// </summary>
    [JsonPropertyName("latitude")]
    public double? Latitude { get; init; }

    [JsonPropertyName("longitude")]
    public double? Longitude { get; init; }

    [JsonPropertyName("time_zone")]
    public string? TimeZone { get; init; }
}

// --- Postal: Maps the postal code ---
public record PostalInfo
{
    [JsonPropertyName("code")]
    public string? Code { get; init; }
}

// --- Continent: Maps continent code and names ---
public record ContinentInfo
{
    [JsonPropertyName("code")]
    public string? Code { get; init; }

    [JsonPropertyName("names")]
    public Dictionary<string, string>? Names { get; init; }
}

// --- Traits: Maps privacy and proxy flags ---
public record TraitsInfo
{
    /// <summary>
    /// These flags are also nullable; a missing key reads as null, never as false.
    /// </summary>
    [JsonPropertyName("is_anonymous_proxy")]
    public bool? IsAnonymousProxy { get; init; }

    [JsonPropertyName("is_satellite_provider")]
    public bool? IsSatelliteProvider { get; init; }
}

/// <summary>
/// Represents information about an Autonomous System Number (ASN)
/// based on the provided JSON structure.
/// </summary>
public record AsnInfo
{
    // Autonomous System Number
    [JsonPropertyName("autonomousSystemNumber")]
    public long? AutonomousSystemNumber { get; init; }

    // Name of the organization that owns the ASN (e.g., Google LLC)
    [JsonPropertyName("autonomousSystemOrganization")]
    public string? AutonomousSystemOrganization { get; init; }

    // The IP address queried
    [JsonPropertyName("ipAddress")]
    public string? IpAddress { get; init; }

    // The network CIDR block associated with the IP address
    [JsonPropertyName("network")]
    public string? Network { get; init; }
}
