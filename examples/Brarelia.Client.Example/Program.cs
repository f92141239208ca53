// Example: registers the client as a caller does, then makes every call and prints each result.
// Usage: dotnet run --project examples/Brarelia.Client.Example -- <baseUrl> <apiKey> <ip> [<ip> ...]
using System.Text.Json;
using Brarelia.Client;
using Brarelia.Client.Services;
using Microsoft.Extensions.DependencyInjection;

if (args.Length < 3)
{
    Console.Error.WriteLine("Usage: Brarelia.Client.Example <baseUrl> <apiKey> <ip> [<ip> ...]");
    return 1;
}

var services = new ServiceCollection();
services.UseBrareliaClient(args[0], args[1]);
var client = services.BuildServiceProvider().GetRequiredService<IBrareliaClient>();
var ips = args[2..];
var indented = new JsonSerializerOptions { WriteIndented = true };

await Print("GetHealth", () => client.GetHealth());
await Print("GetVersion", () => client.GetVersion());
foreach (var ip in ips)
{
    await Print($"GetIpLocation({ip})", () => client.GetIpLocation(ip));
    await Print($"GetDetailedIpLocation({ip})", () => client.GetDetailedIpLocation(ip));
}
await Print("GetBatchIpLocation", () => client.GetBatchIpLocation(ips));
return 0;

// A call that throws prints its message, and the example goes on with the next call.
async Task Print<T>(string call, Func<Task<T>> run)
{
    Console.WriteLine($"== {call}");
    try
    {
        Console.WriteLine(JsonSerializer.Serialize(await run(), indented));
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
    }
}
