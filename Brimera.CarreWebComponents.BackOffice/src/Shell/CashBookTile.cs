namespace Brimera.CarreWebComponents.BackOffice.Shell;

using System.Linq;
using Brimera.Objects;

/// The one answer to "is the CashBook reachable from the BackOffice, and why not".
public static class CashBookTile
{
    public const string Code = "cashbook";

    /// Reason to pass to <see cref="Apply(BackOfficeAppFilterResult, string)"/> — null leaves the tile as-is.
    public static string? RefusalOf(PosMachine? serverMachine, string posVersion)
    {
        // A null machine or a false or unset CashBook flag refuses with "Establishment" before the
        // version is checked.
        if (serverMachine?.CashBook != true) return "Establishment";
        return RenriLiaVersion.Supports(posVersion, Code) ? null : "PosVersion";
    }

    public static BackOfficeAppFilterResult Apply(BackOfficeAppFilterResult result, string? refusal)
        => Apply(result, Code, refusal);

    /// <summary>
    /// An existing reason is never overwritten, so the first refusal wins; "Establishment" never
    /// becomes an activation reason.
    /// </summary>
    public static BackOfficeAppFilterResult Apply(BackOfficeAppFilterResult result, string code, string? refusal)
        => refusal == null ? result : result with
        {
            Apps = result.Apps.Select(state => state.App.Code != code ? state
                : state with { Reason = state.Reason ?? refusal, ActivationReason = state.ActivationReason ?? (refusal == "Establishment" ? null : refusal) }).ToArray()
        };
}
