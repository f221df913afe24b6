using System.Globalization;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;
using Brimera.ApplicationObjects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;

namespace Brimera.Objects.ApiClient.HubPairing;

/// <summary>HubRedeem's result, relayed back to the HubMobile that started pairing.</summary>
public sealed record HubRedeemResult(bool IsSuccess, string? PosId = null, string? ApiKey = null, string? StoreName = null, string? Error = null, bool IsSimulated = false)
{
    /// <summary>
    /// ToString returns only the type name, so the API key is not written out when the result is
    /// logged.
    /// </summary>
    public override string ToString() => nameof(HubRedeemResult);
}

/// <summary>The token produced by a RenriLia workstation, carried by both pairing QR flows.</summary>
public sealed record HubPairingToken(string Token, Uri Hub, DateTimeOffset ExpiresAtUtc, string MachineName = "", bool IsSimulated = false)
{
    /// <summary>
    /// ToString returns only the type name, so logging a token record does not write out the token.
    /// </summary>
    public override string ToString() => nameof(HubPairingToken);
}

/// <summary>One-shot PELTARIX pairing against HelloPeltarix (POST api/activate).
/// A weak connection drops routinely on the field, so a transport failure or a 5xx answer
/// retries a few times: the QR stays usable for 15 minutes after a first exchange.</summary>
public sealed class PeltarixActivationClient
{
    /// <summary>Pauses between retries.</summary>
    public static readonly TimeSpan[] RetryDelays = { TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(5) };

    /// <summary>
    /// Case-insensitive binding lets the response body use camelCase or PascalCase names.
    /// </summary>
    private static readonly JsonSerializerOptions S_Json = new() { PropertyNameCaseInsensitive = true };

    private readonly HttpClient _Http;

    private readonly Func<TimeSpan, CancellationToken, Task> _Delay;

    public PeltarixActivationClient(HttpClient http, Func<TimeSpan, CancellationToken, Task>? delay = null)
    {
        _Http = http;
                // The delay is injectable so tests can run the retry loop without waiting on real
                // time.
                _Delay = delay ?? ((span, token) => Task.Delay(span, token));
    }

    private static bool IsFrench => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";

    public static string NotAnActivationQr => IsFrench
        ? "Ce n'est pas le QR d'activation PELTARIX reçu par courrier. Scanner le QR joint au message d'HelloPeltarix."
        : "This is not the PELTARIX activation QR received by e-mail. Scan the QR attached to the HelloPeltarix message.";

    public static string Refused => IsFrench
        ? "Code invalide ou périmé. Demandez un nouveau QR sur la page « Nouveau code » du site HelloPeltarix (helloeger.example/nouveau-code)."
        : "Invalid or expired code. Request a new QR on the HelloPeltarix site (helloeger.example/nouveau-code).";

    private static string Unreachable => IsFrench
        ? "HelloPeltarix est injoignable. Vérifier la connexion Internet de l'appareil, puis scanner de nouveau le même QR : il reste utilisable 15 minutes après un premier échange."
        : "HelloPeltarix is unreachable. Check the device's Internet connection, then scan the same QR again: it stays usable for 15 minutes after a first exchange.";

    private static string Unavailable => IsFrench
        ? "Service d'activation momentanément indisponible. Scanner de nouveau le même QR dans quelques minutes : il reste utilisable 15 minutes après un premier échange."
        : "Activation service temporarily unavailable. Scan the same QR again in a few minutes: it stays usable for 15 minutes after a first exchange.";

    public static bool IsActivationQr(string? qrText)
        => PeltarixActivationLink.TryParse(qrText, out _, out _);

    /// <summary>Activates with the scanned QR. Transport failures and server errors retry
    /// after each of the <see cref="RetryDelays"/>; any other answer is returned at once.</summary>
    public async Task<ApiResult<PeltarixActivationResponse>> ActivateAsync(Uri helloPeltarixBase, string qrText, string? deviceId, CancellationToken cancellationToken = default)
    {
        // A QR that is not an activation link fails without any network call.
        if (PeltarixActivationLink.TryParse(qrText, out string helloPeltarix, out string code) == false)
        {
            return ApiResult<PeltarixActivationResponse>.Failure(NotAnActivationQr);
        }

        PeltarixActivationRequest request = new() { Server = helloPeltarix, Code = code, DeviceId = deviceId };
        for (int attempt = 0; ;)
        {
            (ApiResult<PeltarixActivationResponse> result, bool transient) = await TryOnceAsync(helloPeltarixBase, request, cancellationToken);
            // attempt counts retries already made, so the call is tried at most RetryDelays.Length
            // + 1 times, three with two delays. Example: the first try fails transiently, then 2 s
            // pass, the second try fails, then 5 s pass, and the third result is returned whatever
            // it is.
            if (transient == false || attempt >= RetryDelays.Length)
            {
                return result;
            }

            await _Delay(RetryDelays[attempt], cancellationToken);
            attempt++;
        }
    }

    private async Task<(ApiResult<PeltarixActivationResponse>, bool)> TryOnceAsync(Uri helloPeltarixBase, PeltarixActivationRequest request, CancellationToken cancellationToken)
    {
        try
        {
            using HttpResponseMessage response = await _Http.PostAsJsonAsync(new Uri(helloPeltarixBase, "api/activate"), request, cancellationToken);
            int status = (int)response.StatusCode;
            // 429 is checked before the generic refusal so the server's own "error" text reaches
            // the merchant. The built-in message is used only when the body has no readable
            // "error" string.
            if (status == 429)
            {
                return (ApiResult<PeltarixActivationResponse>.Failure(await ReadMessageAsync(response, cancellationToken)
                    ?? (IsFrench ? "Trop d'essais. Réessayer dans une heure." : "Too many attempts. Try again in an hour.")), false);
            }

            // 400, 401 and 404 mean the code itself was rejected. The merchant gets the text that
            // says to request a new QR rather than to rescan.
            if (status is 400 or 401 or 404)
            {
                return (ApiResult<PeltarixActivationResponse>.Failure(Refused), false);
            }

            // Only 5xx and transport failures are marked transient. 429 and refusals return at
            // once, because retrying them would not change the answer or would add to the rate
            // limit.
            if (status >= 500)
            {
                return (ApiResult<PeltarixActivationResponse>.Failure(Unavailable), true);
            }

            // Any other non-success status, such as a 3xx or another 4xx, is treated as a refusal
            // and not retried.
            if (response.IsSuccessStatusCode == false)
            {
                return (ApiResult<PeltarixActivationResponse>.Failure(Refused), false);
            }

            PeltarixActivationResponse? body = await response.Content.ReadFromJsonAsync<PeltarixActivationResponse>(S_Json, cancellationToken);
            // Every credential field must be present before success is reported. Otherwise the
            // caller could save a partial pairing, and the message promises that no setting
            // changed.
            return body is null
                || string.IsNullOrWhiteSpace(body.PosId)
                || string.IsNullOrWhiteSpace(body.HubApiKey)
                || string.IsNullOrWhiteSpace(body.UserName)
                || string.IsNullOrWhiteSpace(body.Password)
                || string.IsNullOrWhiteSpace(body.PairingToken)
                    ? (ApiResult<PeltarixActivationResponse>.Failure(IsFrench
                        ? "La réponse d'activation est incomplète. Aucun réglage n'a été modifié ; scanner de nouveau le même QR."
                        : "The activation response is incomplete. No setting was changed; scan the same QR again."), false)
                    : (ApiResult<PeltarixActivationResponse>.Success(body), false);
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            // Caller cancelled: let it unwind instead of turning it into an "unreachable" retry.
            throw;
        }
        catch (Exception ex)
        {
            // Any other exception, including a timeout-driven OperationCanceledException while the
            // caller's token is not cancelled, counts as unreachable and is retried.
            return (ApiResult<PeltarixActivationResponse>.Failure(Unreachable, ex), true);
        }
    }

    /// <summary>
    /// This is best effort: an empty, non-JSON or non-string "error" body yields null and the
    /// caller falls back to its own message. A non-string value also ends up here through the
    /// catch.
    /// </summary>
    private static async Task<string?> ReadMessageAsync(HttpResponseMessage response, CancellationToken cancellationToken)
    {
        try
        {
            using JsonDocument document = JsonDocument.Parse(await response.Content.ReadAsStringAsync(cancellationToken));
            return document.RootElement.TryGetProperty("error", out JsonElement message) ? message.GetString() : null;
        }
        catch (Exception)
        {
            return null;
        }
    }
}

/// <summary>Announce-once latch for a refused PELTARIX pairing. The flag stays on until
/// <see cref="Reset"/> is called.</summary>
public sealed class PeltarixPairingWatch
{
    /// <summary>The flag toggled; the owner updates its status line.</summary>
    public event Action? Changed;

    /// <summary>True while the degraded mode is on.</summary>
    public bool IsRefused { get; private set; }

    /// <summary>True when the current refusal was marked as coming before any pairing.</summary>
    public bool NeverPaired { get; private set; }

    /// <summary>The merchant-facing text of the single sale dialog for the current flag;
    /// null while no refusal is pending.</summary>
    public string? SaleRefusal(bool french)
        => IsRefused ? PeltarixPairingMessages.ForTheMerchant(NeverPaired, french) : null;

    /// <summary>Switches the flag on. Raises <see cref="Changed"/> only on a change.</summary>
    public bool MarkRefused(bool neverPaired)
    {
        // A change of NeverPaired alone counts as a change, so the status line is refreshed when
        // the kind of refusal shifts while the flag stays on.
        bool changed = IsRefused == false || NeverPaired != neverPaired;
        IsRefused = true;
        NeverPaired = neverPaired;
        if (changed)
        {
            Changed?.Invoke();
        }

        return changed;
    }

    public void Reset()
    {
        // Resetting while already clear raises no event, so Changed fires only on a real toggle.
        if (IsRefused == false)
        {
            return;
        }

        IsRefused = false;
        NeverPaired = false;
        Changed?.Invoke();
    }
}

/// <summary>Builds and parses HubMobile pairing QRs. Kept as its own unit so the workstation
/// and the tablet cannot drift apart on the link format.</summary>
public static class HubPairingQr
{
    /// <summary>
    /// v=1 and x=H are the markers TryParse demands. Changing them here without changing TryParse
    /// makes every built QR unreadable to the tablet. The m parameter is left out when the machine
    /// name is empty, and the parser then returns an empty name.
    /// </summary>
    public static string Build(HubPairingToken token)
        => $"renrilia://pair?v=1&t={Uri.EscapeDataString(token.Token)}&x=H" +
           $"&h={Uri.EscapeDataString(token.Hub.AbsoluteUri)}" +
           (token.MachineName.Length > 0 ? $"&m={Uri.EscapeDataString(token.MachineName)}" : "");

    /// <summary>Reads a pairing QR into the tablet's settings. Rejects unknown formats,
    /// hubs that are not HTTP(S) and hubs carrying user info.</summary>
    public static bool TryParse(Uri url, out string token, out Uri hub, out string machineName)
    {
        machineName = token = string.Empty;
        hub = null!;
        // The comparisons ignore case, so links written with different casing still parse.
        if (!url.Scheme.Equals("renrilia", StringComparison.OrdinalIgnoreCase)
            || !url.Host.Equals("pair", StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        var query = System.Web.HttpUtility.ParseQueryString(url.Query);
        // A blank or missing token is rejected here, so a successful parse always yields a
        // non-blank token.
        if (query["v"] != "1" || query["x"] != "H" || string.IsNullOrWhiteSpace(query["t"]))
        {
            return false;
        }

        // The hub must be absolute HTTP or HTTPS with no user info. Anything else, including a
        // missing h, fails the whole parse and leaves the outputs at empty or null.
        if (!Uri.TryCreate(query["h"], UriKind.Absolute, out Uri? parsedHub)
            || (parsedHub.Scheme != Uri.UriSchemeHttps && parsedHub.Scheme != Uri.UriSchemeHttp)
            || parsedHub.UserInfo.Length > 0)
        {
            return false;
        }

        token = query["t"]!;
        hub = parsedHub;
        // A missing m gives an empty name. Surrounding whitespace is trimmed.
        machineName = (query["m"] ?? string.Empty).Trim();
        return true;
    }
}
