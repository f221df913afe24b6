using System.Collections.Generic;
using System.Text.Json;

namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>Appel POS transporté du cloud vers le relais local : verbe, route et corps.</summary>
public sealed record PosCallRequest(string CallId, string Verb, string Route, string Body);

/// <summary>Résultat d'un appel POS tel que le relais l'a reçu du POS.</summary>
public sealed record PosCallResult(string CallId, string Status, string Body, string? Error = null);

/// <summary>Enveloppe générique d'une opération POS : appels à exécuter, résultat ou erreur.</summary>
public sealed record AgentEnvelope(string OpId, IReadOnlyList<PosCallRequest>? Calls = null,
    JsonElement? Result = null, string? Error = null, string? Code = null);

/// <summary>Résultats d'appels POS remontés au cloud par le relais local.</summary>
public sealed record OperationResults(IReadOnlyList<PosCallResult> Results);

/// <summary>Un point de série {libellé, valeur}, avec un comptage facultatif.</summary>
public sealed record Point(string Label, decimal Value, int Count = 0);

/// <summary>Identité POS lue dans les claims d'un jeton local.</summary>
public sealed record PosContext(string PosId, string ApiKey, string UserLogin, string Role, string CloudUserName = "", string CloudPassword = "")
{
    public const string PosIdClaim = "pos_id";
    public const string ApiKeyClaim = "api_key";
    public const string UserLoginClaim = "user_login";
    public const string CloudUserClaim = "cloud_user";
    public const string CloudPasswordClaim = "cloud_pwd";

    public const string DocsProfile = "commercant";

    /// <summary>
    /// Reads the first claim of each type and ignores any later duplicates.
    /// </summary>
    public static PosContext? FromUser(System.Security.Claims.ClaimsPrincipal? user)
    {
        // Returns null for a null principal, a missing identity or an unauthenticated one, so
        // callers only have to test for null.
        if (user?.Identity?.IsAuthenticated != true)
        {
            return null;
        }

        var posId = user.FindFirst(PosIdClaim)?.Value;
        var apiKey = user.FindFirst(ApiKeyClaim)?.Value;
        // Both the POS id and the API key are required: without either one no context is built,
        // even for an authenticated user.
        if (string.IsNullOrWhiteSpace(posId) || string.IsNullOrWhiteSpace(apiKey))
        {
            return null;
        }

        // Only the id and key are trimmed; absent optional claims become "" rather than null,
        // which lets AuditName and Reaches test Length directly.
        return new PosContext(
            posId.Trim(),
            apiKey.Trim(),
            user.FindFirst(UserLoginClaim)?.Value ?? "",
            user.FindFirst(System.Security.Claims.ClaimTypes.Role)?.Value ?? "",
            user.FindFirst(CloudUserClaim)?.Value ?? "",
            user.FindFirst(CloudPasswordClaim)?.Value ?? "");
    }

    /// <summary>
    /// Falls back to the role, then to "?", so an audit entry never carries an empty name; a user
    /// with login "" and role "Manager" is logged as "Manager".
    /// </summary>
    public string AuditName => UserLogin.Length > 0 ? UserLogin : (Role.Length > 0 ? Role : "?");

    /// <summary>Vrai si le rôle atteint le niveau demandé (Admin, Manager, sinon tout rôle non vide).</summary>
    public bool Reaches(string minRole) => minRole switch
    {
        "Admin" => Role.Equals("Admin", StringComparison.OrdinalIgnoreCase),
        "Manager" => IsManager,
        _ => Role.Length > 0,
    };

    /// <summary>Admin ou Manager, casse ignorée.</summary>
    public bool IsManager => Role.Equals("Admin", StringComparison.OrdinalIgnoreCase)
        || Role.Equals("Manager", StringComparison.OrdinalIgnoreCase);
}
