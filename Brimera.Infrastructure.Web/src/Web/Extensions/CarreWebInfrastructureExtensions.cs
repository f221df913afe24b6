/*
 * Wires up the web host's services, cookie authentication and magic-link endpoints.
 * AddCarreWebInfrastructure binds the HubApi and MagicLink options, registers the magic-link
 * service as one singleton reachable through two interfaces, and builds a typed HTTP client whose
 * requests pass through UserContextHandler. AddCarreCookieAuthentication sets up the "Cookies"
 * scheme that the sign-in code signs into. MapCarreAuthEndpoints maps minimal-API /auth/magic and
 * /auth/logout routes that follow the same steps as AuthController. AddCarreWebServices registers
 * the business and technical services, and the caller chooses the IPosMachineContext
 * implementation.
 */
using System;
using System.Collections.Generic;
using Brimera.Infrastructure.Web.Api;
using Brimera.Infrastructure.Web.Http;
using Brimera.Infrastructure.Web.Localization;
using Brimera.Infrastructure.Web.Settings;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Brimera.Infrastructure.Web.Extensions
{
    public static class CarreWebInfrastructureExtensions
    {
        /// <summary>
        /// Enregistre les services d'infrastructure nécessaires pour Carré Web (options, HTTP, sessions).
        /// </summary>
        public static IServiceCollection AddCarreWebInfrastructure(this IServiceCollection services, IConfiguration configuration)
        {
            services.Configure<HubApiOptions>(configuration.GetSection("HubApi"));
            
            services.Configure<Brimera.Infrastructure.Web.Auth.MagicLinkOptions>(
                configuration.GetSection("MagicLink"));

            services.AddMemoryCache();
            services.AddHttpContextAccessor();
            // Handlers attached with AddHttpMessageHandler are resolved from the container, so
            // this registration is required; transient gives each handler pipeline its own
            // instance.
            services.AddTransient<Auth.UserContextHandler>();

            // As a singleton, one instance and whatever it holds serves every request for the life
            // of the process.
            services.AddSingleton<Auth.IMagicLinkService, Auth.MagicLinkService>();
            // The login (CarreLogin) asks for the same instance, so its links are the ones /auth/magic accepts.
            services.AddSingleton<Brimera.TechnicalServices.IMagicLinkService>(sp => (Auth.MagicLinkService)sp.GetRequiredService<Auth.IMagicLinkService>());
            services.AddScoped<ApiCallService>();
            services.AddScoped<CultureProvider>();
            services.AddSingleton<Microsoft.Extensions.Localization.IStringLocalizerFactory, JsonStringLocalizerFactory>();

            // The configure delegate runs each time a client is created. Without HubApi:BaseUrl
            // the client has no base address, and only absolute request URIs work.
            services.AddHttpClient<ICarreHttpService, CarreHttpService>((sp, http) =>
            {
                var opt = sp.GetRequiredService<Microsoft.Extensions.Options.IOptions<HubApiOptions>>().Value;
                if (!string.IsNullOrWhiteSpace(opt.BaseUrl))
                {
                    // A relative or malformed BaseUrl throws UriFormatException here when the
                    // client is created.
                    http.BaseAddress = new Uri(opt.BaseUrl!, UriKind.Absolute);
                }
            }).AddHttpMessageHandler<Auth.UserContextHandler>();

            services.AddScoped<IHubRestApiClient, HubRestApiClient>();
            services.AddScoped<IUniversalRequestProvider, RequestProvider.HubUniversalRequestProvider>();

            return services;
        }
        
        /// <summary>
        /// Enregistre l'authentification par cookie pour Carré Web.
        /// </summary>
        public static Microsoft.AspNetCore.Authentication.AuthenticationBuilder AddCarreCookieAuthentication(
            this IServiceCollection services, IConfiguration configuration, string cookieName = "ZalneRex.Auth")
        {
            // "Cookies" becomes the default scheme and must match the scheme name passed to
            // SignInAsync and SignOutAsync in the sign-in and logout code.
            return services.AddAuthentication("Cookies")
                .AddCookie(options =>
                {
                    // Defaults to 20 minutes; the sign-in code reads the same key for ExpiresUtc,
                    // so both stay in step.
                    int lifetimeMinutes = configuration.GetValue<int>("Auth:CookieLifetimeMinutes", 20);
                    
                    options.ExpireTimeSpan = TimeSpan.FromMinutes(lifetimeMinutes);
                    // With sliding expiration, a request that arrives after more than half the
                    // window has passed (e.g. past 10 of 20 minutes) reissues the cookie with a
                    // fresh window.
                    options.SlidingExpiration = true;
                    options.Cookie.HttpOnly = true;
                    // The Secure flag is set only on HTTPS requests, so the cookie still works
                    // over plain HTTP.
                    options.Cookie.SecurePolicy = Microsoft.AspNetCore.Http.CookieSecurePolicy.SameAsRequest;
                    // Lax lets the browser send the cookie on top-level navigation from other
                    // sites but not on cross-site subrequests.
                    options.Cookie.SameSite = Microsoft.AspNetCore.Http.SameSiteMode.Lax;
                    options.Cookie.Name = cookieName;
                    // Unauthenticated requests to protected endpoints are redirected to the root,
                    // with the original path carried in a ReturnUrl query parameter.
                    options.LoginPath = "/"; 
                });
        }
        
        /// <summary>
        /// Enregistre les endpoints d'authentification magic-link.
        /// </summary>
        public static Microsoft.AspNetCore.Routing.IEndpointRouteBuilder MapCarreAuthEndpoints(
            this Microsoft.AspNetCore.Routing.IEndpointRouteBuilder app, 
            IConfiguration config)
        {
            // token is bound from the query string, and the service, context and logger factory
            // are injected per request. config is the instance captured when the routes are
            // mapped.
            app.MapGet("/auth/magic", async (
                string token, 
                Auth.IMagicLinkService linkService, 
                HttpContext ctx, 
                Microsoft.Extensions.Logging.ILoggerFactory loggerFactory) =>
            {
                var logger = loggerFactory.CreateLogger("Brimera.CarreAuth");
                logger.LogInformation("🔑 Authentification par lien magique initiée");

                var principal = linkService.ValidateToken(token);
                if (principal is null)
                {
                    logger.LogWarning("❌ Token invalide ou expiré");
                    return Results.Content(
                        "<html><body style='font-family:sans-serif;padding:2rem;'>" +
                        "<h1>⚠️ Lien invalide</h1>" +
                        "<p>Le lien magique est invalide ou a expiré (durée de vie: 15 minutes).</p>" +
                        "<a href='/'>🔙 Retour à l'accueil</a></body></html>",
                        "text/html");
                }

                var nonce = principal.FindFirst("nonce")?.Value;
                if (string.IsNullOrWhiteSpace(nonce))
                {
                    logger.LogWarning("❌ Nonce manquant dans le token");
                    return Results.Problem("Token malformé : nonce manquant");
                }

                // Marking the nonce consumed comes before sign-in, so a replayed link stops here
                // without a cookie.
                var isConsumed = await linkService.MarkAsConsumedAsync(nonce);
                if (!isConsumed)
                {
                    logger.LogWarning("❌ Lien déjà utilisé ou expiré");
                    return Results.Content(
                        "<html><body style='font-family:sans-serif;padding:2rem;'>" +
                        "<h1>⚠️ Lien invalide</h1>" +
                        "<p>Ce lien magique a déjà été consommé ou a expiré.</p>" +
                        "<p>Demandez un nouveau lien à votre administrateur.</p>" +
                        "<a href='/'>🔙 Retour à l'accueil</a></body></html>",
                        "text/html");
                }

                logger.LogInformation("✅ Nonce validé et marqué comme consommé (Local In-Memory)");

                // Every claim from the token, including nonce and return_url, is carried into the
                // cookie identity.
                var claims = new List<System.Security.Claims.Claim>(principal.Claims);
                var cookieIdentity = new System.Security.Claims.ClaimsIdentity(claims, "Cookies");
                var cookiePrincipal = new System.Security.Claims.ClaimsPrincipal(cookieIdentity);

                // Read on every request from the captured configuration; a missing key gives 20
                // minutes.
                int cookieLifetime = config.GetValue<int>("Auth:CookieLifetimeMinutes", 20);
                await ctx.SignInAsync("Cookies", cookiePrincipal, new Microsoft.AspNetCore.Authentication.AuthenticationProperties
                {
                    IsPersistent = false,
                    ExpiresUtc = DateTimeOffset.UtcNow.AddMinutes(cookieLifetime)
                });

                logger.LogInformation("👤 Utilisateur authentifié : {UserId}", principal.FindFirst("sub")?.Value);

                string? returnUrl = principal.FindFirst("return_url")?.Value;
                string targetUrl = "/home";

                // Example: a return_url of /reports?d=1 passes the relative check and, in the next
                // step, becomes /reports?d=1&startUri=%2Freports%3Fd%3D1. A URL that already holds
                // startUri= is left as it is.
                if (!string.IsNullOrWhiteSpace(returnUrl) && Uri.IsWellFormedUriString(returnUrl, UriKind.Relative))
                {
                    targetUrl = returnUrl;
                    logger.LogInformation("➡️ Redirection vers : {ReturnUrl}", returnUrl);
                }

                if (!targetUrl.Contains("startUri="))
                {
                    string separator = targetUrl.Contains("?") ? "&" : "?";
                    targetUrl += $"{separator}startUri={System.Net.WebUtility.UrlEncode(targetUrl)}";
                }

                return Results.Redirect(targetUrl);
            }).AllowAnonymous();

            // Unlike AuthController.Logout, this route takes no closing flag and always redirects
            // to the root.
            app.MapGet("/auth/logout", async (HttpContext ctx, Microsoft.Extensions.Logging.ILoggerFactory loggerFactory) =>
            {
                var logger = loggerFactory.CreateLogger("Brimera.CarreAuth");
                logger.LogInformation("🔌 Déconnexion demandée - Suppression du cookie");
                
                await ctx.SignOutAsync("Cookies");
                
                // Deletes the cookie by the default name, not by any cookieName passed to
                // AddCarreCookieAuthentication.
                ctx.Response.Cookies.Delete("ZalneRex.Auth");
                
                return Results.Redirect("/");
            }).AllowAnonymous();

            return app;
        }

        /// <summary>
        /// Enregistre les services métier d'Brimera (API, PDF...) pour Carré Web.
        /// </summary>
        public static IServiceCollection AddCarreWebServices<TPosMachineContext>(
            this IServiceCollection services)
            where TPosMachineContext : class, IPosMachineContext
        {
            // Scoped registrations here get one instance per request; the singletons (file system,
            // clock and PosMachineIndexStore) are shared by every request.
            services.AddScoped<ICacheService, Brimera.Infrastructure.Caching.MemoryCacheService>();
            services.AddSingleton<IFileSystemService, Brimera.Infrastructure.FileSystem.FileSystemService>();
            services.AddSingleton<IClock, Brimera.Infrastructure.Time.SystemClock>();
            services.AddScoped<IHttpService, Brimera.Infrastructure.Http.HttpService>();
            services.AddScoped<IHardwareService, Brimera.Infrastructure.Security.WebHardwareService>();
            services.AddScoped<ICommonSettingsService, Brimera.Infrastructure.Settings.CommonSettingsService>();
            
            services.AddSingleton<PosMachineIndexStore>();

            services.AddScoped<Brimera.ApplicationObjects.BusinessContext>();
            // The caller's TPosMachineContext is what every consumer of IPosMachineContext
            // receives within a request.
            services.AddScoped<IPosMachineContext, TPosMachineContext>();

            services.AddScoped<IApiRequestProvider, Brimera.Infrastructure.Web.RequestProvider.ApiRequestProvider>();
            services.AddScoped<ICloudRequestProvider, Brimera.Infrastructure.Web.RequestProvider.CloudRequestProvider>();
            services.AddScoped<IPosRequestProvider, Brimera.Infrastructure.Web.RequestProvider.PosRequestProvider>();
            
            services.AddScoped<IFtpService, Brimera.Infrastructure.Ftp.FtpService>();
            services.AddScoped<IPdfGenerator, Brimera.Infrastructure.Pdf.MigraDocPdfGenerator>();
            
            services.AddScoped<Brimera.TechnicalServices.UniversalApiService>();

            services.AddScoped<Brimera.Objects.Services.BusinessServices.CashDrawerReportService>();
            services.AddScoped<Brimera.Objects.Services.BusinessServices.ConfigDataStore>();
            services.AddScoped<Brimera.Objects.Services.BusinessServices.ProductService>();
            services.AddScoped<Brimera.Objects.Services.BusinessServices.ProductPageService>();
            services.AddScoped<Brimera.Objects.Services.BusinessServices.BlobDataService>();
            services.AddScoped<Brimera.Objects.KioskConfigBlobService>();

            return services;
        }
    }
}
