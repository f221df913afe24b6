using System;
using System.Collections.Generic;
using Brimera.Objects.Analysis;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>The analysis of a period.</summary>
/// <param name="Rows">The analysed rows.</param>
/// <param name="Raw">True when the rows are raw sales rather than pre-aggregated ones.</param>
/// <param name="DataSetKey">
/// The data set the rows belong to — the establishment's or the reference dashboard's: a cached
/// analysis can only reach the categorizations when it indeed is the establishment's.
/// </param>
/// <param name="Begin">First day of the period.</param>
/// <param name="End">Day after the last one of the period.</param>
public sealed record PivotRows(
    IReadOnlyList<IPivotRow> Rows, bool Raw, string? DataSetKey, DateTime Begin, DateTime End);

/// <summary>The progress reported while analysing a period.</summary>
/// <param name="Month">The month being processed (0 at the end).</param>
/// <param name="Months">The total number of months to process (0 while none to process — still fetching).</param>
/// <param name="Rows">The rows analysed so far.</param>
public sealed record PivotProgress(int Month, int Months, int Rows);
