/*
 * Offers static bit tests and updates on EDbSplitFlags and maps a DbSplit to an
 * EDbSplitMonthState. The setters return a new value and never change their input, so callers must
 * write the result back, e.g. through DbSplit.DbSplitFlag.
 */
using System;

namespace Brimera.Objects;

public class DbSplitFlagHelper
{
    public static Boolean GetIsToProcess(EDbSplitFlags xFlags) => (xFlags & EDbSplitFlags.IsToProcess) == EDbSplitFlags.IsToProcess;

    public static EDbSplitFlags SetIsToProcess(EDbSplitFlags xFlags) => xFlags | EDbSplitFlags.IsToProcess;

    /// <summary>
    /// XOR alone would toggle the bit, so it runs only when the bit is set; this turns the call
    /// into a clear that leaves unset values unchanged.
    /// </summary>
    public static EDbSplitFlags RemoveIsToProcess(EDbSplitFlags xFlags) => !GetIsToProcess(xFlags) ? xFlags : xFlags ^ EDbSplitFlags.IsToProcess;

    public static Boolean GetIsMoved(EDbSplitFlags xFlags) => (xFlags & EDbSplitFlags.IsMoved) == EDbSplitFlags.IsMoved;

    public static EDbSplitFlags SetIsMoved(EDbSplitFlags xFlags) => xFlags | EDbSplitFlags.IsMoved;

    /// <summary>
    /// A zero flag argument always yields true, since any value ANDed with 0 equals 0.
    /// </summary>
    public static Boolean Has(EDbSplitFlags xFlags, EDbSplitFlags flag) => (xFlags & flag) == flag;

    public static EDbSplitFlags With(EDbSplitFlags xFlags, EDbSplitFlags flag, bool value) => value ? xFlags | flag : (EDbSplitFlags)((int)xFlags & ~(int)flag);

    public static EDbSplitMonthState GetMonthState( DbSplit split )
    {
        var f = split.DbSplitFlag;
        var s2 = split.ExtraS2 ?? String.Empty;

        // "Nothing to do" = done (None, Moved).
        var notToDo = f == EDbSplitFlags.None || GetIsMoved(f);
        // Text prefixes in ExtraS2 win over flags here: "manquant" is checked first, then
        // "réparation refusée", then IsWaitingBackup, then IsPurged.
        if (notToDo)
        {
            if (s2.StartsWith("manquant", StringComparison.Ordinal)) return EDbSplitMonthState.Missing;
            if (s2.StartsWith("réparation refusée", StringComparison.Ordinal)) return EDbSplitMonthState.Altered;
            if (Has(f, EDbSplitFlags.IsWaitingBackup)) return EDbSplitMonthState.Waiting;
            if (Has(f, EDbSplitFlags.IsPurged)) return EDbSplitMonthState.Purged;
            return EDbSplitMonthState.Placed;
        }

        // Interruption is tested before IsCopied and IsChecked, so an interrupted split that was
        // already copied still reads as Planned.
        if (split.IsInterrupted)
        {
            return EDbSplitMonthState.Planned;
        }

        if (Has(f, EDbSplitFlags.IsCopied) || Has(f, EDbSplitFlags.IsChecked) || s2.StartsWith("essai en cours", StringComparison.Ordinal))
        {
            return EDbSplitMonthState.InProgress;
        }

        return EDbSplitMonthState.Planned;
    }
}
