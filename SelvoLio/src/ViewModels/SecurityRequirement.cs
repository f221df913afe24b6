/*
 * Builds per-action security locks from FunctionSecurityOptions, each holding whether the action
 * is guarded, which code check applies and an optional specific code. A requirement record then
 * pairs such a lock with an optional role.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;

namespace SelvoLio.ViewModels;

public readonly record struct FunctionSecurityLock(
    bool IsSecured,
    ESecurityCodeCheck Check,
    string? SpecificCode)
{
    public static FunctionSecurityLock CancelSalesOrder(FunctionSecurityOptions options)
        => new(options.IsCancelSalesOrderSecured,
               options.CancelSalesOrderCheckEnum,
               options.CancelSalesOrderCode);

    public static FunctionSecurityLock Discount(FunctionSecurityOptions options)
        => new(options.IsDiscountSecured, options.DiscountCheckEnum, options.DiscountCode);

    public static FunctionSecurityLock OpenDrawer(FunctionSecurityOptions options)
        => new(options.IsOpenDrawerSecured,
               options.OpenDrawerCheckEnum,
               options.OpenDrawerCode);

    /// <summary>
    /// Quantity locks carry no specific code, and ChangePreparingQty does the same.
    /// </summary>
    public static FunctionSecurityLock ChangeQty(FunctionSecurityOptions options)
        => new(options.IsChangeQtySecured,
               options.ChangeQtyCheckEnum,
               SpecificCode: null);

    public static FunctionSecurityLock ChangePreparingQty(FunctionSecurityOptions options)
        => new(options.IsChangePreparingQtySecured,
               options.ChangePreparingQtyCheckEnum,
               SpecificCode: null);

    /// <summary>
    /// The lock is secured only when MaxNoteCount is zero or more and the printed count exceeds it.
    /// With a maximum of 2, a count of 3 locks and a count of 2 does not. A null count or a
    /// negative maximum never locks, because the lifted comparison yields false.
    /// </summary>
    public static FunctionSecurityLock PrintNote(FunctionSecurityOptions options, int? printedNoteCount)
        => new(options.MaxNoteCount is >= 0 and var max && printedNoteCount > max,
               options.PrintNoteCheckEnum,
               options.PrintNoteCode);
}

/// <summary>
/// What an action requires before it may run — either a role floor, a
/// security-code challenge, or both.
/// </summary>
public sealed record SecurityRequirement(
    ESalesTypeRoleFlag1? Role = null,
    FunctionSecurityLock? Lock = null,
    bool Applies = true);
