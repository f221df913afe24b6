// Stand-in for the Brimera API server, which is not in this code: starts it and prints the address the app's
// server-address setting takes, with a pairing link for each machine no device is paired with yet.
using Brimera.ApiServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

var app = ApiServer.Create(args);
await app.StartAsync();
string address = ApiServer.Address(app);
Console.WriteLine($"Brimera API server stand-in on http://{address}/MobApi/ExecuteApiRequest (server address: {address})");
foreach (string link in app.Services.GetRequiredService<Handlers>().PairingLinks(address))
{
    Console.WriteLine($"Pairing link: {link}");
}
await app.WaitForShutdownAsync();
