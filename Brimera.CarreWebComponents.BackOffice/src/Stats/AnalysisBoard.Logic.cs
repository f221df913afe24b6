using Brimera.CarreWebComponents.BackOffice.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Mail;
using Brimera.Objects.Analysis;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

public partial class AnalysisBoard
{
    /// <summary>Initial period: the linked one when it fits the limit, else month to date, or a short range when the limit is under a month.</summary>
    protected override void OnInitialized()
    {
        _Delivery = Services.GetService(typeof(IFileDelivery)) as IFileDelivery;
        var yesterday = DateTime.Today.AddDays(-1);
        var monthStart = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        var link = StatsLinkPeriod.Of(Begin, End);
        // The test is strict on the day difference, so a 1st-to-31st link (30 days apart) passes a
        // 31-day limit.
        if (link is not null && (link.End - link.Begin).TotalDays < EffectiveMaxDays)
        {
            // Only Month mode is carried over from the link; every other linked mode opens as
            // Custom.
            _PeriodMode = link.Mode is PeriodSelector.PeriodMode.Month ? link.Mode : PeriodSelector.PeriodMode.Custom;
            _Year = link.Begin.Year;
            _Month = link.Begin.Month;
            _Dates = new DateRange(link.Begin, link.End);
        }
        else if (EffectiveMaxDays >= 31)
        {
            // On the first of a month yesterday falls in the previous month, so the range
            // collapses to the single day monthStart.
            _Dates = new DateRange(monthStart, yesterday < monthStart ? monthStart : yesterday);
        }
        else
        {
            _PeriodMode = PeriodSelector.PeriodMode.Custom;
            // Default(7) run on the 10th gives the 3rd to the 9th, seven days ending yesterday.
            _Dates = Default(Math.Min(7, Loader.MaxDays));
        }
        // The progress bar shows from the first render, because the read itself only starts in
        // OnAfterRenderAsync.
        _Loading = HasPeriod;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender)
        {
            return;
        }
        // The saved columns and the guest preference are read after the first render.
        _Chosen = await LoadColumnsAsync(_DataSet);
        var shown = await GuestVisibility.IsVisibleAsync();
        _ShowGuests = shown;
        // A second render is only needed when the stored values differ from the defaults: null
        // columns and guests shown.
        if (_Chosen is not null || !shown)
        {
            StateHasChanged();
        }
        await LoadAsync();
        StateHasChanged();
    }

    /// <summary>The columns the user saved for a set.  Null when none are saved.</summary>
    private async Task<HashSet<string>?> LoadColumnsAsync(string key)
    {
        var saved = await ColumnStore.GetAsync(key);
        // An empty saved list counts as no choice, so every column shows.
        if (saved is null || saved.Count == 0)
        {
            return null;
        }
        var chosen = new HashSet<string>();
        foreach (var column in saved)
        {
            chosen.Add(column);
        }
        return chosen;
    }

    /// <summary>The columns that will show.</summary>
    private IReadOnlyList<PivotField> VisibleColumns(PivotRows read)
        => PivotEngine.ChooseColumns(SourceOf(read.Raw).Columns, _Chosen);

    /// <summary>The keys of the columns that will show — feeds the selection control.</summary>
    private IReadOnlyCollection<string> VisibleKeys(PivotRows read) => [.. VisibleColumns(read).Select(column => column.Key)];

    /// <summary>
    /// Applies the columns chosen in the list: the table redraws at once and the choice is
    /// saved per set, so the same report keeps its columns on the next visit.  Ticking every
    /// box is the same as having chosen none.
    /// </summary>
    private async Task SelectColumns(IEnumerable<string> keys)
    {
        var read = _Loaded;
        if (read is null)
        {
            return;
        }
        var available = SourceOf(read.Raw).Columns;
        var chosen = PivotEngine.ChooseColumns(available, [.. keys]);
        _Chosen = chosen.Count == available.Count
            ? null
            : [.. chosen.Select(column => column.Key)];
        // When every box is ticked the value stored is null, so the next LoadColumnsAsync returns
        // null as well.
        await ColumnStore.SetAsync(_DataSet, _Chosen?.ToList());
        Recompute();
    }

    private static DateRange Default(int days) =>
        new(DateTime.Today.AddDays(-days), DateTime.Today.AddDays(-1));

    /// <summary>The limit a period must respect: the declared ceiling, or a year when long periods are allowed.</summary>
    private int EffectiveMaxDays => Loader.LongPeriodsAllowed ? 366 : Loader.MaxDays;

    private void CancelLoad()
    {
        // Set before cancelling so the button disables at once. The finally block in LoadAsync
        // clears it again.
        _Cancelling = true;
        _Cancel?.Cancel();
    }

    public void Dispose()
    {
        // Stops a read still running when the page goes away.
        _Cancel?.Cancel();
    }

    private void SelectPeriodMode(PeriodSelector.PeriodMode mode)
    {
        _PeriodMode = mode;
    }

    /// <summary>
    /// Takes the picked range and reads it.  Outside Custom mode the end never goes past
    /// yesterday, and it never falls before the start.
    /// </summary>
    private Task SelectPeriodAsync((DateTime Start, DateTime End) range)
    {
        var yesterday = DateTime.Today.AddDays(-1);
        var end = _PeriodMode is not PeriodSelector.PeriodMode.Custom && range.End > yesterday ? yesterday : range.End;
        _Dates = new DateRange(range.Start, end < range.Start ? range.Start : end);
        return LoadAsync();
    }

    /// <summary>Changing the data set wipes the grid, the chosen fields and the loaded rows.</summary>
    private async Task SelectDataSetAsync(string key)
    {
        _DataSet = key;
        // Cleared first so nothing from the previous set survives while the new set's saved
        // columns are awaited.
        _Chosen = null;
        _Loaded = null;
        _Pivot = null;
        _Explore = null;
        _Error = null;
        _TooLong = false;
        _TooManyRows = false;
        _RowKey = _ColumnKey = _MeasureKey = "";
        _Chosen = await LoadColumnsAsync(key);
        await LoadAsync();
    }

    /// <summary>Reads the period through the loader; a new read cancels the one still running.</summary>
    private async Task LoadAsync()
    {
        if (_Dates is not { Start: { } begin, End: { } end })
        {
            return;
        }

        // Cancels the read still running. Its catch and finally blocks then see that _Cancel has
        // moved on and leave the new read's state alone.
        _Cancel?.Cancel();
        _Cancelling = false;
        var cancel = _Cancel = new CancellationTokenSource();
        _Loading = true;
        _Error = null;
        _TooLong = false;
        _TooManyRows = false;
        _Progress = null;
        StateHasChanged();

        PivotLoad load;
        try
        {
            load = await Loader.LoadAsync(_DataSet, begin.Date, end.Date, cancel.Token,
                new Progress<PivotProgress>(step =>
                {
                    _Progress = step;
                    // InvokeAsync queues the re-render on the renderer's dispatcher, whichever
                    // thread reports the progress.
                    _ = InvokeAsync(StateHasChanged);
                }));
        }
        catch (OperationCanceledException)
        {
            // Only the current read may reset these fields. A superseded read must not hide the
            // progress of the read that replaced it.
            if (_Cancel == cancel)
            {
                _Loading = false;
                _Progress = null;
            }
            return;
        }
        catch (Exception caught)
        {
            _Loading = false;
            _Progress = null;
            _Error = caught.Message;
            return;
        }
        finally
        {
            // A newer read's source must stay reachable so that it can still be cancelled.
            if (_Cancel == cancel)
            {
                _Cancel = null;
            }
            _Cancelling = false;
            cancel.Dispose();
        }

        _Loading = false;
        _Progress = null;
        // _Loaded keeps the previous rows here. The page still shows the alert, because it tests
        // these flags before the loaded rows.
        if (load.PeriodTooLong)
        {
            _TooLong = true;
            return;
        }
        if (load.TooManyRows)
        {
            _TooManyRows = true;
            return;
        }
        if (!load.IsSuccess)
        {
            // An empty string keeps the error block visible, and it then shows no detail line.
            _Error = load.Error ?? "";
            return;
        }
        _Loaded = load.Data;
        Recompute();
    }

    private Task SelectModeAsync(bool explore)
    {
        _Mode = explore;
        Recompute();
        return Task.CompletedTask;
    }

    private void SelectRow(string key) { _RowKey = key; Recompute(); }
    private void SelectColumn(string key) { _ColumnKey = key; Recompute(); }
    private void SelectMeasure(string key) { _MeasureKey = key; Recompute(); }
    private void SelectFilter(string text) { _Filter = text ?? ""; Recompute(); }

    /// <summary>Recomputes the view from the loaded rows; same input, same table, no database call.</summary>
    private void Recompute()
    {
        _Pivot = null;
        _Explore = null;
        if (_Loaded is not { } read)
        {
            return;
        }
        var source = SourceOf(read.Raw);
        // Keys that the current source lacks, for example after a change of set or of the guest
        // toggle, fall back to the first field. So the source needs at least one dimension and one
        // measure.
        if (source.Dimensions.All(d => d.Key != _RowKey))
        {
            _RowKey = source.Dimensions[0].Key;
        }
        if (_ColumnKey.Length > 0 && source.Dimensions.All(d => d.Key != _ColumnKey))
        {
            _ColumnKey = "";
        }
        if (source.Measures.All(m => m.Key != _MeasureKey))
        {
            _MeasureKey = source.Measures[0].Key;
        }

        if (_Mode)
        {
            _Explore = PivotEngine.Explore(read.Rows, VisibleColumns(read), _Filter);
            return;
        }
        _Pivot = PivotEngine.Pivot(read.Rows, _RowKey, _ColumnKey.Length == 0 ? null : _ColumnKey, _MeasureKey);
    }

    private string Field(PivotRows read, string key)
        => SourceOf(read.Raw).Dimensions.FirstOrDefault(d => d.Key == key)?.LabelKey ?? key;

    private static string Number(decimal value, bool monetary, bool present)
    {
        if (!present)
        {
            return "";
        }
        // "0.##" writes 3 as "3" and 12.5 as "12.5". N2 always shows two decimals with group
        // separators.
        return value.ToString(monetary ? "N2" : "0.##");
    }

    /// <summary>The file name tells a pivot export from a row export, and carries the set and the period.</summary>
    private string ExportName(PivotRows read, bool xlsx)
        => $"{(_Pivot is not null ? "croise_" : "")}{_DataSet}_{read.Begin:yyyyMMdd}_{read.End:yyyyMMdd}.{(xlsx ? "xlsx" : "csv")}";

    /// <summary>The attachment that goes both to the browser and, unchanged, to the Mail service.</summary>
    private async Task<ExportFile?> BuildExportAsync(bool xlsx)
    {
        if (_Loaded is not { } read)
        {
            return null;
        }
        var sheet = L[PivotCatalog.Find(_DataSet).LabelKey].Value;
        var fileName = ExportName(read, xlsx);
        var contentType = xlsx
            ? "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"
            : "text/csv";
        if (_Pivot is { } pivot)
        {
            var monetary = PivotCatalog.IsMonetary(_MeasureKey);
            var rowLabel = L[Field(read, _RowKey)].Value;
            var total = L["Total"].Value;
            var content = xlsx
                ? await Task.Run(() => PivotExports.PivotXlsx(pivot, sheet, rowLabel, total, monetary))
                : PivotEngine.PivotCsv(pivot, rowLabel, total, monetary);
            return new(fileName, content, contentType);
        }
        if (_Explore is not { } explore)
        {
            return null;
        }
        // An Excel sheet holds 1,048,576 rows, and one of them is taken by the header.
        if (xlsx && explore.Rows.Count > 1048575)
        {
            Snackbar.Add(L["XlsxTooManyRows", 1048575.ToString("N0")], Severity.Warning);
            return null;
        }
        var columns = VisibleColumns(read);
        var header = columns.Select(column => L[column.LabelKey].Value).ToList();
        var bytes = xlsx
            ? await Task.Run(() => PivotExports.ExploreXlsx(sheet, columns, header, explore))
            : PivotEngine.ExploreCsv(header, explore);
        return new(fileName, bytes, contentType);
    }

    private async Task ExportAsync(bool xlsx)
    {
        if (_Delivery is null)
        {
            return;
        }
        var export = await BuildExportAsync(xlsx);
        if (export is null)
        {
            return;
        }
        try
        {
            await _Delivery.DeliverAsync(export.Name, export.Content, export.ContentType);
        }
        catch (Exception caught) when (caught is not OperationCanceledException)
        {
            Snackbar.Add(L["ExportFailed"], Severity.Error);
        }
    }

    /// <summary>Mails the attachment as displayed.  Everything needed is already in the loaded rows: no second read is started.</summary>
    private Task MailAsync()
    {
        if (_Loaded is not { } read)
        {
            return Task.CompletedTask;
        }
        var sheet = L[PivotCatalog.Find(_DataSet).LabelKey].Value;
        var begin = read.Begin.ToString("dd/MM/yyyy");
        var end = read.End.ToString("dd/MM/yyyy");
        return MailAttachmentDialog.ShowAsync(
            DialogService,
            async () =>
            {
                // The mail attachment is always the Excel file. An empty export is reported as a
                // failure with no message.
                var export = await BuildExportAsync(xlsx: true);
                return export is null
                    ? Brimera.TechnicalServices.ApiResult<byte[]>.Failure(string.Empty)
                    : Brimera.TechnicalServices.ApiResult<byte[]>.Success(export.Content);
            },
            title: L["MailExport"],
            subject: L["MailSubject", sheet, begin, end],
            body: L["MailBody", sheet, begin, end, read.Rows.Count.ToString("N0")],
            attachmentName: ExportName(read, xlsx: true),
            maxBytes: 524288);
    }

    /// <summary>The downloadable file, built once and delivered as-is.</summary>
    private sealed record ExportFile(string Name, byte[] Content, string ContentType);
}
