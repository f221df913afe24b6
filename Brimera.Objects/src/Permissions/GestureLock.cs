namespace Brimera.Objects.Permissions;

/// <summary>Condition qui protège un geste.</summary>
public enum GestureLock
{
    /// <summary>
    /// None is the only lock that LockOf resolves as never secured and with no code, whatever the
    /// venue settings.
    /// </summary>
    None,
    CancelSalesOrder,
    Discount,
    OpenDrawer,
    ChangeQty,
    ChangePreparingQty,
    PrintNote
}
