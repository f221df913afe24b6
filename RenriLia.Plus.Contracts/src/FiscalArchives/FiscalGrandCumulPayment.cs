using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>Grand cumul payment line from Grand_cumul_paiement.txt.</summary>
public sealed record FiscalGrandCumulPayment(
    string Day,
    DateTime? DayDate,
    string Machine,
    string Currency,
    string Type,
    int? Sequence,
    IReadOnlyList<FiscalGrandCumulPaymentRate> Rates,
    string RawBreakdown,
    bool IsBreakdownReadable);
