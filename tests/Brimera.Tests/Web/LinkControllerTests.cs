/*
 * Hosts LinkController in a real web app on a free loopback port. The app has a magic link
 * service, a 32-character signing key and a generator key set in configuration. The same body is
 * posted twice with different X-Generator-Key headers: the wrong key must get 401, and the
 * configured key must get 200 and a body containing a magic token link.
 */
using System.Net;
using System.Net.Http.Json;
using Brimera.Infrastructure.Web.Auth;
using Brimera.Infrastructure.Web.Controllers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Brimera.Tests.Web;

public class LinkControllerTests
{
    [Fact]
    public async Task A_link_request_without_cloud_credentials_nor_return_url_gets_its_link_and_a_wrong_key_its_401()
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        builder.Configuration["MagicLink:GeneratorApiKey"] = "generator-key";
        builder.Services.Configure<MagicLinkOptions>(o => (o.Issuer, o.Audience, o.SigningKey) = ("brimera", "carre-web", new string('k', 32)));
        builder.Services.AddMemoryCache();
        builder.Services.AddSingleton<IMagicLinkService, MagicLinkService>();
        builder.Services.AddControllers().AddApplicationPart(typeof(LinkController).Assembly);
        await using var app = builder.Build();
        app.MapControllers();
        await app.StartAsync();
        // Once started on port 0, app.Urls holds the address actually bound.
        var http = new HttpClient { BaseAddress = new Uri(app.Urls.First()) };
        var body = new { UserLogin = "admin", PosMachineName = "CAISSE1", Role = "Admin", ApiKey = "pos-key", PosMachineId = "pos-42" };

        // Builds a fresh request on each call, because an HttpRequestMessage can be sent only
        // once. Send is synchronous, so each status code is available at once.
        HttpResponseMessage Post(string key) => http.Send(new HttpRequestMessage(HttpMethod.Post, "api/link/generate")
        { Headers = { { "X-Generator-Key", key } }, Content = JsonContent.Create(body) });

        Assert.Equal(HttpStatusCode.Unauthorized, Post("wrong").StatusCode);
        HttpResponseMessage granted = Post("generator-key");
        Assert.Equal(HttpStatusCode.OK, granted.StatusCode);
        Assert.Contains("/auth/magic?token=", await granted.Content.ReadAsStringAsync());
    }
}
