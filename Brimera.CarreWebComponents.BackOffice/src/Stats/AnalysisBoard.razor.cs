/*
 * Holds the component's shared state: the period, the loaded rows and the views derived from them,
 * load flags, the running read's cancellation source, and the column and guest choices. SourceOf
 * resolves the current set's source from that state.
 */
using Brimera.CarreWebComponents.BackOffice.Components;
using System;
using System.Collections.Generic;
using System.Threading;
using Brimera.Blazor.Core.Period;
using Brimera.Objects.Analysis;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

public partial class AnalysisBoard
{
    private DateRange? _Dates;
    private PeriodSelector.PeriodMode _PeriodMode;
    /// <summary>
    /// Set only by a successful read; Recompute rebuilds either _Pivot or _Explore from it, never
    /// both.
    /// </summary>
    private PivotRows? _Loaded;
    private PivotResult? _Pivot;
    private ExploreResult? _Explore;
    private bool _Loading;
    private bool _TooLong;
    private bool _TooManyRows;
    private PivotProgress? _Progress;
    /// <summary>
    /// Compared by reference after a read, so only the newest read clears it.
    /// </summary>
    private CancellationTokenSource? _Cancel;
    private bool _Cancelling;
    private string? _Error;
    private IFileDelivery? _Delivery;
    /// <summary>
    /// Null means every column shows; ticking all of them also stores null.
    /// </summary>
    private HashSet<string>? _Chosen;
    /// <summary>
    /// True shows the row explorer, false the pivot.
    /// </summary>
    private bool _Mode;

    private string _DataSet = PivotCatalog.DataSets[0].Key;
    private string _RowKey = "";
    private string _ColumnKey = "";
    private string _MeasureKey = "";
    private string _Filter = "";
    private int _Year = DateTime.Today.Year;
    private int _Month = DateTime.Today.Month;
    /// <summary>
    /// Stays true until the saved preference is read after the first render.
    /// </summary>
    private bool _ShowGuests = true;

    /// <summary>True once both ends of the range are picked.</summary>
    private bool HasPeriod => _Dates is { Start: not null, End: not null };

    [Microsoft.AspNetCore.Components.SupplyParameterFromQuery(Name = "begin")]
    public DateTime? Begin { get; set; }

    [Microsoft.AspNetCore.Components.SupplyParameterFromQuery(Name = "end")]
    public DateTime? End { get; set; }

    /// <summary>Where going Back returns to.</summary>
    [Microsoft.AspNetCore.Components.SupplyParameterFromQuery(Name = "back")]
    public string? BackTo { get; set; }

    /// <summary>The guest-count toggle narrows the data source, never the catalog itself.</summary>
    private PivotSource SourceOf(bool raw)
    {
        if (_ShowGuests)
        {
            return PivotCatalog.Find(_DataSet).Source(raw);
        }
        return PivotCatalog.Find(_DataSet).Source(raw).WithoutGuests();
    }
}
