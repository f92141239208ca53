// Stand-in for the Brarelia IP-geolocation service, which can't be had here. It answers the
// client's routes from the few networks in networks.json, using the library's own models, so that
// the client and its example have something real to talk to. It is not the real service.
using System.Net;
using System.Text.Json;
using Brarelia.Client.Constants;
using Brarelia.Client.Models;
using Microsoft.AspNetCore.WebUtilities;

var app = WebApplication.CreateBuilder(args).Build();
var apiKey = app.Configuration["ApiKey"];
var networks = JsonSerializer.Deserialize<List<GeoNetwork>>(
    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "networks.json")), JsonSerializerOptions.Web)!;

var api = app.MapGroup("/api");
api.AddEndpointFilter(async (context, next) =>
    !string.IsNullOrEmpty(apiKey) && context.HttpContext.Request.Headers["X-API-Key"] == apiKey
        ? await next(context)
        : Error(StatusCodes.Status401Unauthorized, "Missing or invalid API key", null));

api.MapGet("/health", () => new HealthInfo
{
    Status = "healthy",
    Service = "Brarelia stand-in",
    Timestamp = DateTime.UtcNow
});

api.MapGet("/version", () => new VersionInfo
{
    Version = typeof(GeoNetwork).Assembly.GetName().Version!.ToString(),
    CommitHash = app.Configuration["CommitHash"] ?? "unknown",
    BuildDate = File.GetLastWriteTimeUtc(typeof(GeoNetwork).Assembly.Location)
});

api.MapGet("/lookup", (string? ip) => Answer(ip, network => ToIpLocation(ip!, network)));

api.MapGet("/lookup/detailed", (string? ip) => Answer(ip, network => new DetailedIpLocation
{
    Ip = ip!,
    Location = network.Location,
    Asn = network.Asn with { IpAddress = ip, Network = network.Network }
}));

api.MapPost("/lookup/batch", (BatchIpLookupRequest request) =>
{
    if (!request.Ips.Any())
        return Error(StatusCodes.Status400BadRequest, "IP list cannot be empty", null);

    var results = request.Ips.Select(ip => (Ip: ip, Found: Locate(ip))).ToList();
    return Results.Ok(new BatchIpLookupResponse
    {
        Succeeded = results.Where(r => r.Found.Network != null).Select(r => ToIpLocation(r.Ip, r.Found.Network!)).ToList(),
        Failed = results.Where(r => r.Found.Network == null).Select(r => new BatchIpLookupError { Ip = r.Ip, Error = r.Found.Reason }).ToList()
    });
});

app.Run();

// The first network holding ip, or else the status and reason of the failure.
(GeoNetwork? Network, int Status, string Reason) Locate(string? ip)
{
    if (!IPAddress.TryParse(ip, out var address))
        return (null, StatusCodes.Status400BadRequest, "Invalid IP address format");

    return (networks.FirstOrDefault(n => n.Range.Contains(address)), StatusCodes.Status404NotFound, "No location data for this IP address");
}

IResult Answer(string? ip, Func<GeoNetwork, object> answer)
{
    var (network, status, reason) = Locate(ip);
    return network != null ? Results.Ok(answer(network)) : Error(status, reason, ip);
}

static IResult Error(int status, string message, string? ip) =>
    Results.Json(new ErrorResponse { Error = ReasonPhrases.GetReasonPhrase(status), Message = message, Ip = ip }, statusCode: status);

static IpLocation ToIpLocation(string ip, GeoNetwork network)
{
    var geo = network.Location;
    var region = geo.Subdivisions?.FirstOrDefault();
    return new IpLocation
    {
        Ip = ip,
        Country = English(geo.Country?.Names) ?? ValueKeys.MissingValue,
        CountryCode = geo.Country?.IsoCode ?? ValueKeys.MissingValue,
        IsInEuropeanUnion = geo.Country?.IsInEuropeanUnion ?? false,
        Region = English(region?.Names) ?? ValueKeys.MissingValue,
        RegionCode = region?.IsoCode,
        City = English(geo.City?.Names) ?? ValueKeys.MissingValue,
        Latitude = geo.Location?.Latitude,
        Longitude = geo.Location?.Longitude,
        Timezone = geo.Location?.TimeZone,
        PostalCode = geo.Postal?.Code,
        ContinentCode = geo.Continent?.Code,
        ContinentName = English(geo.Continent?.Names),
        Organization = network.Asn.AutonomousSystemOrganization,
        Asn = network.Asn.AutonomousSystemNumber
    };
}

static string? English(Dictionary<string, string>? names) => names?.GetValueOrDefault("en");

// One entry of networks.json: a CIDR block with its location and ASN.
record GeoNetwork(string Network, GeoIpLocation Location, AsnInfo Asn)
{
    public IPNetwork Range { get; } = IPNetwork.Parse(Network);
}
