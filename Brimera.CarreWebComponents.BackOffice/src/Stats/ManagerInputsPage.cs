/*
 * Gives a user who reaches the Manager role a page for editing the stats inputs of one chosen
 * month. These are payroll, fixed costs, material cost rate, surface, seats, and a commission rate
 * and a fixed commission for each payment type, plus a revenue target for each month of the
 * financial exercise that contains that month. Initialisation checks the role, then loads the
 * payment types, the financial periods and the stored ManagerInputs. ShowMonth copies the stored
 * values into two working dictionaries, and every edit only changes those dictionaries. Changes
 * compares them with the stored data; this drives the Save button, the prompt shown before leaving
 * a month or view, and what SaveAsync hands to ManagerInputs.Save before the store persists the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stores;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.ApiClient.AppProfiles;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stats
{
    /// <summary>
    /// [Manager only] Saisie de ce qui alimente les statistiques du gérant : les
    /// charges fixes, la masse salariale, l'objectif de CA de chaque mois, le taux
    /// de coût des matières premières, la surface, les places et la grille des
    /// commissions par moyen de paiement.
    /// </summary>
    [Authorize]
    [Route("/stats/inputs")]
    public class ManagerInputsPage : ComponentBase
    {
        /// <summary>
        /// Null until the role check ends; BuildContent renders neither the alert nor the editor
        /// while it is null.
        /// </summary>
        private bool? _Allowed;
        /// <summary>
        /// Cleared only after the allowed path has loaded everything; while true, the progress bar
        /// replaces the cards and the unreadable warning is held back.
        /// </summary>
        private bool _Loading = true;
        /// <summary>
        /// Always the first day of a month: it starts on day 1 and only ever moves by AddMonths,
        /// which keeps day 1.
        /// </summary>
        private DateTime _Month = new(DateTime.Today.Year, DateTime.Today.Month, 1);
        private IReadOnlyList<StatsExercise> _Exercises = Array.Empty<StatsExercise>();
        /// <summary>
        /// Placeholder computed against an empty list; ShowMonth replaces it once the real
        /// exercises are known.
        /// </summary>
        private StatsExercise _Exercise = StatsPeriod.ExerciseOf(DateTime.Today, Array.Empty<StatsExercise>());
        /// <summary>
        /// Month keys built with ManagerInputs.MonthOf, one for each calendar month of _Exercise,
        /// in order; they key _Targets and the target fields.
        /// </summary>
        private IReadOnlyList<string> _Grid = Array.Empty<string>();
        private bool _History;
        private bool _Saving;
        /// <summary>
        /// Outcome of the last save; it picks the Success or Error severity of the message alert.
        /// </summary>
        private bool _Saved;
        /// <summary>
        /// Save feedback; ShowMonth clears it whenever the month or view changes.
        /// </summary>
        private string? _Message;
        /// <summary>
        /// Stays null when the store returns nothing; then the unreadable warning shows, Save stays
        /// disabled and SaveAsync returns at once.
        /// </summary>
        private ManagerInputs? _Inputs;
        /// <summary>
        /// Working value of each key in Keys for the shown month; null means the field is empty.
        /// </summary>
        private readonly Dictionary<string, decimal?> _Values = new();
        /// <summary>
        /// Working revenue target of each month in _Grid, keyed by month key.
        /// </summary>
        private readonly Dictionary<string, decimal?> _Targets = new();
        /// <summary>
        /// Active, listed payment types as (Type, Label) pairs; each adds two commission keys to
        /// Keys and one row to the commission table.
        /// </summary>
        private IReadOnlyList<(string Type, string Label)> _Modes = Array.Empty<(string, string)>();
        /// <summary>
        /// Month of the last target typed or copied; it becomes the source for the copy button.
        /// ShowMonth resets it to null.
        /// </summary>
        private string? _Typed;

        /// <summary>
        /// Page-local CSS under the mi- prefix, emitted as raw markup after the page content.
        /// </summary>
        private const string Styles = @"<style>
    .mi { width: 100%; max-width: 760px; box-sizing: border-box; margin: 0 auto; padding: 8px 12px 16px; }
    .mi-bar { display: flex; flex-wrap: wrap; align-items: center; justify-content: space-between; margin-bottom: 4px; }
    .mi-bar > * { margin: 4px 0; }
    .mi-month { display: flex; align-items: center; }
    .mi-month-label { min-width: 150px; text-align: center; font-size: 17px; font-weight: 700; }
    .mi-note { font-size: 13px; color: var(--mud-palette-text-secondary); }
    .mi .mi-card { margin-top: 12px; }
    .mi-field { margin-top: 14px; }
    .mi-sub { font-size: 14px; font-weight: 600; margin-top: 14px; }
    .mi-months { display: grid; grid-template-columns: repeat(2, minmax(0, 1fr)); grid-gap: 8px 12px; margin-top: 4px; }
    @media (min-width: 600px) { .mi-months { grid-template-columns: repeat(4, minmax(0, 1fr)); } }
    .mi-current .mud-input-outlined-border { border-color: var(--mud-palette-primary) !important; border-width: 2px !important; }
    .mi-current .mud-input-label { color: var(--mud-palette-primary) !important; font-weight: 700; }
    .mi-under { display: flex; flex-wrap: wrap; align-items: center; justify-content: space-between; margin-top: 6px; }
    .mi-under > * { margin-top: 6px; }
    .mi-total { margin-left: auto; font-size: 14px; font-weight: 600; font-variant-numeric: tabular-nums; }
    .mi-small { font-size: 12px; color: var(--mud-palette-text-secondary); margin-top: 2px; }
    .mi-read { display: grid; grid-template-columns: minmax(0, 1fr) auto; grid-column-gap: 8px; align-items: center; padding: 8px 0; border-bottom: 1px solid var(--mud-palette-divider); font-size: 14px; }
    .mi-na { color: var(--mud-palette-text-disabled); }
    .mi-table td, .mi-table th { font-variant-numeric: tabular-nums; }
    .mi-table .mi-num { text-align: right !important; white-space: nowrap; }
    .mi-table td .mud-input-control { min-width: 84px; }
    @media (max-width: 599px) { .mi-wide { display: none; } }
</style>";

        protected override async Task OnInitializedAsync()
        {
            // The && short-circuits, so ReachesAsync runs only when an IBackOfficeRole is
            // registered; without one the page shows the manager-only alert.
            _Allowed = Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role && await role.ReachesAsync("Manager");
            if (_Allowed == true)
            {
                // Both API loads are started before the store read and awaited after it, so the
                // three requests overlap; the flag limits the config object to payment types.
                var configLoad = BoundedLoad.RunAsync(() => ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter { Flags = ETransferConfigDataFlag.PaymentTypes }));
                // Les exercices de la caisse, pas l'année civile.
                var periodsLoad = BoundedLoad.RunAsync(BusinessEntityApi.GetFinancialPeriodsAsync);
                _Inputs = await Store.GetAsync();
                // A failed or unsuccessful config result leaves _Modes empty, so Keys holds only
                // the five fixed keys and the commission table has no rows.
                var config = await configLoad;
                if (config.Succeeded && config.Value is { IsSuccess: true } result && result.Data is { } data)
                {
                    // Keeps active, listed types with a non-empty Type, ordered by Index; a
                    // missing label falls back to the type code.
                    _Modes = [.. (data.PaymentTypes ?? Array.Empty<PaymentType>())
                        .Where(p => p.IsActive && Referentials.PaymentTypeList.IsListed(p) && !string.IsNullOrEmpty(p.Type))
                        .OrderBy(p => p.Index)
                        .Select(p => (p.Type, p.Label ?? p.Type))];
                }
                // A failed periods result leaves _Exercises empty, and the exercise then comes
                // from StatsPeriod.ExerciseOf with an empty list.
                var periods = await periodsLoad;
                if (periods.Succeeded && periods.Value is { IsSuccess: true } periodsResult && periodsResult.Data is { } ranges)
                {
                    // Ranges that end before they begin are dropped, and the rest are sorted by
                    // start so the exercises come in order.
                    _Exercises = [.. ranges.Select(p => StatsPeriod.FromCaisse(p.Name, p.BeginDate, p.EndDate))
                        .Where(e => e.End >= e.Begin)
                        .OrderBy(e => e.Begin)];
                }
                // Must follow both loads: Keys depends on _Modes and the target grid depends on
                // _Exercises.
                ShowMonth(_Month);
                _Loading = false;
            }
        }

        private static string MonthLabel(DateTime month) => StatsPeriodText.Month(month, System.Globalization.CultureInfo.CurrentCulture);
        /// <summary>
        /// Month keys from MonthOf and from history entries are read as yyyy-MM; a key in any other
        /// shape makes ParseExact throw FormatException.
        /// </summary>
        private static DateTime ParseMonth(string month) => DateTime.ParseExact(month, "yyyy-MM", System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>
        /// Abbreviated month name plus year, in the current culture.
        /// </summary>
        private static string MonthShort(string month) => ParseMonth(month).ToString("MMM yyyy", System.Globalization.CultureInfo.CurrentCulture);
        private static string MonthOnly(string month) => ParseMonth(month).ToString("MMM", System.Globalization.CultureInfo.CurrentCulture);

        /// <summary>
        /// Préposition devant un mois selon que son nom commence par une voyelle.
        /// </summary>
        private string FromMonth(string month)
        {
            var name = MonthOnly(month);
            // The first letter of the abbreviated month name, lowercased, is tested against plain
            // and accented vowels to pick the vowel or the consonant form of the phrase.
            return "aeiouyâéèêîôû".Contains(char.ToLowerInvariant(name[0])) ? L["InputsFromMonthVowel", name] : L["InputsFromMonth", name];
        }

        /// <summary>
        /// Key of the month being edited, in the same MonthOf format as the grid and the stored
        /// entries.
        /// </summary>
        private string Month => ManagerInputs.MonthOf(_Month);

        /// <summary>
        /// Formats the number in the current culture and adds a space and the establishment
        /// currency sign.
        /// </summary>
        private string Amount(decimal value, string format) => value.ToString(format, System.Globalization.CultureInfo.CurrentCulture) + " " + Currency.Sign;

        /// <summary>
        /// Formats a stored value for the history table, with a unit that depends on the key. Null
        /// shows the cleared text. Commission rate keys are matched by the prefix
        /// CommissionRate("") and get a percent sign. Every other key, including the fixed
        /// commissions, falls to a two-decimal amount: 1234.5 for payroll becomes 1,234.50 plus the
        /// sign under an English culture.
        /// </summary>
        private string Shown(string key, decimal? value)
        {
            if (value is not { } shown) return L["InputsCleared"];
            return key switch
            {
                "surface" => shown.ToString("N0", System.Globalization.CultureInfo.CurrentCulture) + " m²",
                "seats" => shown.ToString("N0", System.Globalization.CultureInfo.CurrentCulture) + " " + L["InputsSeatsUnit"],
                "material-cost-rate" => shown.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture) + " " + L["InputsOfRevenueHt"],
                "revenue-target" => Amount(shown, "N0"),
                _ when key.StartsWith(ManagerInputKeys.CommissionRate(""), StringComparison.Ordinal) => shown.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture) + " %",
                _ => Amount(shown, "N2"),
            };
        }

        /// <summary>
        /// Label for a history row. For commission keys, the text after the CommissionRate("") or
        /// CommissionFixed("") prefix is taken as the payment type and passed to ModeLabel; any
        /// other unknown key is shown as is.
        /// </summary>
        private string KeyLabel(string key) => key switch
        {
            "payroll" => L["InputsPayroll"],
            "fixed-costs" => L["InputsFixedCosts"],
            "revenue-target" => L["InputsRevenueTarget"],
            "material-cost-rate" => L["InputsMaterialCost"],
            "surface" => L["InputsSurface"],
            "seats" => L["InputsSeats"],
            _ when key.StartsWith(ManagerInputKeys.CommissionRate(""), StringComparison.Ordinal)
                => L["InputsRateOf", ModeLabel(key[ManagerInputKeys.CommissionRate("").Length..])],
            _ when key.StartsWith(ManagerInputKeys.CommissionFixed(""), StringComparison.Ordinal)
                => L["InputsFixedOf", ModeLabel(key[ManagerInputKeys.CommissionFixed("").Length..])],
            _ => key,
        };
        /// <summary>
        /// When no mode matches, FirstOrDefault on a value tuple yields (null, null), so the null
        /// Label falls back to the raw type code; this covers types that are no longer active.
        /// </summary>
        private string ModeLabel(string type) => _Modes.FirstOrDefault(mode => mode.Type == type).Label ?? type;

        private string Since(string key)
        {
            // Reads the stored entry in force for this month, not the unsaved edit; it shows
            // "since" plus that entry's month, or the not-entered text when there is no entry or
            // its value is null.
            var entry = _Inputs?.InForce(key, Month);
            return entry is null || entry.Value is not { } value
                ? L["InputsNotEntered"]
                : L["InputsSince", MonthShort(entry.Month)];
        }

        /// <summary>
        /// A labelled numeric field bound to _Values[key], followed by a small line showing since
        /// when the stored value applies.
        /// </summary>
        private RenderFragment Field(string key, string label, string unit, string format) => builder =>
        {
            builder.OpenComponent<BoNumericField<decimal?>>(0);
            builder.AddComponentParameter(1, "Value", _Values.GetValueOrDefault(key));
            // Only the working dictionary changes; nothing reaches the store until SaveAsync.
            builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => _Values[key] = value));
            builder.AddComponentParameter(3, "Label", label);
            builder.AddComponentParameter(4, "Format", format);
            builder.AddComponentParameter(5, "HideSpinButtons", true);
            builder.AddComponentParameter(6, "Adornment", Adornment.End);
            builder.AddComponentParameter(7, "AdornmentText", unit);
            builder.AddComponentParameter(8, "Variant", Variant.Outlined);
            builder.AddComponentParameter(9, "Margin", Margin.Dense);
            builder.AddComponentParameter(10, "Class", "mi-field");
            builder.CloseComponent();
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "mi-small");
            builder.AddContent(13, Since(key));
            builder.CloseElement();
        };

        /// <summary>
        /// The same binding as Field, but without a label or since line, so it fits inside the
        /// commission table cells.
        /// </summary>
        private RenderFragment Cell(string key, string unit, string format) => builder =>
        {
            builder.OpenComponent<BoNumericField<decimal?>>(0);
            builder.AddComponentParameter(1, "Value", _Values.GetValueOrDefault(key));
            builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => _Values[key] = value));
            builder.AddComponentParameter(3, "Format", format);
            builder.AddComponentParameter(4, "HideSpinButtons", true);
            builder.AddComponentParameter(5, "Adornment", Adornment.End);
            builder.AddComponentParameter(6, "AdornmentText", unit);
            builder.AddComponentParameter(7, "Variant", Variant.Text);
            builder.AddComponentParameter(8, "Margin", Margin.Dense);
            builder.CloseComponent();
        };

        /// <summary>Change les saisies sans tenir compte de ce qui n'est pas enregistré.</summary>
        private void ShowMonth(DateTime month)
        {
            // Clearing _Typed makes the copy source fall back to the shown month.
            _Month = month;
            _Message = null;
            _Typed = null;
            // Discards unsaved edits; StepAsync and ShowHistoryAsync call this only after
            // LeaveAsync agrees, and initialisation calls it before anything is edited.
            _Values.Clear();
            foreach (var key in Keys)
            {
                // Each key gets the value stored for the shown month, or null when there are no
                // inputs.
                _Values[key] = _Inputs?.ValueFor(key, Month);
            }
            // The exercise is looked up again because stepping months can cross into another
            // exercise, which changes the grid.
            _Exercise = StatsPeriod.ExerciseOf(month, _Exercises);
            var grid = new List<string>();
            // Starts from day 1 of the exercise's first month and includes each month whose first
            // day is on or before End. An exercise running from the 15th of one month to the 14th
            // twelve months later therefore gives 13 keys.
            for (var stepped = new DateTime(_Exercise.Begin.Year, _Exercise.Begin.Month, 1); stepped <= _Exercise.End; stepped = stepped.AddMonths(1))
            {
                grid.Add(ManagerInputs.MonthOf(stepped));
            }
            _Grid = grid;
            // Targets are reloaded from the stored revenue-target entries for each month of the
            // new grid.
            _Targets.Clear();
            foreach (var target in _Grid)
            {
                _Targets[target] = _Inputs?.ValueFor("revenue-target", target);
            }
        }

        /// <summary>
        /// Label and done flag of the copy button, or null to hide it. The source is the last typed
        /// month, or else the shown month if it lies in the grid. The result is null when the
        /// source target is empty or no grid month follows it. In a 12-month grid with the 4th
        /// month as source, the remaining 8 months are named first → last, and done is true once
        /// all 8 equal the source value.
        /// </summary>
        private (string Label, bool Done)? Copy
        {
            get
            {
                var source = _Typed ?? (_Grid.Contains(Month) ? Month : null);
                if (source is null || _Targets.GetValueOrDefault(source) is not { } value) return null;
                var rest = _Grid.SkipWhile(month => month != source).Skip(1).ToList();
                if (rest.Count == 0) return null;
                var done = rest.All(month => _Targets.GetValueOrDefault(month) == value);
                // A single remaining month is named alone; done disables the button in EntryCards.
                return ((string)L[done ? "InputsCopied" : "InputsCopy", Amount(value, "N0"), FromMonth(source), rest.Count == 1 ? MonthOnly(rest[0]) : MonthOnly(rest[0]) + " → " + MonthOnly(rest[^1])], done);
            }
        }

        private void CopyTarget()
        {
            // The grid check made in Copy is left out here, because the button exists only when
            // Copy found a source in the grid.
            var source = _Typed ?? Month;
            var value = _Targets.GetValueOrDefault(source);
            // Every month after the source in the grid takes its value, including null, in the
            // working dictionary only.
            foreach (var month in _Grid.SkipWhile(month => month != source).Skip(1))
            {
                _Targets[month] = value;
            }
            // Pinning the source keeps Copy on the same month, so the button then reports done.
            _Typed = source;
        }

        private void TypeTarget(string month, decimal? value)
        {
            // Typing a target also makes its month the copy source.
            _Targets[month] = value;
            _Typed = month;
        }

        /// <summary>
        /// The five fixed per-month keys, then a rate key and a fixed key for each payment type.
        /// Revenue-target is left out because targets go through _Targets for each grid month. The
        /// list is rebuilt on each access from the current _Modes.
        /// </summary>
        private IEnumerable<string> Keys => new List<string>
        {
            "payroll", "fixed-costs",
            "material-cost-rate",
            "surface", "seats",
        }.Concat(_Modes.SelectMany(mode => new[]
        {
            ManagerInputKeys.CommissionRate(mode.Type), ManagerInputKeys.CommissionFixed(mode.Type),
        }));

        /// <summary>
        /// Tout ce qui n'est pas enregistré de la table et des objectifs — la saisie
        /// du mois aussi bien que les objectifs de l'exercice.
        /// </summary>
        private IEnumerable<(string Key, string Month, decimal? Value)> Changes =>
            Keys.Where(key => _Values.GetValueOrDefault(key) != _Inputs?.ValueFor(key, Month))
                .Select(key => (key, Month, _Values.GetValueOrDefault(key)))
                .Concat(_Grid.Where(target => _Targets.GetValueOrDefault(target) != _Inputs?.ValueFor("revenue-target", target))
                    .Select(target => ("revenue-target", target, _Targets.GetValueOrDefault(target))));

        /// <summary>
        /// Checked at every render, both for the Save button and before leaving.
        /// </summary>
        private bool Dirty => Changes.Any();

        /// <summary>
        /// With no changes it returns true without asking. Otherwise a message box shows the change
        /// count, and only the abandon button, which returns true, allows leaving; keep-editing or
        /// dismissing yields false or null.
        /// </summary>
        private async Task<bool> LeaveAsync() => !Dirty || (await DialogService.ShowMessageBoxAsync(L["InputsLeave"], L["InputsLeaveDetail", Changes.Count()], L["InputsAbandon"], null, L["InputsKeepEditing"])) == true;

        /// <summary>
        /// Moves the shown month by the given count, for example -1 for the previous month, only
        /// after LeaveAsync agrees; ShowMonth then reloads values, exercise and grid.
        /// </summary>
        private async Task StepAsync(int months)
        {
            if (await LeaveAsync())
            {
                ShowMonth(_Month.AddMonths(months));
            }
        }

        private async Task ShowHistoryAsync(bool history)
        {
            // When the user keeps editing, _History is left unchanged, so the toggle re-renders on
            // its previous choice.
            if (!await LeaveAsync()) return;
            // Reloads the same month so edits are dropped on both directions of the switch.
            ShowMonth(_Month);
            _History = history;
        }

        /// <summary>
        /// Qui valide : le login de l'utilisateur s'il est connu, sinon le compte
        /// du profil applicatif.
        /// </summary>
        private async Task<string> LoginAsync()
        {
            var login = Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role
                ? await role.GetUserLoginAsync()
                : null;
            // Falls back from the role's user login to the app profile account id, then to a
            // localized generic account name.
            return login
                ?? (Services.GetService(typeof(IAppProfileContext)) as IAppProfileContext)?.Target?.AccountId
                ?? L["InputsAccount"].Value;
        }

        private async Task SaveAsync()
        {
            // Save is disabled without inputs; this guard also covers a call made anyway.
            if (_Inputs is not { } inputs) return;
            _Saving = true;
            // Snapshot taken before _Inputs is replaced, because Changes would be empty afterwards
            // and the message below needs the keys.
            var changes = Changes.ToList();
            // Stamps the entries with the login and local time.
            var saved = inputs.Save(changes, await LoginAsync(), DateTime.Now);
            // Même instance : rien à enregistrer dans le magasin.
            _Saved = ReferenceEquals(saved, inputs) || await Store.SaveAsync(saved);
            // On failure _Inputs keeps the old data, so the edits stay dirty and can be saved
            // again.
            if (_Saved)
            {
                _Inputs = saved;
            }
            // Uses the targets message when every change has a monthly key; an empty list also
            // satisfies All and gives that message. Otherwise it names the edited month; a failure
            // shows the not-saved text.
            _Message = _Saved
                ? changes.All(change => ManagerInputKeys.IsMonthly(change.Key)) ? L["InputsSavedTargets"] : L["InputsSaved", _Month.ToString("MMMM yyyy", System.Globalization.CultureInfo.CurrentCulture)]
                : L["InputsNotSaved"];
            // Reset only after the store call, so Save stays disabled while a save is running.
            _Saving = false;
        }

        /// <summary>
        /// Sets the page title and shared stats styles, wraps BuildContent in AppContent, then
        /// appends the local CSS.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, (string)L["InputsTitle"])));
            builder.CloseComponent();
            builder.OpenComponent<StatsStyles>(2);
            builder.CloseComponent();
            builder.OpenComponent<PilotStyles>(3);
            builder.CloseComponent();
            builder.OpenComponent<AppContent>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildContent);
            builder.CloseComponent();
            builder.AddMarkupContent(6, Styles);
        }

        /// <summary>
        /// Header with Back and Save, then a body chosen by _Allowed: an alert when false, the
        /// editor when true, and an empty container while the check is pending.
        /// </summary>
        private void BuildContent(RenderTreeBuilder content)
        {
            content.OpenComponent<PageHeader>(0);
            content.AddComponentParameter(1, "Title", (string)L["InputsTitle"]);
            content.AddAttribute(2, "LeftSection", (RenderFragment)(left =>
            {
                left.OpenComponent<HeaderButton>(0);
                left.AddComponentParameter(1, "Icon", Icons.Material.Filled.ArrowBack);
                left.AddComponentParameter(2, "Label", (string)L["Back"]);
                left.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
                left.CloseComponent();
            }));
            content.AddAttribute(3, "RightSection", (RenderFragment)(right =>
            {
                // Save exists only in the entries view, since history is read-only.
                if (_Allowed == true && !_History)
                {
                    right.OpenComponent<HeaderButton>(0);
                    right.AddComponentParameter(1, "Icon", Icons.Material.Filled.Save);
                    right.AddComponentParameter(2, "Label", (string)L["InputsSave"]);
                    right.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, SaveAsync));
                    // Disabled without stored inputs, during a save, or when nothing differs from
                    // the stored data.
                    right.AddComponentParameter(4, "Disabled", _Inputs is null || _Saving || !Dirty);
                    right.CloseComponent();
                }
            }));
            content.CloseComponent();

            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "sr-content pv mi");
            if (_Allowed == false)
            {
                content.OpenComponent<MudAlert>(6);
                content.AddComponentParameter(7, "Severity", Severity.Info);
                content.AddComponentParameter(8, "Dense", true);
                content.AddAttribute(9, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, (string)L["InputsManagerOnly"])));
                content.CloseComponent();
            }
            else if (_Allowed == true)
            {
                content.OpenElement(10, "div");
                content.AddAttribute(11, "class", "mi-bar");
                content.OpenComponent<MudToggleGroup<bool>>(12);
                content.AddComponentParameter(13, "Value", _History);
                // Toggle changes go through ShowHistoryAsync, so switching views with unsaved
                // edits asks for confirmation first.
                content.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<bool>(this, ShowHistoryAsync));
                content.AddComponentParameter(15, "Size", Size.Small);
                content.AddComponentParameter(16, "Color", Color.Primary);
                content.AddComponentParameter(17, "CheckMark", false);
                content.AddComponentParameter(18, "SelectionMode", SelectionMode.SingleSelection);
                content.AddAttribute(19, "ChildContent", (RenderFragment)(items =>
                {
                    items.OpenComponent<MudToggleItem<bool>>(0);
                    items.AddComponentParameter(1, "Value", false);
                    items.AddAttribute(2, "ChildContent", (RenderFragment)(entries => entries.AddContent(0, (string)L["InputsEntries"])));
                    items.CloseComponent();
                    items.OpenComponent<MudToggleItem<bool>>(3);
                    items.AddComponentParameter(4, "Value", true);
                    items.AddAttribute(5, "ChildContent", (RenderFragment)(history => history.AddContent(0, (string)L["InputsHistory"])));
                    items.CloseComponent();
                }));
                content.CloseComponent();
                // The month stepper shows only in the entries view; history lists every month.
                if (!_History)
                {
                    content.OpenElement(20, "span");
                    content.AddAttribute(21, "class", "mi-month");
                    content.OpenElement(22, "span");
                    content.AddAttribute(23, "class", "mi-note");
                    content.AddContent(24, (string)L["InputsFrom"]);
                    content.CloseElement();
                    content.OpenComponent<MudIconButton>(25);
                    content.AddComponentParameter(26, "Icon", Icons.Material.Filled.ChevronLeft);
                    // Both arrows go through StepAsync, so a month change with pending edits needs
                    // confirmation.
                    content.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StepAsync(-1)));
                    content.AddComponentParameter(28, "aria-label", (string)L["BoardEarlier"]);
                    content.CloseComponent();
                    content.OpenElement(29, "span");
                    content.AddAttribute(30, "class", "mi-month-label");
                    content.AddContent(31, MonthLabel(_Month));
                    content.CloseElement();
                    content.OpenComponent<MudIconButton>(32);
                    content.AddComponentParameter(33, "Icon", Icons.Material.Filled.ChevronRight);
                    content.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StepAsync(1)));
                    content.AddComponentParameter(35, "aria-label", (string)L["BoardLater"]);
                    content.CloseComponent();
                    content.CloseElement();
                }
                content.CloseElement();

                // Shown only once loading is over, so the warning does not flash while the store
                // is still being read.
                if (_Inputs is null && !_Loading)
                {
                    content.OpenComponent<MudAlert>(36);
                    content.AddComponentParameter(37, "Severity", Severity.Warning);
                    content.AddComponentParameter(38, "Dense", true);
                    content.AddComponentParameter(39, "Class", "mb-2");
                    content.AddAttribute(40, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, (string)L["InputsUnreadable"])));
                    content.CloseComponent();
                }
                // Green after a successful save, red after a failed one.
                if (_Message is { } message)
                {
                    content.OpenComponent<MudAlert>(41);
                    content.AddComponentParameter(42, "Severity", _Saved ? Severity.Success : Severity.Error);
                    content.AddComponentParameter(43, "Dense", true);
                    content.AddComponentParameter(44, "Class", "mb-2");
                    content.AddAttribute(45, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, message)));
                    content.CloseComponent();
                }

                if (_Loading)
                {
                    content.OpenComponent<MudProgressLinear>(46);
                    content.AddComponentParameter(47, "Indeterminate", true);
                    content.AddComponentParameter(48, "Color", Color.Primary);
                    content.AddComponentParameter(49, "Class", "mb-3");
                    content.CloseComponent();
                }
                else if (_History)
                {
                    content.AddContent(50, HistoryCard());
                }
                else
                {
                    content.AddContent(51, EntryCards());
                }
            }
            content.CloseElement();
        }

        /// <summary>
        /// Table of inputs.History, shown when the stored entries list is non-empty; otherwise a
        /// no-history note.
        /// </summary>
        private RenderFragment HistoryCard() => card =>
        {
            card.OpenElement(0, "div");
            card.AddAttribute(1, "class", "pv-card");
            if (_Inputs is { Entries: { Count: > 0 } } inputs)
            {
                card.OpenComponent<MudSimpleTable>(2);
                card.AddComponentParameter(3, "Dense", true);
                card.AddComponentParameter(4, "Elevation", 0);
                card.AddComponentParameter(5, "Class", "mi-table");
                card.AddAttribute(6, "ChildContent", (RenderFragment)(table =>
                {
                    table.OpenElement(0, "thead");
                    table.OpenElement(1, "tr");
                    table.OpenElement(2, "th");
                    table.AddContent(3, (string)L["InputsMonth"]);
                    table.CloseElement();
                    table.OpenElement(4, "th");
                    table.AddContent(5, (string)L["InputsEntry"]);
                    table.CloseElement();
                    table.OpenElement(6, "th");
                    table.AddAttribute(7, "class", "mi-num");
                    table.AddContent(8, (string)L["InputsValue"]);
                    table.CloseElement();
                    table.CloseElement();
                    table.CloseElement();
                    table.OpenElement(9, "tbody");
                    // One row per history entry: the month, the key label with the login and time
                    // under it, and the new value with the previous one under it.
                    foreach (var entry in inputs.History)
                    {
                        table.OpenElement(10, "tr");
                        table.OpenElement(11, "td");
                        table.AddContent(12, MonthShort(entry.Month));
                        table.CloseElement();
                        table.OpenElement(13, "td");
                        table.AddContent(14, KeyLabel(entry.Key));
                        table.OpenElement(15, "div");
                        table.AddAttribute(16, "class", "mi-small");
                        table.AddContent(17, entry.Login);
                        table.AddContent(18, ", ");
                        // In a custom format the slash is replaced by the current culture's date
                        // separator.
                        table.AddContent(19, entry.At.ToString("dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.CurrentCulture));
                        table.CloseElement();
                        table.CloseElement();
                        table.OpenElement(20, "td");
                        table.AddAttribute(21, "class", "mi-num");
                        table.AddContent(22, Shown(entry.Key, entry.Value));
                        table.OpenElement(23, "div");
                        table.AddAttribute(24, "class", "mi-small");
                        // An entry with no previous value is marked as the first one.
                        table.AddContent(25, entry.Previous is null ? (string)L["InputsFirst"] : (string)L["InputsBefore", Shown(entry.Key, entry.Previous)]);
                        table.CloseElement();
                        table.CloseElement();
                        table.CloseElement();
                    }
                    table.CloseElement();
                }));
                card.CloseComponent();
            }
            else
            {
                card.OpenElement(7, "div");
                card.AddAttribute(8, "class", "mi-note");
                card.AddContent(9, (string)L["InputsNoHistory"]);
                card.CloseElement();
            }
            card.CloseElement();
        };

        /// <summary>
        /// Builds four cards: charges, targets with material cost, commissions by payment type, and
        /// establishment.
        /// </summary>
        private RenderFragment EntryCards() => cards =>
        {
            cards.OpenElement(0, "div");
            cards.AddAttribute(1, "class", "mi-note");
            cards.AddContent(2, (string)L["InputsHint"]);
            cards.CloseElement();

            cards.OpenElement(3, "div");
            cards.AddAttribute(4, "class", "pv-card mi-card");
            cards.OpenElement(5, "div");
            cards.AddAttribute(6, "class", "pv-title");
            cards.AddContent(7, (string)L["InputsCharges"]);
            cards.CloseElement();
            cards.AddContent(8, Field("payroll", L["InputsPayroll"], Currency.Sign, "N2"));
            cards.AddContent(9, Field("fixed-costs", L["InputsFixedCosts"], Currency.Sign, "N2"));
            cards.CloseElement();

            cards.OpenElement(10, "div");
            cards.AddAttribute(11, "class", "pv-card mi-card");
            cards.OpenElement(12, "div");
            cards.AddAttribute(13, "class", "pv-title");
            cards.AddContent(14, (string)L["InputsTargetAndCost"]);
            cards.CloseElement();
            cards.OpenElement(15, "div");
            cards.AddAttribute(16, "class", "mi-sub");
            // Heading with the exercise years and its first and last grid months; the first month
            // drops its year when the exercise starts and ends in the same calendar year.
            cards.AddContent(17, (string)L["InputsTargets", StatsPeriodText.ExerciseYears(_Exercise.Begin, _Exercise.End), _Exercise.Begin.Year == _Exercise.End.Year ? MonthOnly(_Grid[0]) : MonthShort(_Grid[0]), MonthShort(_Grid[^1])]);
            cards.CloseElement();
            cards.OpenElement(18, "div");
            cards.AddAttribute(19, "class", "mi-months");
            foreach (var month in _Grid)
            {
                // One target field for each grid month; edits go through TypeTarget, so each typed
                // month becomes the copy source.
                cards.OpenComponent<BoNumericField<decimal?>>(20);
                cards.AddComponentParameter(21, "Value", _Targets.GetValueOrDefault(month));
                cards.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => TypeTarget(month, value)));
                cards.AddComponentParameter(23, "Label", MonthOnly(month));
                cards.AddComponentParameter(24, "Format", "N0");
                cards.AddComponentParameter(25, "HideSpinButtons", true);
                cards.AddComponentParameter(26, "Adornment", Adornment.End);
                cards.AddComponentParameter(27, "AdornmentText", Currency.Sign);
                cards.AddComponentParameter(28, "Variant", Variant.Outlined);
                cards.AddComponentParameter(29, "Margin", Margin.Dense);
                // Outlines the month being edited so it stands out among the exercise months.
                cards.AddComponentParameter(30, "Class", month == Month ? "mi-current" : null);
                cards.CloseComponent();
            }
            cards.CloseElement();
            cards.OpenElement(31, "div");
            cards.AddAttribute(32, "class", "mi-under");
            // Copy is a computed property, evaluated once here for this render.
            if (Copy is { } copy)
            {
                cards.OpenComponent<MudButton>(33);
                cards.AddComponentParameter(34, "Variant", Variant.Outlined);
                cards.AddComponentParameter(35, "Size", Size.Small);
                cards.AddComponentParameter(36, "StartIcon", Icons.Material.Filled.ContentCopy);
                cards.AddComponentParameter(37, "Disabled", copy.Done);
                cards.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CopyTarget));
                cards.AddAttribute(39, "ChildContent", (RenderFragment)(label => label.AddContent(0, copy.Label)));
                cards.CloseComponent();
            }
            cards.OpenElement(40, "span");
            cards.AddAttribute(41, "class", "mi-total");
            // Sums the targets, treating empty months as 0, and counts the filled months: three
            // months at 10,000 with the rest empty give 30,000 and 3.
            cards.AddContent(42, (string)L["InputsTotal", Amount(_Grid.Sum(month => _Targets.GetValueOrDefault(month) ?? 0), "N0"), _Grid.Count(month => _Targets.GetValueOrDefault(month) is not null)]);
            cards.CloseElement();
            cards.CloseElement();
            // The material cost rate belongs to the shown month, unlike the targets above it.
            cards.AddContent(43, Field("material-cost-rate", L["InputsMaterialCost"], L["InputsOfRevenueHt"], "0.##"));
            cards.CloseElement();

            cards.OpenElement(44, "div");
            cards.AddAttribute(45, "class", "pv-card mi-card");
            cards.OpenElement(46, "div");
            cards.AddAttribute(47, "class", "pv-title");
            cards.AddContent(48, (string)L["InputsCommissions"]);
            cards.CloseElement();
            cards.OpenElement(49, "div");
            cards.AddAttribute(50, "class", "mi-note");
            cards.AddContent(51, (string)L["InputsCommissionsHint"]);
            cards.CloseElement();
            cards.OpenComponent<MudSimpleTable>(52);
            cards.AddComponentParameter(53, "Dense", true);
            cards.AddComponentParameter(54, "Elevation", 0);
            cards.AddComponentParameter(55, "Class", "mi-table mt-2");
            cards.AddAttribute(56, "ChildContent", (RenderFragment)(table =>
            {
                table.OpenElement(0, "thead");
                table.OpenElement(1, "tr");
                table.OpenElement(2, "th");
                table.AddContent(3, (string)L["InputsPaymentType"]);
                table.CloseElement();
                table.OpenElement(4, "th");
                table.AddAttribute(5, "class", "mi-num");
                table.AddContent(6, (string)L["InputsRate"]);
                table.CloseElement();
                table.OpenElement(7, "th");
                table.AddAttribute(8, "class", "mi-num");
                table.AddContent(9, (string)L["InputsFixed"]);
                table.OpenElement(10, "span");
                table.AddAttribute(11, "class", "mi-wide");
                table.AddContent(12, (string)L["InputsPerPayment"]);
                table.CloseElement();
                table.CloseElement();
                table.CloseElement();
                table.CloseElement();
                table.OpenElement(13, "tbody");
                // Each mode gives a row with its rate cell and fixed cell, bound to its two keys
                // in _Values.
                foreach (var (type, label) in _Modes)
                {
                    table.OpenElement(14, "tr");
                    table.OpenElement(15, "td");
                    table.AddContent(16, label);
                    table.CloseElement();
                    table.OpenElement(17, "td");
                    table.AddAttribute(18, "class", "mi-num");
                    table.AddContent(19, Cell(ManagerInputKeys.CommissionRate(type), "%", "0.##"));
                    table.CloseElement();
                    table.OpenElement(20, "td");
                    table.AddAttribute(21, "class", "mi-num");
                    table.AddContent(22, Cell(ManagerInputKeys.CommissionFixed(type), Currency.Sign, "N2"));
                    table.CloseElement();
                    table.CloseElement();
                }
                table.CloseElement();
            }));
            cards.CloseComponent();
            cards.CloseElement();

            cards.OpenElement(57, "div");
            cards.AddAttribute(58, "class", "pv-card mi-card");
            cards.OpenElement(59, "div");
            cards.AddAttribute(60, "class", "pv-title");
            cards.AddContent(61, (string)L["InputsEstablishment"]);
            cards.CloseElement();
            // Surface and seats use the same per-month fields and since lines as the charges.
            cards.AddContent(62, Field("surface", L["InputsSurface"], "m²", "N0"));
            cards.AddContent(63, Field("seats", L["InputsSeats"], L["InputsSeatsUnit"], "N0"));
            cards.OpenElement(64, "div");
            cards.AddAttribute(65, "class", "mi-read");
            cards.OpenElement(66, "span");
            cards.AddContent(67, (string)L["InputsHours"]);
            cards.CloseElement();
            // Pas stockées.
            cards.OpenElement(68, "b");
            // Opening hours always show the not-set text.
            cards.AddAttribute(69, "class", "mi-na");
            cards.AddContent(70, (string)L["InputsNotSet"]);
            cards.CloseElement();
            cards.CloseElement();
            cards.CloseElement();
        };

        /// <summary>
        /// Used for optional lookups: GetService returns null when the role or app profile service
        /// is not registered.
        /// </summary>
        [Inject] private IServiceProvider Services { get; set; } = default!;
        [Inject] private IDialogService DialogService { get; set; } = default!;
        [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
        [Inject] private BusinessEntityApiService BusinessEntityApi { get; set; } = default!;
        [Inject] private ConfigApiService ConfigApi { get; set; } = default!;
        /// <summary>
        /// Read once at initialisation and written by SaveAsync.
        /// </summary>
        [Inject] private IManagerInputsStore Store { get; set; } = default!;
        [Inject] private IStringLocalizer<Resources.StatsText> L { get; set; } = default!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = default!;
    }
}
