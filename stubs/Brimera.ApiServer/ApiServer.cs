// Stand-in for the Brimera API server, which is not in this code: the host. It takes the app's ApiRequest
// envelope where the app's transports POST it (the till's "MobApi/ExecuteApiRequest" under the server address,
// "api/universal", or "api/v1/universal/{posId}" in Web-API mode), unpacks the content (text or gzip in base64),
// hands it to the route's handler and packs the answer in the content type the request asks for. It also answers the
// RenriLia Plus client's month inventory (GET api/v1/stats/months) as plain JSON.
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Brimera.ApiServer;

public static class ApiServer
{
    /// <summary>
    /// Settings: <c>ApiServer:Port</c> (3081, the port the app puts after a bare server address; 0 takes a free
    /// one) and <c>ApiServer:DataFolder</c> (where the JSON files are kept), from appsettings.json, the command
    /// line (<c>--ApiServer:Port=5081</c>) or the environment (<c>ApiServer__Port</c>).
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        int port = builder.Configuration.GetValue("ApiServer:Port", 3081);
        string dataFolder = Path.GetFullPath(builder.Configuration.GetValue("ApiServer:DataFolder", "data"), AppContext.BaseDirectory);
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");

        builder.Services.AddSingleton(new DataStore(dataFolder, Path.Combine(AppContext.BaseDirectory, "seed.json")));
        builder.Services.AddSingleton<Handlers>();

        var app = builder.Build();
        app.MapPost("/MobApi/ExecuteApiRequest", Execute);
        app.MapPost("/api/universal", Execute);
        app.MapPost("/api/v1/universal/{posId}", Execute);
        app.MapGet("/api/v1/stats/months", (Handlers handlers) => handlers.MonthInventory());
        app.Services.GetRequiredService<Handlers>().MapAgent(app);
        return app;
    }

    private static async Task<IResult> Execute(HttpContext context, Handlers handlers)
    {
        string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
        ApiRequest request = ObjectHelper.DeserializeObject<ApiRequest>(body);
        ApiResponse response = request == null ? ApiResponse.CreateBadRequestResponse() : handlers.Handle(request);
        response.RequestId = request?.RequestId ?? string.Empty;
        return Results.Text(ObjectHelper.SerializeObject(response), "application/json");
    }

    /// <summary>The server's own address, as the app's server-address setting and the pairing QR name it.</summary>
    public static string Address(WebApplication app) =>
        new Uri(app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First()).Authority;
}
