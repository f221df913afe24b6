/*
 * Serves a one-shot pairing endpoint on the kiosk's local IPv4 address. Start picks the first
 * active non-loopback IPv4 address and a free port and starts an HttpListener there; the
 * constructor then draws a random code, arms the five-minute expiry and launches the accept loop.
 * QrText carries address, port and code, and a POST to /pair with the matching code hands the
 * posted qr string to onQr and returns its outcome as JSON. A successful pairing, the expiry or an
 * explicit Dispose stops the listener and completes Completed.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Brimera.TechnicalServices;

namespace SelvoLio.Services;

/// <summary>
/// Endpoint /pair du kiosque sur le réseau local : CarreBO lit le QR « renrilia://kiosk/pair?v=1&amp;ip=…&amp;p=…&amp;t=… »
/// (KioskPairingQr) et POSTe { code, qr } ; le QR d'installation reçu est passé à onQr et la réponse
/// { ok, message } (KioskPairingReply) lui est renvoyée.
/// </summary>
public sealed class KioskPairingListener : IDisposable
{
    /// <summary>Durée de validité du QR affiché.</summary>
    private static readonly TimeSpan S_Lifetime = TimeSpan.FromMinutes(5);

    private readonly HttpListener _Listener;
    private readonly Func<string, Task<ApiResult<string>>> _OnQr;
    /// <summary>
    /// Continuations of Completed run on the thread pool, not inline inside the Dispose call that
    /// sets the result, which may come from the expiry callback or the request handler.
    /// </summary>
    private readonly TaskCompletionSource _Completed = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly CancellationTokenSource _Expiry;
    private readonly string _Code;

    public string Address { get; }
    public int Port { get; }
    public DateTime ExpiresUtc { get; }
    public string QrText => $"renrilia://kiosk/pair?v=1&ip={Address}&p={Port}&t={_Code}";

    /// <summary>Terminé après un appairage réussi, à l'expiration ou à l'arrêt.</summary>
    public Task Completed => _Completed.Task;

    private KioskPairingListener(HttpListener listener, string address, int port, Func<string, Task<ApiResult<string>>> onQr)
    {
        _Listener = listener;
        _OnQr = onQr;
        Address = address;
        Port = port;
        // 16 random bytes give a 32-character uppercase hex code, sent as t in QrText and compared
        // exactly, case included, with the posted "code".
        _Code = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        ExpiresUtc = DateTime.UtcNow + S_Lifetime;
        _Expiry = new CancellationTokenSource(S_Lifetime);
        // When the lifetime runs out, Dispose stops the listener; AcceptLoopAsync then ends
        // through its caught exception and Completed finishes.
        _Expiry.Token.Register(Dispose);
        _ = AcceptLoopAsync();
    }

    /// <summary>Démarre l'écoute ; null quand aucune adresse IPv4 locale n'est active.</summary>
    public static KioskPairingListener? Start(Func<string, Task<ApiResult<string>>> onQr)
    {
        // Takes whichever matching address the system enumerates first, so on a machine with
        // several networks the QR names only that one.
        string? address = NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses)
            .Select(a => a.Address)
            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a))?.ToString();
        if (address == null)
        {
            return null;
        }

        // A free port is taken from the system, then handed to the HTTP listener.
        var probe = new TcpListener(IPAddress.Any, 0);
        probe.Start();
        // Port 0 lets the system assign a free port; the probe is stopped so the HTTP listener can
        // bind it.
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        var listener = new HttpListener();
        listener.Prefixes.Add($"http://{address}:{port}/");
        try
        {
            listener.Start();
        }
        catch (HttpListenerException)
        {
            // A listener that fails to start is reported like a missing address: null.
            return null;
        }
        return new KioskPairingListener(listener, address, port, onQr);
    }

    private async Task AcceptLoopAsync()
    {
        while (_Listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                // Requests are served one at a time: the next context is only awaited after
                // HandleAsync finishes.
                context = await _Listener.GetContextAsync();
            }
            catch (Exception ex) when (ex is HttpListenerException or ObjectDisposedException or InvalidOperationException)
            {
                // These exceptions come once the listener is stopped or closed, which ends the
                // loop quietly.
                return;
            }
            await HandleAsync(context);
        }
    }

    private async Task HandleAsync(HttpListenerContext context)
    {
        bool ok = false;
        string? message = null;
        int status = 200;
        try
        {
            // Any other method or path gets 404 with the same JSON shape, ok false and message
            // null.
            if (context.Request.HttpMethod != "POST" || context.Request.Url?.AbsolutePath != "/pair")
            {
                status = 404;
            }
            else
            {
                // Malformed JSON throws JsonException and is answered with 400.
                using var body = await JsonDocument.ParseAsync(context.Request.InputStream);
                string? code = body.RootElement.TryGetProperty("code", out var c) ? c.GetString() : null;
                string? qr = body.RootElement.TryGetProperty("qr", out var q) ? q.GetString() : null;
                // A wrong code or an empty qr gets 403 and onQr is never called.
                if (code != _Code || string.IsNullOrEmpty(qr))
                {
                    status = 403;
                }
                else
                {
                    var result = await _OnQr(qr);
                    ok = result.IsSuccess;
                    message = result.IsSuccess ? result.Data : result.ErrorMessage;
                }
            }
        }
        catch (JsonException)
        {
            status = 400;
        }

        byte[] reply = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { ok, message }));
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        await context.Response.OutputStream.WriteAsync(reply);
        context.Response.Close();
        // Only a successful onQr ends pairing; after a failed one the listener keeps accepting
        // until expiry, so the QR can be scanned again.
        if (ok)
        {
            Dispose();
        }
    }

    public void Dispose()
    {
        if (_Listener.IsListening)
        {
            _Listener.Stop();
        }
        _Listener.Close();
        // TrySetResult lets Dispose run more than once, from expiry and from a successful pairing,
        // without throwing.
        _Completed.TrySetResult();
    }
}
