/*
 * Keeps, per point-of-sale id, a bitwise union of pending configuration-change flags: Mark ORs
 * flags into an entry, Pending reads the current point of sale's entry, and Clear removes it, each
 * under a lock on the dictionary.
 */
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice;

/// <summary>
/// Lightweight per-point-of-sale tracking of pending (unsaved) configuration area
/// changes. One scoped instance per Blazor circuit/session.
/// </summary>
public sealed class BackOfficeChanges
{
    private readonly IPosContext _Context;
    private readonly Dictionary<string, ETransferConfigDataFlag> _Pending;

    public BackOfficeChanges(IPosContext posContext)
    {
        _Context = posContext;
        _Pending = new Dictionary<string, ETransferConfigDataFlag>();
    }

    public ETransferConfigDataFlag Pending
    {
        get
        {
            lock (_Pending)
                return _Pending.GetValueOrDefault( _Context.PosId );
        }
    }

    public bool HasPending => Pending != ETransferConfigDataFlag.None;

    public void Mark(ETransferConfigDataFlag flag, string? posId = null)
    {
        lock (_Pending)
        {
            string target = posId ?? _Context.PosId;
            // Flags accumulate: marking A then B for the same id stores A|B, and an id not yet
            // present starts from the enum's zero value.
            _Pending[ target ] = _Pending.GetValueOrDefault( target ) | flag;
        }
    }

    public void Clear()
    {
        lock (_Pending)
            _Pending.Remove( _Context.PosId );
    }
}
