/*
 * Shape of the error body read from a failed response; Ip is optional.
 */
namespace Brarelia.Client.Models;

public record ErrorResponse
{
    public required string Error { get; init; }
    public required string Message { get; init; }
    public string? Ip { get; init; }
}
