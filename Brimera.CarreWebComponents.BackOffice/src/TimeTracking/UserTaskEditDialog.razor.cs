/*
 * Edits one time-tracking task in a MudBlazor dialog that is built directly from a render tree.
 * OnInitialized splits the task's begin and end DateTime values into separate date and time
 * fields. The pickers write back into those fields, and the Begin, End and Duration properties
 * recombine them on every render. Validate and Delete both go through SaveAsync, which writes into
 * Item, calls the task API, and then either closes the dialog with Item or restores Item's earlier
 * values. Callers use OpenAsync, which turns the dialog result into the saved task or null.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Text;

namespace Brimera.CarreWebComponents.BackOffice.TimeTracking
{
    /// <summary>
    /// Boîte de saisie/correction du temps d'un employé (UserTask) : choix de l'employé,
    /// dates/heures de début et de fin, taux horaire et commentaire. En cas d'échec de
    /// l'enregistrement, le message renvoyé par l'API est affiché tel quel.
    /// Le temps est porté par deux champs distincts — date (sélecteur de jour) et heure
    /// (sélecteur horaire) — combinés en un unique <see cref="DateTime"/> à
    /// l'enregistrement : jamais de date et d'heure en un seul composant, et un changement du
    /// jour d'arrivée n'affecte pas l'heure de départ (et inversement).
    /// </summary>
    [Authorize]
    public class UserTaskEditDialog : ComponentBase
    {
        /// <summary>
        /// Supplied by the enclosing MudDialog host. SaveAsync closes through it with the edited
        /// task, and CancelAsync cancels through it.
        /// </summary>
        [CascadingParameter]
        private MudBlazor.IMudDialogInstance MudDialog { get; set; } = default!;

        /// <summary>Élément édité — modifié directement (puis enregistré).</summary>
        [Parameter][EditorRequired] public UserTask Item { get; set; } = default!;

        /// <summary>
        /// True pour une tâche en cours d'ajout : ni suppression ni justificatif, et l'annulation
        /// demande toujours confirmation.
        /// </summary>
        [Parameter] public bool IsAdding { get; set; }

        /// <summary>Titre affiché en tête de la boîte.</summary>
        [Parameter] public string Title { get; set; } = string.Empty;

        /// <summary>Employés proposés, chargés par la page appelante.</summary>
        [Parameter] public IReadOnlyList<User> Users { get; set; } = Array.Empty<User>();

        /// <summary>
        /// Shows validation warnings and the API's error message after a failed save.
        /// </summary>
        [Inject] private ISnackbar Snackbar { get; set; } = default!;
        /// <summary>
        /// Used for the delete and cancel confirmation boxes, and passed on to the proof dialog.
        /// </summary>
        [Inject] private IDialogService DialogService { get; set; } = default!;
        /// <summary>
        /// Persists the task. Both saving and deleting send the whole Item through the same save
        /// call.
        /// </summary>
        [Inject] private UserTaskApiService UserTaskApiService { get; set; } = default!;
        [Inject] private IStringLocalizer<Resources.TimeTrackingText> L { get; set; } = default!;
        /// <summary>
        /// Formats the rate changes in the change log and the estimated cost in the content area.
        /// </summary>
        [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

        // Champs éditables — portent chacun une date OU une heure, jamais les deux.
        private string? _Login;
        /// <summary>
        /// Holds only a day, because OnInitialized stores Item.BeginDate.Date. A picker change
        /// replaces the day but leaves _Arrival untouched.
        /// </summary>
        private DateTime? _BeginDate;
        /// <summary>
        /// Time of day added to _BeginDate to form Begin. A null value here makes Begin, Duration
        /// and the cost display null.
        /// </summary>
        private TimeSpan? _Arrival;
        /// <summary>
        /// Null when the task had no end date, or until the user picks one. End then falls back to
        /// _BeginDate.
        /// </summary>
        private DateTime? _EndDate;
        private TimeSpan? _Departure;
        private decimal? _HourlyRate;
        private string? _Comment;
        /// <summary>
        /// True only while the API call in SaveAsync is pending. It disables Delete, Cancel and
        /// Valid so a second click cannot start another save.
        /// </summary>
        private bool _Saving = false;

        /// <summary>Heures d'arrivée et de départ combinées à leurs dates respectives.</summary>
        private DateTime? Begin => _BeginDate?.Date + _Arrival;
        // La date de fin suit celle d'arrivée tant qu'elle n'a pas été ajustée indépendamment.
        private DateTime? End => (_EndDate ?? _BeginDate)?.Date + _Departure;
        // Durée calculée à l'affichage — jamais stockée, et nulle tant que l'heure de fin
        // précède l'heure d'arrivée (fin non renseignée ou encore antérieure au début).
        private TimeSpan? Duration
        {
            get
            {
                // Lifted DateTime subtraction gives null as soon as either side is null, so a
                // missing arrival or departure shows as "—".
                var duration = End - Begin;
                // Example: arrival 08:30 and departure 17:15 with no end date give 8:45. Arrival
                // 22:00 and departure 02:00 on the same day give minus 20 hours, so the result is
                // null until the end date is moved to the next day.
                return duration is { } d && d >= TimeSpan.Zero ? d : null;
            }
        }

        /// <summary>
        /// Copies Item into the editable fields once. All later edits touch only those fields, and
        /// Item stays as it was until SaveAsync writes to it.
        /// </summary>
        protected override void OnInitialized()
        {
            // Each DateTime is split into its date part and its TimeOfDay, so the day pickers and
            // time pickers can change independently.
            _Login = Item.AffectedUserLogin;
            _BeginDate = Item.BeginDate.Date;
            _Arrival = Item.BeginDate.TimeOfDay;
            _EndDate = Item.EndDate?.Date;
            // With no end date on the task, both end fields start as null, and the user must at
            // least enter a departure time before saving.
            _Departure = Item.EndDate?.TimeOfDay;
            _HourlyRate = Item.HourlyRate;
            _Comment = Item.Comment;
        }

        /// <summary>
        /// Handler for the employee select list, used only when a Users list is available. The
        /// free-text employee field sets _Login directly and leaves the rate alone.
        /// </summary>
        private void SelectUser(string login)
        {
            // The rate suggestion below overwrites any rate already typed for the previous
            // employee. It uses the first planning entry of the user whose Login matches, and ends
            // as null when that user or the user's planning data is missing.
            _Login = login;
            // Proposer le taux horaire prévu au planning pour cet employé.
            _HourlyRate = Users.FirstOrDefault(u => u.Login == login)?.UserPlanning?.PlanningEntries?.Select(e => e.HourlyRate).FirstOrDefault();
        }

        /// <summary>
        /// Lignes du log des changements (texte seul, daté à l'enregistrement), calculé à la
        /// demande depuis l'original pour coller au contenu réellement validé par l'utilisateur.
        /// </summary>
        private string Changes()
        {
            // Changes compares Item, which is still untouched at this point, with the edited
            // fields. It must therefore run before SaveAsync applies the fields to Item, or every
            // comparison would find equal values and nothing would be logged.
            var log = new StringBuilder();
            AddChange("Employé", Item.AffectedUserLogin, _Login);
            // Dates and times are compared as formatted text, so a change below the minute or in
            // an unlogged part of a DateTime adds no line.
            AddChange("Date de début", Item.BeginDate.ToString("dd/MM/yyyy"), Begin?.ToString("dd/MM/yyyy"));
            AddChange("Heure de début", Item.BeginDate.ToString(@"HH\hmm"), Begin?.ToString(@"HH\hmm"));
            AddChange("Date de fin", Item.EndDate?.ToString("dd/MM/yyyy") ?? "--", End?.ToString("dd/MM/yyyy"));
            AddChange("Heure de fin", Item.EndDate?.ToString(@"HH\hmm") ?? "--", End?.ToString(@"HH\hmm"));
            // Both rates are formatted with the establishment currency, with null shown as zero. A
            // change from null to 0 therefore logs nothing.
            AddChange("Taux horaire", Currency.Format(Item.HourlyRate ?? 0), Currency.Format(_HourlyRate ?? 0));
            AddChange("Commentaire", Item.Comment ?? string.Empty, _Comment ?? string.Empty);
            return log.ToString();

            // Ajoute une ligne au log si la valeur a changé.
            void AddChange(string label, string? oldValue, string? newValue)
            {
                // Plain string comparison with ordinal semantics. Example: rate 12 changed to 14
                // appends "[timestamp] Taux horaire: 12 → 14" in Currency's format, with the time
                // taken when Changes runs.
                if (oldValue != newValue)
                    log.AppendLine($"[{DateTime.Now:dd/MM/yyyy HH:mm:ss}] {label}: {oldValue} → {newValue}");
            }
        }

        /// <summary>
        /// Checks run in order: employee, begin, end, and then order. The first failure shows a
        /// warning and stops, so Item is never touched on invalid input.
        /// </summary>
        private async Task ValidAsync()
        {
            if (string.IsNullOrWhiteSpace(_Login))
            {
                Snackbar.Add(L["BeginRequired"], Severity.Warning);
                return;
            }
            // The pattern binds non-null Begin and End values into locals. The save callback then
            // uses exactly the values that were checked.
            if (Begin is not { } begin)
            {
                Snackbar.Add(L["BeginRequired"], Severity.Warning);
                return;
            }
            if (End is not { } end)
            {
                Snackbar.Add(L["EndRequired"], Severity.Warning);
                return;
            }
            // Equal begin and end pass this check, so a zero-length task can be saved. Duration
            // shows 0 for such a task.
            if (end < begin)
            {
                Snackbar.Add(L["EndBeforeBegin"], Severity.Warning);
                return;
            }
            // The change log is captured here, before SaveAsync runs apply, because Changes reads
            // the original values from Item.
            var changes = Changes();
            await SaveAsync(task =>
            {
                task.AffectedUserLogin = _Login;
                task.BeginDate = begin;
                task.EndDate = end;
                // A missing rate is saved as zero, because Item.HourlyRate receives a plain
                // decimal here.
                task.HourlyRate = _HourlyRate ?? 0;
                task.Comment = _Comment;
                // Every validated task is stored with status Done, whatever its status was on
                // opening.
                task.TaskStatus = EUserTaskStatus.Done;
                // New change lines are appended to any existing AdditionalInfo and separated by
                // one newline. TrimEnd drops the final AppendLine break. With no changes,
                // AdditionalInfo keeps its current value.
                task.AdditionalInfo = string.IsNullOrEmpty(changes) ? task.AdditionalInfo
                    : task.AdditionalInfo + (string.IsNullOrEmpty(task.AdditionalInfo) ? string.Empty : "\n") + changes.TrimEnd();
            });
        }

        private async Task DeleteAsync()
        {
            // ShowMessageBoxAsync returns a nullable bool. Only an explicit yes deletes the task,
            // and closing the box in any other way keeps it.
            var confirm = await DialogService.ShowMessageBoxAsync(L["Delete"], L["DeleteConfirm"], yesText: L["Delete"], cancelText: L["Cancel"]);
            // Deletion is a save with status Deleted. The dialog then closes with Ok(Item), so
            // callers learn of the deletion from TaskStatus rather than from a null result.
            if (confirm == true)
                await SaveAsync(task => task.TaskStatus = EUserTaskStatus.Deleted);
        }

        /// <summary>
        /// Applique les modifications à l'élément et ferme en renvoyant le résultat ; reviennent
        /// à l'état initial en cas d'erreur du service.
        /// </summary>
        private async Task SaveAsync(Action<UserTask> apply)
        {
            // Snapshot of every property that a validate or delete callback can write. A property
            // written by apply but missing from this tuple would not be rolled back on failure.
            var original = (Item.AffectedUserLogin, Item.BeginDate, Item.EndDate, Item.HourlyRate, Item.Comment, Item.TaskStatus, Item.AdditionalInfo);
            // Item is the caller's own UserTask instance, since OpenAsync hands the same object
            // in, so these edits show in the caller's object at once.
            apply(Item);
            _Saving = true;
            // Blazor renders when the click handler first yields at this await, so the buttons
            // appear disabled while the API call is pending.
            var result = await UserTaskApiService.SaveUserTaskApiAsync(Item);
            _Saving = false;
            if (result.IsSuccess)
            {
                // On success, the dialog result carries the same Item instance, now holding the
                // saved values.
                MudDialog.Close(DialogResult.Ok(Item));
                return;
            }
            (Item.AffectedUserLogin, Item.BeginDate, Item.EndDate, Item.HourlyRate, Item.Comment, Item.TaskStatus, Item.AdditionalInfo) = original;
            Snackbar.Add($"{L["Error"]} : {result.ErrorMessage}", Severity.Error);
        }

        /// <summary>Annule la saisie, après confirmation si l'élément a été modifié ou est en cours d'ajout.</summary>
        private async Task CancelAsync()
        {
            // && binds tighter than ||, and evaluation short-circuits. An unchanged, existing task
            // closes at once, while for a new or edited task the confirmation box decides.
            var confirm = !IsAdding && string.IsNullOrEmpty(Changes())
                || await DialogService.ShowMessageBoxAsync(L["Cancel"], L["CancelConfirm"], yesText: L["Yes"], cancelText: L["No"]) == true;
            if (confirm == true)
                MudDialog.Cancel();
        }

        /// <summary>
        /// Entry point for callers. The result is the saved or deleted UserTask, or null when the
        /// user cancels.
        /// </summary>
        public static async Task<UserTask?> OpenAsync(IDialogService dialogService,string title, UserTask task, IReadOnlyList<User> users, bool isAdding = false)
        {
            var parameters = new DialogParameters<UserTaskEditDialog>
            {
                { x => x.Item, task },
                { x => x.Title, title },
                { x => x.IsAdding, isAdding },
                { x => x.Users, users }
            };
            // Backdrop clicks and Escape cannot close the dialog, so every close goes through the
            // buttons and CancelAsync's confirmation.
            var options = new DialogOptions { MaxWidth = MaxWidth.Medium, FullWidth = true, BackdropClick = false, CloseOnEscapeKey = false };
            var dialogref = await dialogService.ShowAsync<UserTaskEditDialog>(title, parameters, options);
            var result = await dialogref.Result;
            // A cancelled dialog or a null result both give null. A successful save or delete
            // returns the task carried by Ok(Item).
            return result is not null && !result.Canceled ? result.Data as UserTask : null;
        }

        /// <summary>
        /// SVG path markup passed as StartIcon to the action buttons below.
        /// </summary>
        private const string DeleteIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";
        private const string ProofIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 1L3 5v6c0 5.55 3.84 10.74 9 12 5.16-1.26 9-6.45 9-12V5l-9-4zm-2 16l-4-4 1.41-1.41L10 14.17l6.59-6.59L18 9l-8 8z\"/>";
        private const string ValidIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>";
        /// <summary>
        /// Equal-width digits keep the duration and cost figures from shifting sideways as their
        /// values change.
        /// </summary>
        private const string TabularNumsStyle = "font-variant-numeric: tabular-nums;";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor's diffing can match the same frame
            // from one render to the next.
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
            {
                title.OpenComponent<MudText>(2);
                title.AddComponentParameter(3, "Typo", Typo.h6);
                title.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(5, Title)));
                title.CloseComponent();
            }));
            // Content and actions are separate render fragments, rebuilt on each render from the
            // current field values.
            builder.AddAttribute(6, "DialogContent", (RenderFragment)BuildContent);
            builder.AddAttribute(7, "DialogActions", (RenderFragment)BuildActions);
            builder.CloseComponent();
        }

        private void BuildContent(RenderTreeBuilder content)
        {
            content.OpenComponent<MudStack>(0);
            content.AddComponentParameter(1, "Spacing", 2);
            content.AddAttribute(2, "ChildContent", (RenderFragment)(stack =>
            {
                // A free-text employee field is used for anonymous tasks or when no users were
                // supplied. Otherwise a select list restricted to the given users is shown. The
                // two branches use separate sequence ranges, 10s and 20s.
                if (Item.IsAnonymous || Users.Count == 0)
                {
                    stack.OpenComponent<MudTextField<string>>(10);
                    stack.AddComponentParameter(11, "Label", L["Employee"].Value);
                    stack.AddComponentParameter(12, "Variant", Variant.Outlined);
                    stack.AddComponentParameter(13, "Margin", Margin.Dense);
                    stack.AddComponentParameter(14, "Value", _Login);
                    // Typing here only sets the login. The hourly rate suggestion applies only to
                    // the select list.
                    stack.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Login = value));
                    stack.CloseComponent();
                }
                else
                {
                    stack.OpenComponent<MudSelect<string>>(20);
                    stack.AddComponentParameter(21, "Value", _Login);
                    stack.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string>(this, SelectUser));
                    stack.AddComponentParameter(23, "Label", L["Employee"].Value);
                    stack.AddComponentParameter(24, "Variant", Variant.Outlined);
                    stack.AddComponentParameter(25, "Margin", Margin.Dense);
                    stack.AddAttribute(26, "ChildContent", (RenderFragment)(items =>
                    {
                        // Options are sorted by login. A login missing from Users, such as that of
                        // a departed employee, has no matching option in the list.
                        foreach (var user in Users.OrderBy(u => u.Login))
                        {
                            items.OpenComponent<MudSelectItem<string>>(27);
                            items.AddComponentParameter(28, "Value", user.Login);
                            items.AddAttribute(29, "ChildContent", (RenderFragment)(item => item.AddContent(30, user.Login)));
                            items.CloseComponent();
                        }
                    }));
                    stack.CloseComponent();
                }

                stack.OpenComponent<MudText>(40);
                stack.AddComponentParameter(41, "Typo", Typo.subtitle2);
                stack.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddContent(43, L["ServicePeriod"].Value)));
                stack.CloseComponent();

                stack.OpenComponent<MudGrid>(50);
                stack.AddComponentParameter(51, "Spacing", 2);
                stack.AddAttribute(52, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(60);
                    grid.AddComponentParameter(61, "xs", 6);
                    grid.AddAttribute(62, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudDatePicker>(63);
                        cell.AddComponentParameter(64, "Label", L["ServiceBegin"].Value);
                        cell.AddComponentParameter(65, "Variant", Variant.Outlined);
                        cell.AddComponentParameter(66, "Margin", Margin.Dense);
                        cell.AddComponentParameter(67, "Date", _BeginDate);
                        // Changing the begin day also moves End while _EndDate is still null,
                        // because End falls back to the begin day.
                        cell.AddComponentParameter(68, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => _BeginDate = value));
                        cell.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(70);
                    grid.AddComponentParameter(71, "xs", 6);
                    grid.AddAttribute(72, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudTimePicker>(73);
                        cell.AddComponentParameter(74, "Label", L["Begin"].Value);
                        cell.AddComponentParameter(75, "Variant", Variant.Outlined);
                        cell.AddComponentParameter(76, "Margin", Margin.Dense);
                        cell.AddComponentParameter(77, "Time", _Arrival);
                        cell.AddComponentParameter(78, "TimeChanged", EventCallback.Factory.Create<TimeSpan?>(this, value => _Arrival = value));
                        cell.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(80);
                    grid.AddComponentParameter(81, "xs", 6);
                    grid.AddAttribute(82, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudDatePicker>(83);
                        cell.AddComponentParameter(84, "Label", L["ServiceEnd"].Value);
                        cell.AddComponentParameter(85, "Variant", Variant.Outlined);
                        cell.AddComponentParameter(86, "Margin", Margin.Dense);
                        cell.AddComponentParameter(87, "Date", _EndDate);
                        // Once picked, the end day stays independent of later begin-day changes.
                        // Clearing it with null restores the fallback to the begin day.
                        cell.AddComponentParameter(88, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => _EndDate = value));
                        cell.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(90);
                    grid.AddComponentParameter(91, "xs", 6);
                    grid.AddAttribute(92, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudTimePicker>(93);
                        cell.AddComponentParameter(94, "Label", L["End"].Value);
                        cell.AddComponentParameter(95, "Variant", Variant.Outlined);
                        cell.AddComponentParameter(96, "Margin", Margin.Dense);
                        cell.AddComponentParameter(97, "Time", _Departure);
                        cell.AddComponentParameter(98, "TimeChanged", EventCallback.Factory.Create<TimeSpan?>(this, value => _Departure = value));
                        cell.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                stack.CloseComponent();

                // Min 0 and the F2 format apply to the input itself. The cost display further down
                // still ignores a rate of zero or null.
                stack.OpenComponent<NumberField<decimal?>>(100);
                stack.AddComponentParameter(101, "Label", L["HourlyRate"].Value);
                stack.AddComponentParameter(102, "InvalidText", L["InvalidNumber"].Value);
                stack.AddComponentParameter(103, "Format", "F2");
                stack.AddComponentParameter(104, "Min", (decimal?)0m);
                stack.AddComponentParameter(105, "Variant", Variant.Outlined);
                stack.AddComponentParameter(106, "Margin", Margin.Dense);
                stack.AddComponentParameter(107, "Value", _HourlyRate);
                stack.AddComponentParameter(108, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => _HourlyRate = value));
                stack.CloseComponent();

                stack.OpenComponent<MudTextField<string>>(110);
                stack.AddComponentParameter(111, "Label", L["Comment"].Value);
                stack.AddComponentParameter(112, "Lines", 2);
                stack.AddComponentParameter(113, "Variant", Variant.Outlined);
                stack.AddComponentParameter(114, "Margin", Margin.Dense);
                stack.AddComponentParameter(115, "Value", _Comment);
                stack.AddComponentParameter(116, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Comment = value));
                stack.CloseComponent();

                stack.OpenElement(120, "div");
                stack.AddAttribute(121, "class", "d-flex");

                stack.OpenElement(122, "div");
                stack.AddAttribute(123, "class", "mr-8");
                stack.OpenComponent<MudText>(124);
                stack.AddComponentParameter(125, "Typo", Typo.caption);
                stack.AddComponentParameter(126, "Color", Color.Secondary);
                stack.AddAttribute(127, "ChildContent", (RenderFragment)(text => text.AddContent(128, L["Duration"].Value)));
                stack.CloseComponent();
                stack.OpenComponent<MudText>(129);
                stack.AddComponentParameter(130, "Typo", Typo.h6);
                stack.AddComponentParameter(131, "Style", TabularNumsStyle);
                stack.AddAttribute(132, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(133, Duration is { } duration ? UserTaskSummary.FormatDuration(duration, false) : "—")));
                stack.CloseComponent();
                stack.CloseElement();

                stack.OpenElement(140, "div");
                stack.OpenComponent<MudText>(141);
                stack.AddComponentParameter(142, "Typo", Typo.caption);
                stack.AddComponentParameter(143, "Color", Color.Secondary);
                stack.AddAttribute(144, "ChildContent", (RenderFragment)(text => text.AddContent(145, L["EstimatedCost"].Value)));
                stack.CloseComponent();
                stack.OpenComponent<MudText>(146);
                stack.AddComponentParameter(147, "Typo", Typo.h6);
                stack.AddComponentParameter(148, "Style", TabularNumsStyle);
                stack.AddAttribute(149, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(150, Duration is { } duration && _HourlyRate > 0
                        ? Currency.Format((decimal)duration.TotalHours * _HourlyRate.Value)
                        : "—")));
                stack.CloseComponent();
                stack.CloseElement();

                stack.CloseElement();
            }));
            content.CloseComponent();
        }

        private void BuildActions(RenderTreeBuilder actions)
        {
            // Delete and proof exist only for a saved task, so a task being added can only be
            // validated or cancelled.
            if (!IsAdding)
            {
                actions.OpenComponent<MudButton>(0);
                actions.AddComponentParameter(1, "Color", Color.Error);
                actions.AddComponentParameter(2, "StartIcon", DeleteIcon);
                actions.AddComponentParameter(3, "Disabled", _Saving);
                actions.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteAsync));
                actions.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, L["Delete"].Value)));
                actions.CloseComponent();

                actions.OpenComponent<MudButton>(10);
                actions.AddComponentParameter(11, "StartIcon", ProofIcon);
                actions.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => UserTaskProofDialog.OpenAsync(DialogService, Item, L["ProofTitle"])));
                // mr-auto pushes the later buttons to the far end, leaving Delete and Proof on one
                // side and Cancel and Valid on the other.
                actions.AddComponentParameter(13, "Class", "mr-auto");
                actions.AddAttribute(14, "ChildContent", (RenderFragment)(text => text.AddContent(15, L["Proof"].Value)));
                actions.CloseComponent();
            }

            actions.OpenComponent<MudButton>(20);
            actions.AddComponentParameter(21, "Disabled", _Saving);
            actions.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelAsync));
            actions.AddAttribute(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, L["Cancel"].Value)));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(30);
            actions.AddComponentParameter(31, "Color", Color.Primary);
            actions.AddComponentParameter(32, "Variant", Variant.Filled);
            actions.AddComponentParameter(33, "StartIcon", ValidIcon);
            actions.AddComponentParameter(34, "Disabled", _Saving);
            // Valid runs ValidAsync, which checks the fields before anything is written to Item.
            actions.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidAsync));
            actions.AddAttribute(36, "ChildContent", (RenderFragment)(text => text.AddContent(37, L["Valid"].Value)));
            actions.CloseComponent();
        }
    }
}
