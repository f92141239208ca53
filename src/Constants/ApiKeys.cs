/*
 * Holds the name of the HTTP header that carries the API key.
 */
namespace Brarelia.Client.Constants;

internal struct ApiKeys
{
    public const string HttpHeader = "X-API-Key";
}
