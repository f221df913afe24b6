// Example: the smallest ASP.NET Core host of 004's magic link. It maps AuthController and LinkController with
// MagicLinkService and the cookie sign-in (settings in appsettings.json): POST /api/link/generate gives a link,
// following it (/auth/magic) signs the user in, and /home shows who is signed in.
using System.Security.Claims;
using Brimera.Infrastructure.Web.Auth;
using Brimera.Infrastructure.Web.Controllers;
using Brimera.Infrastructure.Web.Extensions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.Services.Configure<MagicLinkOptions>(builder.Configuration.GetSection("MagicLink"));
builder.Services.AddMemoryCache();
builder.Services.AddSingleton<IMagicLinkService, MagicLinkService>();
builder.Services.AddCarreCookieAuthentication(builder.Configuration);
builder.Services.AddControllers().AddApplicationPart(typeof(LinkController).Assembly);

var app = builder.Build();
app.UseAuthentication();
app.MapControllers();
app.MapGet("/home", (ClaimsPrincipal user) => user.Identity?.IsAuthenticated == true
    ? $"Signed in: {user.FindFirst("user_login")?.Value} ({user.FindFirst(ClaimTypes.Role)?.Value}) on {user.FindFirst("pos_machine_name")?.Value}"
    : "Not signed in");
app.Run();
