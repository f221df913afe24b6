/*
 * Holds the settings for a money-back step. The init-only flags and DefaultTip are fixed when the
 * object is created. Tip, EmitCreditNote, DepositOnAccount and PrintReceipt stay settable so they
 * can change afterwards.
 */
using System.Runtime.CompilerServices;

namespace SelvoLio.ViewModels;

public sealed class MoneyBackOptions
{
    public bool CanMoneyBack { get; init; }

    public bool IsTipVisible { get; init; }

    public bool CanEmitCreditNote { get; init; }

    public bool CanDepositOnAccount { get; init; }

    public decimal DefaultTip { get; init; }

    public decimal Tip { get; set; }

    public bool EmitCreditNote { get; set; }

    public bool DepositOnAccount { get; set; }

    public bool CanPrintReceipt { get; init; }

    public bool PrintReceipt { get; set; }

    public int AutoValidateSeconds { get; init; }
}
