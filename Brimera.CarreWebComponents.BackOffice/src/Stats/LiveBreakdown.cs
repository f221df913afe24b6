using System;
using System.Collections.Generic;

namespace Brimera.CarreWebComponents.BackOffice.Stats
{
    /// <summary>
    /// The live screen's breakdown figures, with the time they were read.
    /// </summary>
    public sealed record LiveBreakdown(
        IReadOnlyList<StatPoint> ByHour,
        IReadOnlyList<StatPoint> BySalesType,
        IReadOnlyList<StatPoint> ByPayment,
        IReadOnlyList<StatPoint> ByUser,
        IReadOnlyList<StatPoint> TopProducts,
        DateTime ReadAt,
        LivePaidDay? Paid = null,
        decimal DayTotal = 0m);
}
