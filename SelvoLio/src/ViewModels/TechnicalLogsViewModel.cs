/*
 * Shows the current day's technical log and crash log as a filterable, searchable list, and lets
 * the user mail the log file or open its folder. RefreshLogsAsync reads and parses both files off
 * the UI thread into _AllLogEntries, which stays the unfiltered master list. ApplyFilters derives
 * LogEntries from that list using FilterLevel and SearchText, newest first. Level chips go through
 * SelectFilter, while search typing passes a 250 ms debounce before filtering on the main thread.
 * Totals and their colors are plain computed properties, so they are recomputed on refresh and
 * announced through NotifyCounts.
 */
using System.Collections.ObjectModel;
using System.Text;
using System.Text.RegularExpressions;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

public partial class TechnicalLogsViewModel : BaseBusinessPageViewModel
{
    private readonly ILogger<TechnicalLogsViewModel> _Logger;
    private readonly IFileSystemService _FileSystem;
    private readonly MailService _MailService;
    /// <summary>
    /// Master list of parsed entries, replaced wholesale on each refresh and never filtered in
    /// place, so changing filters never rereads the files.
    /// </summary>
    private readonly List<LogEntry> _AllLogEntries = [];

    /// <summary>
    /// Both paths are fixed at construction from that moment's date, so every refresh rereads the
    /// same day's files.
    /// </summary>
    private readonly string _LogFilePath;
    private readonly string _CrashLogFilePath;

    [ObservableProperty]
    public partial ObservableCollection<LogEntry> LogEntries { get; set; } = [];

    [ObservableProperty]
    public partial string FilterLevel { get; set; }

    [ObservableProperty]
    public partial string SearchText { get; set; }

    [ObservableProperty]
    public partial string EmptyMessage { get; set; } = "Aucune ligne à afficher.";

    [ObservableProperty]
    public partial bool OptionsVisible { get; set; }

    /// <summary>
    /// Token source for the pending search debounce; each text change cancels and replaces it.
    /// </summary>
    private CancellationTokenSource _SearchCts;

    // Counts are computed from _AllLogEntries (before filtering) so the chips always show whole-file totals.
    private int _ErrorCount;
    private int _WarningCount;

    public TechnicalLogsViewModel(
        ViewModelService viewModelService,
        ILogger<TechnicalLogsViewModel> logger,
        IFileSystemService fileSystem,
        MailService mailService) : base(viewModelService)
    {
        _Logger = logger;
        _FileSystem = fileSystem;
        _MailService = mailService;

        // File names combine the app name and a yyyyMMdd date, and the crash file adds "-crash"
        // between them.
        var logFolder = Path.Combine(SystemConfig.GetBaseDirDataPath(), "logs");
        var today = DateTime.Now;
        Heading = $"Logs techniques du {today:dd/MM/yyyy}";
        _LogFilePath = Path.Combine(logFolder, $"{SystemConfig.AppName}-{today:yyyyMMdd}.log");
        _CrashLogFilePath = Path.Combine(logFolder, $"{SystemConfig.AppName}-crash-{today:yyyyMMdd}.log");

        // Chip order follows this list; "Tous" starts selected with a null Level, matching
        // FilterLevel's initial null, so the first filtering shows every level.
        Filters =
        [
            new LogLevelFilter { Label = "Tous", Level = null, IsSelected = true },
            new LogLevelFilter { Label = "Erreurs", Level = "ERR" },
            new LogLevelFilter { Label = "Alertes", Level = "WRN" },
            new LogLevelFilter { Label = "Info", Level = "INF" },
            new LogLevelFilter { Label = "Debug", Level = "DBG" }
        ];
    }

    public string Heading { get; }

    public IReadOnlyList<LogLevelFilter> Filters { get; }

    partial void OnSearchTextChanged(string value)
    {
        // Cancelling the previous source makes its pending delay throw, so only the last change
        // within 250 ms filters; typing three characters 100 ms apart filters once, 250 ms after
        // the third.
        _SearchCts?.Cancel();
        _SearchCts?.Dispose();
        var searchCts = new CancellationTokenSource();
        _SearchCts = searchCts;
        _ = ApplyAfterDelayAsync(searchCts.Token);
    }

    private async Task ApplyAfterDelayAsync(CancellationToken cancellationToken)
    {
        try
        {
            await Task.Delay(250, cancellationToken);
        }
        catch (OperationCanceledException)
        {
            return;
        }

        // ApplyFilters replaces a bound collection, so it is marshalled back to the main thread
        // after the delay.
        MainThread.BeginInvokeOnMainThread(ApplyFilters);
    }

    /// <summary>
    /// Loaded returns at once; base.Loaded and the file read run inside LoadedAsync.
    /// </summary>
    public override void Loaded() => FireAndForget.Forget(LoadedAsync());

    private async Task LoadedAsync()
    {
        base.Loaded();
        await RefreshLogsAsync();
    }

    private async Task RefreshLogsAsync()
    {
        IsBusy = true;

        try
        {
            // Reading and parsing run on the thread pool; everything after the await updates bound
            // state.
            var entries = await Task.Run(ReadEntries);

            _AllLogEntries.Clear();
            _AllLogEntries.AddRange(entries);
            // ERR and FTL both count as errors, like the "Erreurs" filter; entries ERR, FTL, WRN,
            // INF give ErrorCount 2 and WarningCount 1.
            _ErrorCount = _AllLogEntries.Count(e => e.Level is "ERR" or "FTL");
            _WarningCount = _AllLogEntries.Count(e => e.Level == "WRN");

            // Tells an empty list caused by filters apart from one with no entries at all, in
            // which case the expected path is shown.
            if (_AllLogEntries.Count > 0)
            {
                EmptyMessage = "Aucune ligne ne correspond aux filtres.";
            }
            else
            {
                EmptyMessage = $"Aucun fichier de log pour aujourd'hui.\n{_LogFilePath}";
            }

            ApplyFilters();
            // The count properties raise no change events themselves, so they are announced here
            // after each reload.
            NotifyCounts();
        }
        catch (Exception ex)
        {
            // A read failure leaves the previous list and counts untouched, since the list is
            // cleared only after ReadEntries returns.
            _Logger.LogError(ex, "Failed to read log file");
            await ViewModelService.DisplayInformationAsync($"{AppRes.Failed}\n{ex.Message}");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private List<LogEntry> ReadEntries()
    {
        var entries = new List<LogEntry>();
        // A missing file contributes nothing; if both are missing the result is empty.
        if (_FileSystem.FileExists(_LogFilePath))
        {
            ParseLogs(ReadLogFile(_LogFilePath), entries);
        }
        if (_FileSystem.FileExists(_CrashLogFilePath))
        {
            ParseLogs(ReadLogFile(_CrashLogFilePath), entries);
        }

        // Crash log duplicates normal entries (ERR/FTL from the normal file + same with exception in crash file).
        // Keep one per (Timestamp, Level, Message) — preferring the one that has an exception.
        return entries
            .GroupBy(it => (it.Timestamp, it.Level, it.Message))
            .Select(group => group.OrderByDescending(it => it.Exception?.Length ?? 0).First())
            .OrderBy(it => it.Timestamp)
            .ToList();
    }

    private static string ReadLogFile(string path)
    {
        // FileShare.ReadWrite lets the open succeed while another handle is still writing to the
        // file.
        using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }

    private static async Task<byte[]> ReadLogFileBytesAsync(string path)
    {
        // Same sharing mode as ReadLogFile; the whole file is buffered in memory for use as an
        // attachment.
        await using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        await using var memoryStream = new MemoryStream();

        await stream.CopyToAsync(memoryStream);
        return memoryStream.ToArray();
    }

    /// <summary>
    /// Header lines: date, time with milliseconds and UTC offset, then a three-character level in
    /// brackets, then the message. Groups 1 to 3 capture these three parts.
    /// </summary>
    private static readonly Regex S_HeaderRegex = new(@"^(\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3} [+-]\d{2}:\d{2}) \[(\w{3})\] (.*)$", RegexOptions.Compiled);

    private static void ParseLogs(string content, List<LogEntry> entries)
    {
        // State of the entry being built; a null timestamp means no entry is pending.
        string timestamp = null, level = null, message = null;
        StringBuilder exception = null;

        // Errors are written with a trailing CR+LF, so skipping empty lines would drop the exception message and stack trace.
        foreach (var rawLine in content.Split('\n'))
        {
            // Splitting on LF and trimming only CR handles both CRLF and LF files.
            var rowStr = rawLine.TrimEnd('\r');
            var rowMatch = S_HeaderRegex.Match(rowStr);
            if (rowMatch.Success)
            {
                // A new header closes the previous entry before its fields are overwritten.
                Flush();

                timestamp = rowMatch.Groups[1].Value;
                level = rowMatch.Groups[2].Value;
                message = rowMatch.Groups[3].Value;
            }
            else if (timestamp != null && rowStr.Length > 0) // Continuation (exception message + stack trace)
            {
                exception ??= new StringBuilder();
                exception.AppendLine(rowStr);
            }
        }

        // Closes the last entry, which no following header would flush.
        Flush();

        // Fallback: the file is not in the expected format (e.g., legacy dump).
        if (entries.Count == 0)
        {
            // The check reads the shared list, so it fires only when nothing has been parsed from
            // any file so far; each non-empty line becomes an INF entry stamped with the current
            // time.
            var lines = content.Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries);
            entries.AddRange(lines.Select((line) => new LogEntry(DateTime.Now, "INF", line, null)));
        }

        void Flush()
        {
            if (timestamp == null)
            {
                return;
            }
            // DateTimeOffset.Parse reads the offset, and .DateTime keeps the clock time as written
            // without converting it.
            entries.Add(new LogEntry(
                DateTimeOffset.Parse(timestamp).DateTime,
                level,
                message,
                exception is { Length: > 0 } ? exception.ToString() : null));
            // Resetting the timestamp keeps a second Flush with no new header from adding a
            // duplicate.
            timestamp = null;
            exception = null;
        }
    }

    private void ApplyFilters()
    {
        var filtered = _AllLogEntries.AsEnumerable();

        // "ERR" is widened to include FTL; any other non-empty level must match exactly.
        if (FilterLevel == "ERR")
        {
            filtered = filtered.Where(e => e.Level is "ERR" or "FTL");
        }
        else if (!string.IsNullOrEmpty(FilterLevel))
        {
            filtered = filtered.Where(e => e.Level == FilterLevel);
        }

        if (!string.IsNullOrEmpty(SearchText))
        {
            // Search covers only Message, case-insensitively; exception text is not searched.
            filtered = filtered.Where(e => e.Message.Contains(SearchText, StringComparison.OrdinalIgnoreCase));
        }

        // ReadEntries sorts by ascending timestamp, so Reverse puts the newest entry first.
        LogEntries = [.. filtered.Reverse()];
    }

    private void NotifyCounts()
    {
        OnPropertyChanged(nameof(TotalCount));
        OnPropertyChanged(nameof(ErrorCount));
        OnPropertyChanged(nameof(WarningCount));
        OnPropertyChanged(nameof(ErrorCountColor));
        OnPropertyChanged(nameof(WarningCountColor));
    }

    [RelayCommand]
    private void SelectFilter(LogLevelFilter filter)
    {
        foreach (var item in Filters)
        {
            // Reference comparison, so exactly one chip ends up selected when the argument comes
            // from Filters.
            item.IsSelected = item == filter;
        }

        // FilterLevel has no change hook, so filtering is triggered explicitly here.
        FilterLevel = filter.Level;
        ApplyFilters();
    }

    [RelayCommand]
    private async Task GoBackward() => await _ViewModelService.GoBackwardAsync();

    [RelayCommand]
    private void Options() => OptionsVisible = !OptionsVisible;

    [RelayCommand]
    private async Task SendMail()
    {
        OptionsVisible = false;

        if (!_FileSystem.FileExists(_LogFilePath))
        {
            await ViewModelService.DisplayInformationAsync($"Aucun fichier de log trouvé.\n{_LogFilePath}");
            return;
        }

        List<ChoiceItem> choices =
        [
            new ChoiceItem { Name = "Support CarréPOS", Tag = "support@vendor.example" },
            new ChoiceItem { Name = "Alex", Tag = "alex@vendor.example" },
            new ChoiceItem { Name = "Autre adresse..." }
        ];

        // The choice's Tag carries the recipient; an entry with no Tag asks for an address on the
        // keyboard overlay. A result other than true or a null choice counts as cancelled.
        await ViewModelService.ShowChoiceOverlayAsync("Envoyer les logs à", string.Empty, string.Empty, choices, 1, async (dialogResult, choice) =>
        {
            if (dialogResult != true || choice == null)
            {
                return;
            }

            if (choice.Tag is string recipient)
            {
                await SendLogMailToAsync(recipient);
            }
            else
            {
                await ViewModelService.ShowKeyboardOverlayAsync("Adresse e-mail", string.Empty, string.Empty, false, async (keyboardResult, typedEmail) =>
                {
                    // Cancelling or entering a blank address sends nothing; the address is trimmed
                    // before use.
                    if (keyboardResult == true && !string.IsNullOrWhiteSpace(typedEmail))
                    {
                        await SendLogMailToAsync(typedEmail.Trim());
                    }
                });
            }
        }, null);
    }

    public string LogFilePath => _LogFilePath;

    public int TotalCount => _AllLogEntries.Count;

    public int ErrorCount => _ErrorCount;

    public int WarningCount => _WarningCount;

    /// <summary>
    /// The color leaves neutral as soon as at least one matching entry exists.
    /// </summary>
    public Microsoft.Maui.Graphics.Color ErrorCountColor => ErrorCount > 0 ? LogPalette.Error : LogPalette.Neutral;

    public Microsoft.Maui.Graphics.Color WarningCountColor => WarningCount > 0 ? LogPalette.Warning : LogPalette.Neutral;

    private async Task SendLogMailToAsync(string recipient)
    {
        try
        {
            IsBusy = true;

            var subject = $"Log RenriLia Tab - {SystemConfig.CommercialName}";
            var body = $"En pièce jointe, le fichier de log de RenriLia Tab.\n Date : {DateTime.Now:yyyy-MM-dd HH:mm:ss}";

            // Only the main log file is attached; the crash log is not included.
            var fileBytes = await ReadLogFileBytesAsync(_LogFilePath);
            var fileName = Path.GetFileName(_LogFilePath);

            // Failure is reported through IsSuccess and ErrorMessage, while thrown exceptions fall
            // through to the catch below.
            var result = await _MailService.SendMailAsync(new MailSendRequest
            {
                Recipients = [recipient],
                Subject = subject,
                Body = body,
                AttachmentBytes = fileBytes,
                AttachmentName = fileName
            });

            // IsBusy is cleared before any message is shown, on both the success path and the
            // catch path.
            IsBusy = false;

            if (result.IsSuccess)
            {
                await ViewModelService.ShowToastAsync($"Logs envoyés à {recipient}");
            }
            else
            {
                await ViewModelService.DisplayInformationAsync($"Impossible d'envoyer le mail.\n{result.ErrorMessage}");
            }
        }
        catch (Exception ex)
        {
            IsBusy = false;
            _Logger.LogError(ex, "Failed to send mail");
            await ViewModelService.DisplayInformationAsync($"Impossible d'envoyer le mail.\n{ex.Message}");
        }
    }

    [RelayCommand]
    private async Task OpenLogFolder()
    {
        OptionsVisible = false;

        try
        {
            var folderPath = Path.GetDirectoryName(_LogFilePath);
            // An empty directory name or a missing folder stops before any process is launched.
            if (string.IsNullOrEmpty(folderPath) || !_FileSystem.DirectoryExists(folderPath))
            {
                await ViewModelService.DisplayInformationAsync($"Dossier introuvable : {folderPath}");
                return;
            }

            // The folder path is quoted so a path containing spaces reaches explorer.exe as a
            // single argument.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = "explorer.exe",
                Arguments = $"\"{folderPath}\"",
                UseShellExecute = true
            });
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Failed to open logs folder");
            await ViewModelService.DisplayInformationAsync($"Impossible d'ouvrir le dossier des logs.\n{ex.Message}");
        }
    }

    [RelayCommand]
    private async Task Refresh()
    {
        OptionsVisible = false;
        // Current filter and search text stay in effect, since RefreshLogsAsync ends by calling
        // ApplyFilters.
        await RefreshLogsAsync();
    }

    /// <summary>
    /// Returns the already computed main log path wrapped in a completed task.
    /// </summary>
    private Task<string> GetShareableLogPathAsync() => Task.FromResult(_LogFilePath);
}
