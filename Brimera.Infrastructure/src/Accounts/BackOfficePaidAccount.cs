namespace Brimera.Infrastructure.Accounts;

/// <summary>
/// Droit d'un compte aux statistiques payantes : optimiste jusqu'à la première
/// lecture des droits de ce compte.
/// </summary>
public sealed class BackOfficePaidAccount
{
    /// <summary>Droit serveur restreignant les statistiques payantes.</summary>
    public const string Scope = "BackOfficeUser.Stats";

    /// <summary>
    /// Starts true so the account counts as paid until its first rights reading.
    /// </summary>
    private bool _Paid = true;
    private string? _Account;

    /// <summary>
    /// Indique si les droits incluent les statistiques payantes ; sans droits connus,
    /// le compte est considéré payant.
    /// </summary>
    public static bool IsPaid(IEnumerable<string>? scopes) => scopes is null
        || scopes.Any(scope => string.Equals(scope?.Replace('_', '.'), Scope, StringComparison.OrdinalIgnoreCase));

    /// <summary>Le compte a-t-il déjà eu sa lecture de droits ?</summary>
    public bool IsRead(string account) => _Account == account;

    /// <summary>Affirmé SEULEMENT sur preuve du compte courant — optimiste avant.</summary>
    public bool IsPaidFor(string account) => !IsRead(account) || _Paid;

    /// <summary>
    /// Enregistre la lecture des droits du compte.
    /// </summary>
    public void Read(string account, IEnumerable<string>? scopes)
    {
        // The paid flag and the account are two separate writes, so a concurrent reader may pair
        // one account with another's flag.
        _Paid = IsPaid(scopes);
        _Account = account;
    }
}
