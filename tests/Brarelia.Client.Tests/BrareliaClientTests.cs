/*
 * Tests the Brarelia client as a caller registers it through UseBrareliaClient, but with the
 * network replaced by a RecordingHandler, so each test can check the exact request sent and how a
 * canned JSON answer or error status is read back. Every test builds its own service provider and
 * handler through CreateClient, so recorded requests never carry over between tests. Tests of bad
 * input check both the exception and an empty request list, which shows the client rejects input
 * before anything is sent.
 */
using System.Net;
using System.Text.Json;
using Brarelia.Client.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Brarelia.Client.Tests;

public class BrareliaClientTests
{
    /// <summary>
    /// The key the client is registered with; the routing test asserts it arrives unchanged in the
    /// X-API-Key header.
    /// </summary>
    private const string Key = "test-key";

    /// <summary>
    /// A canned single-lookup answer that is reused in the batch test's succeeded list; its
    /// snake_case keys are the ones the client's IpLocation model is shown to read.
    /// </summary>
    private const string LocationJson = """
        {"ip":"8.8.8.8","country":"United States","country_code":"US","is_in_european_union":false,
         "region":"California","region_code":"CA","city":"Mountain View","latitude":37.4,"longitude":-122.1,
         "organization":"Google LLC","asn":15169}
        """;

    private static IBrareliaClient CreateClient(RecordingHandler handler, string baseUrl = "http://brarelia.test")
    {
        var services = new ServiceCollection();
        services.UseBrareliaClient(baseUrl, Key);
        // Replacing the primary handler of the HttpClient defaults makes the client's requests
        // reach the recording handler instead of the network.
        services.ConfigureHttpClientDefaults(b => b.ConfigurePrimaryHttpMessageHandler(() => handler));
        return services.BuildServiceProvider().GetRequiredService<IBrareliaClient>();
    }

    /// <summary>
    /// The handler gives this same status and body to every request, so a test making several calls
    /// gets one canned answer for all of them.
    /// </summary>
    private static RecordingHandler Answer(string json, HttpStatusCode status = HttpStatusCode.OK) => new(status, json);

    [Theory]
    [InlineData("", Key)]
    [InlineData("http://brarelia.test", " ")]
    public void Registration_rejects_blank_base_url_or_key(string baseUrl, string apiKey)
    {
        // An empty base URL and a whitespace-only key both fail at registration, before any client
        // is resolved.
        Assert.Throws<ArgumentException>(() => new ServiceCollection().UseBrareliaClient(baseUrl, apiKey));
    }

    [Theory]
    [InlineData("http://brarelia.test", "http://brarelia.test/api/health")]
    [InlineData("http://brarelia.test/api", "http://brarelia.test/api/health")]
    [InlineData("http://brarelia.test/api/", "http://brarelia.test/api/health")]
    [InlineData("http://brarelia.test/geo", "http://brarelia.test/geo/api/health")]
    public async Task Requests_go_to_base_api_route_with_the_key(string baseUrl, string expected)
    {
        var handler = Answer("""{"status":"healthy","service":"brarelia"}""");

        await CreateClient(handler, baseUrl).GetHealth();

        // Assert.Single also proves that one call sends exactly one request.
        var request = Assert.Single(handler.Requests).Request;
        Assert.Equal(expected, request.RequestUri!.ToString());
        // Single on the header values proves the key is sent once and not duplicated.
        Assert.Equal(Key, Assert.Single(request.Headers.GetValues("X-API-Key")));
    }

    [Fact]
    public async Task GetHealth_reads_the_health_route()
    {
        var handler = Answer("""{"status":"healthy","service":"brarelia","timestamp":"2026-12-13T10:00:00Z"}""");

        var health = await CreateClient(handler).GetHealth();

        Assert.Equal(HttpMethod.Get, handler.Requests[0].Request.Method);
        Assert.Equal("/api/health", handler.Requests[0].Request.RequestUri!.AbsolutePath);
        Assert.Equal(("healthy", "brarelia"), (health.Status, health.Service));
        // Converting to universal time makes the check hold whether the timestamp is read as UTC
        // or as local time.
        Assert.Equal(new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc), health.Timestamp.ToUniversalTime());
    }

    [Fact]
    public async Task GetVersion_reads_the_version_route()
    {
        var handler = Answer("""{"version":"1.2.3","commitHash":"abc123","buildDate":"2026-12-01T00:00:00Z"}""");

        var version = await CreateClient(handler).GetVersion();

        Assert.Equal("/api/version", handler.Requests[0].Request.RequestUri!.AbsolutePath);
        Assert.Equal(("1.2.3", "abc123"), (version.Version, version.CommitHash));
        // Only the year is compared, so the check holds whatever DateTimeKind BuildDate is read
        // with.
        Assert.Equal(2026, version.BuildDate.Year);
    }

    [Fact]
    public async Task GetIpLocation_reads_the_lookup_route()
    {
        var handler = Answer(LocationJson);

        var location = await CreateClient(handler).GetIpLocation("8.8.8.8");

        // PathAndQuery shows that the address travels as the ip query parameter and not in the
        // path.
        Assert.Equal("/api/lookup?ip=8.8.8.8", handler.Requests[0].Request.RequestUri!.PathAndQuery);
        Assert.Equal(("United States", "US", false), (location.Country, location.CountryCode, location.IsInEuropeanUnion));
        Assert.Equal(("California", "CA", "Mountain View"), (location.Region, location.RegionCode, location.City));
        Assert.Equal((37.4, -122.1), (location.Latitude, location.Longitude));
        Assert.Equal((15169L, "Google LLC"), (location.Asn, location.Organization));
    }

    [Theory]
    [InlineData("")]
    [InlineData("not-an-ip")]
    public async Task Lookups_reject_an_invalid_address_without_sending(string ip)
    {
        var handler = Answer(LocationJson);
        var client = CreateClient(handler);

        // Both single lookups validate the address, and the empty Requests list checked next
        // proves that neither call reaches the handler.
        await Assert.ThrowsAsync<ArgumentException>(() => client.GetIpLocation(ip));
        await Assert.ThrowsAsync<ArgumentException>(() => client.GetDetailedIpLocation(ip));
        Assert.Empty(handler.Requests);
    }

    /// <summary>
    /// The message is built as error, a colon, then message, plus " (IP: ...)" only when the body
    /// carries an ip. Both cases get a 404, so the text comes from the body and not from the
    /// status.
    /// </summary>
    [Theory]
    [InlineData("""{"error":"Not Found","message":"No data","ip":"10.0.0.1"}""", "Not Found: No data (IP: 10.0.0.1)")]
    [InlineData("""{"error":"Unauthorized","message":"Bad key"}""", "Unauthorized: Bad key")]
    public async Task An_error_status_throws_with_the_service_message(string body, string message)
    {
        var handler = Answer(body, HttpStatusCode.NotFound);

        var error = await Assert.ThrowsAsync<HttpRequestException>(() => CreateClient(handler).GetIpLocation("10.0.0.1"));

        Assert.Equal(message, error.Message);
    }

    [Fact]
    public async Task GetDetailedIpLocation_reads_location_and_asn()
    {
        // The detailed answer mixes snake_case keys inside location with camelCase keys inside
        // asn, and both must be read.
        var handler = Answer("""
            {"ip":"193.0.6.139",
             "location":{"country":{"iso_code":"NL","names":{"en":"Netherlands"},"is_in_european_union":true},
                         "city":{"names":{"en":"Amsterdam"}},
                         "subdivisions":[{"iso_code":"NH","names":{"en":"North Holland"}}],
                         "location":{"latitude":52.37,"longitude":4.89,"time_zone":"Europe/Amsterdam"}},
             "asn":{"autonomousSystemNumber":3333,"autonomousSystemOrganization":"RIPE NCC",
                    "ipAddress":"193.0.6.139","network":"193.0.0.0/21"}}
            """);

        var detailed = await CreateClient(handler).GetDetailedIpLocation("193.0.6.139");

        Assert.Equal("/api/lookup/detailed?ip=193.0.6.139", handler.Requests[0].Request.RequestUri!.PathAndQuery);
        var location = detailed.Location;
        Assert.Equal(("NL", "Netherlands", true), (location.Country!.IsoCode, location.Country.Names!["en"], location.Country.IsInEuropeanUnion));
        Assert.Equal("Amsterdam", location.City!.Names!["en"]);
        Assert.Equal("NH", Assert.Single(location.Subdivisions!).IsoCode);
        Assert.Equal((52.37, 4.89, "Europe/Amsterdam"), (location.Location!.Latitude, location.Location.Longitude, location.Location.TimeZone));
        Assert.Equal((3333L, "RIPE NCC", "193.0.0.0/21"), (detailed.Asn.AutonomousSystemNumber, detailed.Asn.AutonomousSystemOrganization, detailed.Asn.Network));
    }

    [Fact]
    public async Task GetBatchIpLocation_sends_valid_addresses_and_lists_service_failures_first()
    {
        // The $$ raw string keeps single braces literal, so only {{LocationJson}} is interpolated
        // into the canned batch answer.
        var handler = Answer($$"""{"succeeded":[{{LocationJson}}],"failed":[{"ip":"10.0.0.1","error":"Not found"}]}""");

        var result = await CreateClient(handler).GetBatchIpLocation(["bad", "8.8.8.8", "", "10.0.0.1"]);

        var (request, body) = Assert.Single(handler.Requests);
        Assert.Equal(HttpMethod.Post, request.Method);
        Assert.Equal("/api/lookup/batch", request.RequestUri!.AbsolutePath);
        Assert.Equal(["8.8.8.8", "10.0.0.1"], JsonDocument.Parse(body!).RootElement.GetProperty("ips").EnumerateArray().Select(e => e.GetString()));
        Assert.Equal("8.8.8.8", Assert.Single(result.Succeeded).Ip);
        Assert.Equal(["10.0.0.1", "bad", ""], result.Failed.Select(f => f.Ip));
    }

    [Fact]
    public async Task GetBatchIpLocation_with_no_valid_address_sends_nothing()
    {
        // A "null" body would give nothing to read if a request were sent; the test passes only
        // because none is.
        var handler = Answer("null");

        // A whitespace-only entry counts as invalid, just like "bad", so nothing is sent and both
        // entries are listed as failed in input order.
        var result = await CreateClient(handler).GetBatchIpLocation(["bad", " "]);

        Assert.Empty(handler.Requests);
        Assert.Empty(result.Succeeded);
        Assert.Equal(["bad", " "], result.Failed.Select(f => f.Ip));
    }

    [Fact]
    public async Task GetBatchIpLocation_rejects_an_empty_list_and_throws_on_an_error_status()
    {
        // One handler answering 500 serves both calls below; only the second call reaches it.
        var client = CreateClient(Answer("""{"error":"Server Error","message":"down"}""", HttpStatusCode.InternalServerError));

        // An empty list throws instead of returning an empty result, unlike a list whose addresses
        // are all invalid.
        await Assert.ThrowsAsync<ArgumentException>(() => client.GetBatchIpLocation([]));
        // With a valid address the request is sent, and the 500 status turns into an
        // HttpRequestException rather than a result with failures.
        await Assert.ThrowsAsync<HttpRequestException>(() => client.GetBatchIpLocation(["8.8.8.8"]));
    }
}
