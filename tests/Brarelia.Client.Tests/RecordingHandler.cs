using System.Net;
using System.Text;

namespace Brarelia.Client.Tests;

/// <summary>
/// Stands in for the network: records each request with its body and answers with the status and
/// JSON body it was given.
/// </summary>
internal sealed class RecordingHandler(HttpStatusCode status, string json) : HttpMessageHandler
{
    public List<(HttpRequestMessage Request, string? Body)> Requests { get; } = [];

    protected override async Task<HttpResponseMessage> SendAsync(
        HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var body = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
        Requests.Add((request, body));
        return new HttpResponseMessage(status) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
    }
}
