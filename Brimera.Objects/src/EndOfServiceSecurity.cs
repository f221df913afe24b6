namespace Brimera.Objects;

/// <summary>
/// Contrôles purs de la remise des chiffres.
/// </summary>
public static class EndOfServiceSecurity
{
    /// <summary>Saisie par code secret.</summary>
    public static bool IsCodeValid(FunctionSecurityOptions options, ESecurityCodeCheck check, string? code)
    {
        // The three code checks form a hierarchy: the admin code passes all of them, the manager
        // code passes manager and sales, the sales code passes only sales.
        if (check == ESecurityCodeCheck.AdminCode
            || check == ESecurityCodeCheck.ManagerCode
            || check == ESecurityCodeCheck.SalesCode)
        {
            if (code == options.AdminCode) return true;
            if ((check == ESecurityCodeCheck.ManagerCode || check == ESecurityCodeCheck.SalesCode)
                && code == options.ManagerCode) return true;
            return check == ESecurityCodeCheck.SalesCode && code == options.SalesCode;
        }

        // With no end-of-service code set, an empty or null entry is accepted, so null and empty
        // count as the same.
        return code == options.EndOfServiceCode
            || (string.IsNullOrEmpty(code) && string.IsNullOrEmpty(options.EndOfServiceCode));
    }

    /// <summary>
    /// Contrôle par identité plutôt que par code.
    /// </summary>
    public static bool IsIdentityCheck(ESecurityCodeCheck check)
    {
        return check == ESecurityCodeCheck.UserId || check == ESecurityCodeCheck.ManagerId || check == ESecurityCodeCheck.AdminId;
    }

    /// <summary>
    /// L'identité lue est-elle autorisée pour ce contrôle ?
    /// </summary>
    public static bool IsIdentityAllowed(ESecurityCodeCheck check, bool isAdmin, bool isManager)
    {
        if (check == ESecurityCodeCheck.AdminId) return isAdmin;
        // UserId, and any other value, allows every identity that was read.
        return check == ESecurityCodeCheck.ManagerId ? isAdmin || isManager : true;
    }
}
