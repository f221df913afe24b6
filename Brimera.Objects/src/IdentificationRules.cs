using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects;

/// <summary>
/// Règle d'identification des caissiers et des responsables. L'appelant
/// fournit les utilisateurs.
/// </summary>
public static class IdentificationRules
{
    /// <summary>
    /// Le compte porte le rôle exigé ; un administrateur vaut aussi responsable.
    /// </summary>
    public static bool HasRole(User user, ESecurityCodeCheck check)
    {
        // A null user never holds a role.
        if (user == null)
        {
            return false;
        }
        switch (check)
        {
            case ESecurityCodeCheck.AdminId:
                return user.IsAdmin;
            case ESecurityCodeCheck.ManagerId:
                return user.IsAdmin || user.IsManager;
            case ESecurityCodeCheck.UserId:
                // Any account that matched the key satisfies a plain user check.
                return true;
            default:
                // Unknown check values are denied.
                return false;
        }
    }

    /// <summary>
    /// Retrouve l'utilisateur autorisé par une clé : mot de passe ou identifiant
    /// alternatif. Parmi les comptes qui portent la clé, le premier ayant le rôle attendu
    /// l'emporte. Une clé connue sans rôle adapté est un refus, distinct d'une clé inconnue.
    /// </summary>
    public static User FindAuthorizer(IEnumerable<User> users, string key,
        ESecurityCodeCheck check, out EIdentificationOutcome outcome)
    {
        // UnknownKey is left in place for null users, an empty key, or no matching account.
        outcome = EIdentificationOutcome.UnknownKey;
        if (users == null || string.IsNullOrEmpty(key))
        {
            return null;
        }
        // Several accounts may share a key, through either the password or the alternate id, and
        // all of them are collected.
        var enabled = users.Where(candidate => candidate != null && (candidate.Password == key
            || (!string.IsNullOrEmpty(candidate.AlternateId) && candidate.AlternateId == key))).ToList();
        if (enabled.Count == 0)
        {
            return null;
        }
        // Enumeration order decides which account is returned when more than one holds the role.
        var entitled = enabled.FirstOrDefault(candidate => HasRole(candidate, check));
        outcome = entitled != null ? EIdentificationOutcome.Authorized : EIdentificationOutcome.Forbidden;
        return entitled;
    }
}
