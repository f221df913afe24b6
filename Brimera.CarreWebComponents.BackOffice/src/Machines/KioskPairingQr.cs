using System;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

/// <summary>
/// QR de l'écran compagnon (kiosque appairé, en édition d'installation).
/// <c>renrilia://kiosk/pair?v=1&amp;ip=…&amp;p=…&amp;t=…</c>
/// </summary>
public sealed record KioskPairingQr(Uri PairUrl, string Code)
{
    /// <summary>QR « renrilia://kiosk/… » (v=1) → endpoint /pair + code ; tout le reste → null.</summary>
    public static KioskPairingQr? Parse(string text)
    {
        // The text is trimmed because scanned QR payloads may carry surrounding whitespace; scheme
        // and host compare case-insensitively.
        if(!Uri.TryCreate(text.Trim(), UriKind.Absolute, out var uri)
            || !uri.Scheme.Equals("renrilia", StringComparison.OrdinalIgnoreCase)
            || !uri.Host.Equals("kiosk", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        var query = HttpUtility.ParseQueryString(uri.Query);

        // Only version 1 is accepted, the port must fit 1–65535, and the token must be non-empty;
        // any missing or bad field yields null rather than a partial result.
        return query["v"] == "1"
            && System.Net.IPAddress.TryParse(query["ip"], out var ip)
            && int.TryParse(query["p"], out var port) && port is > 0 and < 65536
            && query["t"] is { Length: > 0 } code
            ? new KioskPairingQr(new Uri($"http://{ip}:{port}/pair"), code)
            : null;
    }
}

/// <summary>Réponse du kiosque au POST de l'endpoint /pair.</summary>
public sealed record KioskPairingReply(bool Ok, string? Message);

/// <summary>
/// Client HTTP de l'appairage : échec de connexion, délai dépassé ou réponse illisible →
/// Ok=false sans message (le dialogue peut réessayer).
/// </summary>
public static class KioskPairingClient
{
    // Partagé : un seul pool de connexions pour tous les appels et les nouvelles tentatives.
    private static readonly System.Net.Http.HttpClient S_Http = new(new System.Net.Http.SocketsHttpHandler
    {
        ConnectTimeout = System.TimeSpan.FromSeconds(5),
    })
    {
        // Plafond large : l'écran peut mettre du temps à répondre.
        Timeout = System.TimeSpan.FromMinutes(2),
    };

    /// <summary>
    /// Envoie un datagramme multicast (mDNS) pour solliciter l'accès au réseau local
    /// avant le HTTP ; un échec réseau est ignoré.
    /// </summary>
    public static async Task RequestLocalNetworkAccessAsync()
    {
        try
        {
            using var udp = new UdpClient();
            await udp.SendAsync(new byte[1], 1, new System.Net.IPEndPoint(System.Net.IPAddress.Parse("224.0.0.251"), 5353));
        }
        catch(SocketException)
        {
        }
    }

    /// <summary>POST du code du kiosque et du QR d'installation vers l'endpoint /pair.</summary>
    public static async Task<KioskPairingReply> SendAsync(KioskPairingQr kiosk, string installationQr)
    {
        // Only network, timeout and JSON errors are turned into Ok=false; any other exception
        // still propagates to the caller.
        try
        {
            // The JSON field names code and qr form the contract with the kiosk's /pair endpoint.
            using var body = new System.Net.Http.StringContent(JsonSerializer.Serialize(new { code = kiosk.Code, qr = installationQr }), System.Text.Encoding.UTF8, "application/json");
            using var response = await S_Http.PostAsync(kiosk.PairUrl, body);
            // A body that deserializes to null counts as a failure, the same as a network error.
            return await response.Content.ReadFromJsonAsync<KioskPairingReply>() ?? new KioskPairingReply(false, null);
        }
        catch(Exception ex) when(ex is System.Net.Http.HttpRequestException or TaskCanceledException or JsonException)
        {
            return new KioskPairingReply(false, null);
        }
    }
}
