// ===============================
// GlobalAITranslationDialog.razor.cs — code-behind
// ===============================
// Dialog : scan de la config pour les textes à traduire,
// appel IA par lot de 5, review, re-traduction, et application.
// ===============================
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid
{
    public partial class GlobalAITranslationDialog : ComponentBase
    {
        /// <summary>
        /// Number of entries sent to the AI service per call; with 12 entries RunTranslation builds
        /// three batches holding 5, 5 and 2 entries.
        /// </summary>
        private const int BatchSize = 5;

        // ── États ─────────────────────────────────────────────────────────────
        private enum Phase { Idle, Running, Done }
        /// <summary>
        /// Complete works only on entries missing at least one of EN, ES or DE, while Retranslate
        /// sends every collected entry again, including those already fully translated.
        /// </summary>
        private enum TranslationMode { Complete, Retranslate }

        private Phase _Phase = Phase.Idle;
        private TranslationMode _Mode = TranslationMode.Complete;
        private List<TextEntry> _AllEntries = new();
        private List<TextEntry> _MissingEntries = new();
        /// <summary>
        /// Not an independent list: RunTranslation points it at _MissingEntries or _AllEntries, so
        /// clearing it in Reset empties whichever list it currently shares.
        /// </summary>
        private List<TextEntry> _Entries = new();
        private List<TranslationProposal> _Proposals = new();
        private int _BatchDone;
        private int _BatchTotal;
        private string? _ErrorMsg;
        private int _ElapsedSeconds;
        private bool _ConfirmingApply;
        private string _AiQualifier = string.Empty;
        /// <summary>
        /// Cancels the elapsed-seconds loop started by StartTimer; StopTimer cancels it and sets it
        /// to null.
        /// </summary>
        private CancellationTokenSource? _TimerCts;
        /// <summary>
        /// Holds the previous IsVisible value so OnParametersSet can detect the moment the dialog
        /// opens.
        /// </summary>
        private bool _WasVisible;

        [Inject] private AIService AITranslationService { get; set; } = default!;
        [Parameter] public bool IsVisible { get; set; }
        [Parameter] public EventCallback OnClose { get; set; }
        [Parameter] public KioskAppearanceConfig? AppearanceConfig { get; set; }

        // ── Timer ─────────────────────────────────────────────────────────────

        private void StartTimer()
        {
            _ElapsedSeconds = 0;
            _TimerCts = new CancellationTokenSource();
            var token = _TimerCts.Token;
            // The counter runs on a thread-pool task, separate from the translation loop, so the
            // elapsed time keeps advancing while a batch call is awaited.
            _ = Task.Run(async () =>
            {
                try
                {
                    while (!token.IsCancellationRequested)
                    {
                        await Task.Delay(1000, token);
                        _ElapsedSeconds++;
                        // InvokeAsync routes the re-render back to the component's dispatcher,
                        // because this code runs off the rendering context.
                        await InvokeAsync(StateHasChanged);
                    }
                }
                catch (OperationCanceledException) { }
            });
        }

        private void StopTimer()
        {
            // Cancelling wakes the pending Task.Delay with an OperationCanceledException, which
            // the loop catches and then ends.
            _TimerCts?.Cancel();
            _TimerCts = null;
        }

        /// <summary>
        /// Minutes appear only from 60 seconds on, with seconds padded to two digits: 75 gives "1m
        /// 15s", 65 gives "1m 05s", 5 gives "5s".
        /// </summary>
        private string FormatElapsed(int s) => s >= 60
            ? $"{s / 60}m {s % 60:D2}s"
            : $"{s}s";

        // ── Dialog title ────────────────────────────────────────────────────

        private string DialogTitle()
        {
            // The qualifier stays empty until LoadAiQualifierAsync completes, so the plain title
            // shows first.
            if (!string.IsNullOrEmpty(_AiQualifier))
                return $"Traduction IA {_AiQualifier}";
            return "Traduction IA";
        }

        // ── Header subtitle ──────────────────────────────────────────────────

        private string HeaderSubtitle() => _Phase switch
        {
            Phase.Idle => $"{_AllEntries.Count} texte(s) · {_MissingEntries.Count} manquant(s)",
            Phase.Running => $"Lot {_BatchDone} / {_BatchTotal} en cours…",
            Phase.Done => $"{_Proposals.Count} proposition(s) prête(s)",
            _ => string.Empty
        };

        // ── Lifecycle ─────────────────────────────────────────────────────────

        protected override void OnInitialized()
        {
            // Not awaited, so initialization does not wait for the service; the title is refreshed
            // once the qualifier arrives.
            _ = LoadAiQualifierAsync();
        }

        private async Task LoadAiQualifierAsync()
        {
            _AiQualifier = await AITranslationService.GetAiSourceQualifierAsync();
            await InvokeAsync(StateHasChanged);
        }

        protected override void OnParametersSet()
        {
            // Resets and rescans only when visibility goes from false to true, so later parameter
            // updates while open keep the current proposals.
            if (IsVisible && !_WasVisible)
            {
                Reset();
                CollectEntries();
            }
            _WasVisible = IsVisible;
        }

        // ── Scan ──────────────────────────────────────────────────────────────

        private void CollectEntries()
        {
            _AllEntries.Clear();
            _MissingEntries.Clear();
            _ErrorMsg = null;

            // With no config, both lists stay empty and the Idle subtitle shows 0 texts.
            if (AppearanceConfig == null) return;

            var idx = 0;
            CollectFromObject(AppearanceConfig, ref idx, depth: 0);
            // An entry counts as missing if any one of the three target languages is blank or
            // whitespace.
            _MissingEntries = _AllEntries.Where(e =>
                string.IsNullOrWhiteSpace(e.Config.TextEN) ||
                string.IsNullOrWhiteSpace(e.Config.TextES) ||
                string.IsNullOrWhiteSpace(e.Config.TextDE)).ToList();
        }

        /// <summary>
        /// Walks public readable properties by reflection; nested objects are entered only while
        /// depth is below 3 and only when their type's namespace starts with "Brimera", so System
        /// types such as collections are not descended into.
        /// </summary>
        private void CollectFromObject(object obj, ref int idx, int depth)
        {
            if (obj == null || depth > 4) return;
            var type = obj.GetType();

            foreach (var prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanRead) continue;
                object? val;
                // A getter that throws is skipped, leaving the rest of the scan unaffected.
                try
                {
                    val = prop.GetValue(obj);
                }
                catch
                {
                    continue;
                }

                if (val == null) continue;

                // The capacity test requires every bit of CanEditText, and a French source text is
                // required because it is what gets sent for translation.
                if (val is UITextConfig uiTextConfig)
                {
                    // Uniquement les textes modifiables (flag CanEditText) : ceux que traduit la caisse ne le sont pas
                    if ((uiTextConfig.Capacity & UITextCapacity.CanEditText) == UITextCapacity.CanEditText
                        && !string.IsNullOrWhiteSpace(uiTextConfig.TextFR))
                    {
                        // idx is shared across the whole recursion by ref, so keys are unique and
                        // in scan order: T001, T002… The D3 format only pads, so the 1000th key is
                        // T1000.
                        var key = $"T{++idx:D3}";
                        var configName = !string.IsNullOrWhiteSpace(uiTextConfig.ConfigName)
                            ? uiTextConfig.ConfigName : prop.Name;
                        _AllEntries.Add(new TextEntry(key, configName, uiTextConfig));
                    }
                    // A matched text config is a leaf. Its own properties are not scanned further,
                    // whether or not it carried the CanEditText flag.
                    continue;
                }

                // A button's text is collected under the same rules as a standalone text config,
                // and the button itself is not scanned further.
                if (val is UIButtonConfig uiButtonConfig && uiButtonConfig.Text is { } btnText)
                {
                    if ((btnText.Capacity & UITextCapacity.CanEditText) == UITextCapacity.CanEditText
                        && !string.IsNullOrWhiteSpace(btnText.TextFR))
                    {
                        var key = $"T{++idx:D3}";
                        var configName = !string.IsNullOrWhiteSpace(btnText.ConfigName)
                            ? btnText.ConfigName : prop.Name;
                        _AllEntries.Add(new TextEntry(key, configName, btnText));
                    }
                    continue;
                }

                // Explore récursivement les objets Brimera
                if (depth < 3 && val.GetType().Namespace?.StartsWith("Brimera") == true)
                    CollectFromObject(val, ref idx, depth + 1);
            }
        }

        // ── Run translation ───────────────────────────────────────────────────

        private async Task RunTranslation(TranslationMode mode)
        {
            _Mode = mode;
            // The list is captured by reference, not copied.
            _Entries = mode == TranslationMode.Complete ? _MissingEntries : _AllEntries;
            _Phase = Phase.Running;
            _Proposals.Clear();
            _ErrorMsg = null;
            _ConfirmingApply = false;

            // Build batches
            var batches = _Entries
                .Select((e, i) => (e, batch: i / BatchSize))
                .GroupBy(x => x.batch)
                .ToList();

            // An empty list yields zero batches, so the run goes straight to Done with no
            // proposals.
            _BatchTotal = batches.Count;
            _BatchDone = 0;
            StartTimer();
            StateHasChanged();

            foreach (var batchGroup in batches)
            {
                try
                {
                    var batchEntries = batchGroup.Select(x => x.e).ToList();

                    // Build input dict: key → FR text
                    var inputDict = batchEntries.ToDictionary(
                        e => e.Key,
                        e => e.Config.TextFR);

                    // The service receives key → French text and returns results under the same
                    // keys, which lets each result be matched back to its entry.
                    var results = await AITranslationService.TranslateBatchAsync(inputDict);

                    // Build proposals
                    foreach (var entry in batchEntries)
                    {
                        // An entry whose key is absent from the results gets no proposal and is
                        // left untouched by ApplyAll.
                        if (results.TryGetValue(entry.Key, out var result))
                        {
                            _Proposals.Add(new TranslationProposal(
                                entry,
                                result.EN,
                                result.ES,
                                result.DE));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing batch does not stop the run; the next batch is still tried, and if
                    // several fail only the latest message is kept.
                    _ErrorMsg = $"Erreur lot {_BatchDone + 1} : {ex.Message}";
                }

                // Counts batches processed, whether they succeeded or failed, so the Running
                // subtitle reaches the total.
                _BatchDone++;
                StateHasChanged();
            }

            StopTimer();
            _Phase = Phase.Done;
            StateHasChanged();
        }

        // ── Apply ─────────────────────────────────────────────────────────────

        private void ApplyAll()
        {
            // Writes all three languages into the config objects reached from AppearanceConfig,
            // overwriting existing translations even in Complete mode where only one language may
            // have been missing.
            foreach (var proposal in _Proposals)
            {
                proposal.Entry.Config.TextEN = proposal.EN;
                proposal.Entry.Config.TextES = proposal.ES;
                proposal.Entry.Config.TextDE = proposal.DE;
            }
            // Closing is left to the parent through OnClose; nothing here persists the modified
            // config.
            _ = OnClose.InvokeAsync();
        }

        private void OnCancel() => _ = OnClose.InvokeAsync();

        // ── Reset ─────────────────────────────────────────────────────────────

        public void Reset()
        {
            // Called on each opening before CollectEntries; it leaves _AiQualifier and any running
            // timer untouched.
            _Phase = Phase.Idle;
            _AllEntries.Clear();
            _MissingEntries.Clear();
            _Entries.Clear();
            _Proposals.Clear();
            _ErrorMsg = null;
            _BatchDone = 0;
            _BatchTotal = 0;
            _ConfirmingApply = false;
        }

        // ── Records ───────────────────────────────────────────────────────────

        private record TextEntry(string Key, string ConfigName, UITextConfig Config);

        /// <summary>
        /// One AI result per entry, holding the proposed EN, ES and DE texts that ApplyAll copies
        /// onto the entry's config.
        /// </summary>
        private record TranslationProposal(TextEntry Entry, string EN, string ES, string DE);
    }
}
