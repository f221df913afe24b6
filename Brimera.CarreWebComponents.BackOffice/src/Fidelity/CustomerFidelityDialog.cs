/*
 * Shows one customer's fidelity options in a MudBlazor dialog built in code rather than Razor
 * markup, and lets users who reach the Manager role add or remove points, close or cancel an
 * option. OnInitializedAsync resolves the user's role and login, caches program names, then calls
 * LoadAsync to fetch the options. Each action runs the same way: a prompt dialog, then an API call
 * through RunAsync. On success RunAsync shows a snackbar and reloads the list; on failure it
 * stores a message shown above the table. The shared _Busy flag stops a second action from
 * starting and disables every button until the current action finishes.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Fidelity.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Fidelity
{
    [Authorize]
    public class CustomerFidelityDialog : ComponentBase
    {
        /// <summary>
        /// Null when the component is rendered outside a MudBlazor dialog, which is why Close uses
        /// a null-conditional call.
        /// </summary>
        [CascadingParameter] private IMudDialogInstance? MudDialog { get; set; }
        /// <summary>
        /// Used only to look up IBackOfficeRole as an optional service; if none is registered,
        /// _UserLogin stays null and the management column is hidden.
        /// </summary>
        [Inject] private IServiceProvider Services { get; set; } = default!;
        [Inject] private ISnackbar Snackbar { get; set; } = default!;
        [Inject] private IDialogService DialogService { get; set; } = default!;
        [Inject] private IPosContext PosContext { get; set; } = default!;
        [Inject] private CustomerOptionApiService CustomerOptionApi { get; set; } = default!;
        [Inject] private IStringLocalizer<FidelityText> L { get; set; } = default!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

        /// <summary>
        /// Sent as the login filter of every options request; EditorRequired only produces a build
        /// warning, so an empty value still reaches the API.
        /// </summary>
        [Parameter, EditorRequired] public string CustomerLogin { get; set; } = string.Empty;
        [Parameter] public string Title { get; set; } = string.Empty;

        /// <summary>
        /// Replaced as a whole on each successful load; a failed reload keeps the previous array,
        /// but _Error then hides the table.
        /// </summary>
        private CustomerOption[] _Options = Array.Empty<CustomerOption>();
        /// <summary>
        /// Maps OptionForCustomerId to a display name; it stays empty if the program lookup fails,
        /// and ProgramName then falls back to the option reference.
        /// </summary>
        private Dictionary<Guid, string> _ProgramNames = new();
        /// <summary>
        /// Starts true so the first render, which happens before OnInitializedAsync completes,
        /// shows the progress bar instead of an empty table.
        /// </summary>
        private bool _Loading = true;
        private bool _Busy;
        /// <summary>
        /// Read by both BuildHeader and BuildRow, so the extra header cell and the extra row cell
        /// always appear together and the columns stay aligned.
        /// </summary>
        private bool _CanManage;
        private string? _UserLogin;
        /// <summary>
        /// A load failure: replaces the whole table with a warning.
        /// </summary>
        private string? _Error;
        /// <summary>
        /// An action failure: shown as a dismissible alert above the table, without hiding it.
        /// </summary>
        private string? _ActionError;

        /// <summary>
        /// Opens the dialog with an empty title, because the visible title comes from the Title
        /// parameter rendered in TitleContent. It awaits the dialog's result, so the returned task
        /// completes only once the dialog is closed; the result itself is discarded.
        /// </summary>
        public static async Task ShowAsync(IDialogService dialogService, string customerLogin, string title)
        {
            DialogParameters<CustomerFidelityDialog> parameters = new()
            {
                { x => x.CustomerLogin, customerLogin },
                { x => x.Title, title }
            };

            DialogResult? result = await (await dialogService.ShowAsync<CustomerFidelityDialog>(string.Empty, parameters,
                new DialogOptions { MaxWidth = MaxWidth.ExtraExtraLarge, FullWidth = true, CloseButton = true, CloseOnEscapeKey = true })).Result;
        }

        protected override async Task OnInitializedAsync()
        {
            if (Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role)
            {
                _UserLogin = await role.GetUserLoginAsync();
                // Management also requires a non-blank login, because every action sends
                // _UserLogin as the operator of the change.
                _CanManage = await role.ReachesAsync("Manager") && !string.IsNullOrWhiteSpace(_UserLogin);
            }

            // Program names are fetched only once per dialog; reloads after actions do not refresh
            // them.
            ApiResult<OptionForCustomer[]> programs = await CustomerOptionApi.GetOptionForCustomersApiAsync();

            if (programs?.IsSuccess is true && programs.Data is not null)
            {
                // Blank names are dropped, and duplicate ids keep their first name: entries (id A,
                // "Gold") and (id A, "Silver") give A → "Gold", so ToDictionary never sees a
                // duplicate key.
                _ProgramNames = programs.Data
                    .Where(p => !string.IsNullOrWhiteSpace(p.Name))
                    .GroupBy(p => p.OptionForCustomerId)
                    .ToDictionary(g => g.Key, g => g.First().Name);
            }

            await LoadAsync();
        }

        /// <summary>
        /// Fetches options whose status lies between Wanted and Obsolete. The finally block clears
        /// _Loading even when the call throws; the exception still propagates to the caller.
        /// </summary>
        private async Task LoadAsync()
        {
            _Loading = true;

            try
            {
                ApiResult<CustomerOption[]> result = await CustomerOptionApi.GetCustomerOptionsByLoginApiAsync(new CustomerOptionsByLoginRequest
                {
                    CustomerLogin = CustomerLogin,
                    MinStatus = ECustomerOptionStatus.Wanted,
                    MaxStatus = ECustomerOptionStatus.Obsolete
                });

                if (result.IsSuccess is true && result.Data is not null)
                {
                    _Options = result.Data;
                    _Error = null;
                }
                else
                {
                    _Error = L.ApiErrorText(result.ErrorMessage);
                }
            }
            finally
            {
                _Loading = false;
            }
        }

        /// <summary>
        /// Relies on the enum's declared order: only total-point programs whose status is at or
        /// before Starting can have points changed.
        /// </summary>
        private static bool CanChangePoints(CustomerOption option)
        {
            return option.IsTotalPointFidelityType && option.OptionStatus <= ECustomerOptionStatus.Starting;
        }

        /// <summary>
        /// Closing applies only to programs that are not total-point, and only while their status
        /// is before Canceled in the enum order.
        /// </summary>
        private static bool CanClose(CustomerOption option)
        {
            return option.IsTotalPointFidelityType is false && option.OptionStatus < ECustomerOptionStatus.Canceled;
        }

        /// <summary>
        /// Any option still before Canceled can be cancelled, whatever its type, so every open row
        /// gets a Cancel button.
        /// </summary>
        private static bool CanCancel(CustomerOption option)
        {
            return option.OptionStatus < ECustomerOptionStatus.Canceled;
        }

        private string ProgramName(CustomerOption option)
        {
            return _ProgramNames.TryGetValue(option.OptionId, out string? name) ? name : option.Reference;
        }

        /// <summary>
        /// The date is always shown as dd/MM/yyyy, whatever the culture; a null date renders a
        /// greyed "not applicable" label. The sequence numbers belong to this fragment's own
        /// builder, so they do not clash with the caller's.
        /// </summary>
        private RenderFragment DateCell(DateTime? date)
        {
            return builder =>
            {
                if (date is DateTime value)
                {
                    builder.AddContent(0, value.ToString("dd/MM/yyyy"));
                    return;
                }

                builder.OpenElement(1, "span");
                builder.AddAttribute(2, "class", "mud-text-disabled");
                builder.AddContent(3, L["NotApplicable"].Value);
                builder.CloseElement();
            };
        }

        /// <summary>
        /// CancelAsync and CloseAsync differ only in their labels and endpoint. UserLogin is
        /// non-blank here because the buttons are rendered only when _CanManage is true, and that
        /// requires a login.
        /// </summary>
        private Task CancelAsync(CustomerOption option)
        {
            return WithCommentAsync(option, L["Cancel"], L["Canceled"], comment =>
                CustomerOptionApi.CancelCustomerOptionApiAsync(new CancelCustomerOptionRequest
                {
                    CustomerOptionId = option.CustomerOptionId,
                    CustomerOptionComment = comment,
                    UserLogin = _UserLogin ?? string.Empty,
                    PosMachineName = PosContext.ServerMachineName
                }));
        }

        private Task CloseAsync(CustomerOption option)
        {
            return WithCommentAsync(option, L["CloseOption"], L["Closed"], comment =>
                CustomerOptionApi.CloseCustomerOptionApiAsync(new CloseCustomerOptionRequest
                {
                    CustomerOptionId = option.CustomerOptionId,
                    CustomerOptionComment = comment,
                    UserLogin = _UserLogin ?? string.Empty,
                    PosMachineName = PosContext.ServerMachineName
                }));
        }

        /// <summary>
        /// A null comment means the prompt was dismissed and nothing is sent. Any non-null text,
        /// including an empty string, is submitted. The _Busy guard drops clicks that arrive while
        /// another action is still awaiting its prompt or its API call.
        /// </summary>
        private async Task WithCommentAsync(CustomerOption option, string action, string done,
            Func<string, Task<ApiResult<CustomerOptionResult>>> call)
        {
            if (_Busy)
                return;

            _Busy = true;

            try
            {
                string? comment = await TextPromptDialog.AskAsync(DialogService, L["CommentTitle", action, ProgramName(option)], L["Comment"], string.Empty);

                if (comment is not null)
                    await RunAsync(() => call(comment), done);
            }
            finally
            {
                // Cleared in finally, so a failed or thrown call does not leave the buttons
                // disabled for good.
                _Busy = false;
            }
        }

        /// <summary>
        /// Sign is +1 or -1 and sets both the entry name and the sign of the quantity. The title is
        /// built before _Busy is set, but the _Busy check comes first, so a rejected click does no
        /// work.
        /// </summary>
        private async Task ChangePointsAsync(CustomerOption option, int sign)
        {
            if (_Busy)
                return;

            LocalizedString title = L[sign > 0 ? "AddPointsTitle" : "RemovePointsTitle", ProgramName(option)];
            _Busy = true;

            try
            {
                decimal? points = await NumberPromptDialog.AskAsync(DialogService, title, true);

                // Rejects null, zero and negative input, so the direction comes from the button
                // pressed and never from the number typed.
                if (points is not > 0)
                    return;

                // Example: entering 2.5 from the remove button gives Qty = (double)(-1 × 2.5) =
                // -2.5. The entry's Date is the server's local time.
                await RunAsync(() => CustomerOptionApi.AddFidPointOperationApiAsync(new FidPointOperationRequest
                {
                    CustomerOptionId = option.CustomerOptionId,
                    FidelityProgramDataItemToAdd = new FidelityProgramDataItem
                    {
                        Date = DateTime.Now,
                        Name = sign > 0 ? "AJOUT" : "RETRAIT",
                        Qty = (double)(sign * points.Value)
                    },
                    UserLogin = _UserLogin ?? string.Empty,
                    PosMachineName = PosContext.ServerMachineName
                }), L["PointsChanged"]);
            }
            finally
            {
                _Busy = false;
            }
        }

        /// <summary>
        /// Clears the previous action error before calling. Success requires both IsSuccess and a
        /// returned CustomerOption; a successful call without that option is reported as not found
        /// and no reload happens.
        /// </summary>
        private async Task RunAsync(Func<Task<ApiResult<CustomerOptionResult>>> call, string done)
        {
            _ActionError = null;
            ApiResult<CustomerOptionResult> result = await call();

            if (result?.IsSuccess is true && result.Data?.CustomerOption is not null)
            {
                Snackbar.Add(done, Severity.Success);
                await LoadAsync();
            }
            else
            {
                _ActionError = result.IsSuccess is true ? L["NotFound"] : L.ApiErrorText(result.ErrorMessage);
            }
        }

        private void Close()
        {
            MudDialog?.Close();
        }

        /// <summary>
        /// Sequence numbers must stay literal constants per source position so Blazor's diffing can
        /// match frames; they increase across the nested fragments and should not be computed at
        /// runtime.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddComponentParameter(1, "ContentClass", "pa-2");
            builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
            {
                title.OpenComponent<MudText>(3);
                title.AddComponentParameter(4, "Typo", Typo.h6);
                title.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, Title)));
                title.CloseComponent();
            }));
            // Passing the method rather than a prebuilt fragment means the body is rebuilt on
            // every render from the current field values.
            builder.AddAttribute(7, "DialogContent", (RenderFragment)BuildContent);
            builder.AddAttribute(125, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(126);
                actions.AddComponentParameter(127, "Color", Color.Primary);
                // Disabled while an action runs, so the dialog cannot be closed in the middle of a
                // prompt or API call.
                actions.AddComponentParameter(128, "Disabled", _Busy);
                actions.AddComponentParameter(129, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
                actions.AddAttribute(130, "ChildContent", (RenderFragment)(text => text.AddContent(131, L["Close"].Value)));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The order matters: the action error is shown even while loading, then the progress bar
        /// or load warning returns early, and only after that is the table rendered.
        /// </summary>
        private void BuildContent(RenderTreeBuilder content)
        {
            if (_ActionError != null)
            {
                content.OpenComponent<MudAlert>(8);
                content.AddComponentParameter(9, "Severity", Severity.Error);
                content.AddComponentParameter(10, "Dense", true);
                content.AddComponentParameter(11, "Class", "mb-2");
                content.AddComponentParameter(12, "ShowCloseIcon", true);
                // Creating the callback with this as receiver makes the component re-render after
                // clearing the error, which removes the alert.
                content.AddComponentParameter(13, "CloseIconClicked", EventCallback.Factory.Create<MudAlert>(this, () => _ActionError = null));
                content.AddAttribute(14, "ChildContent", (RenderFragment)(text => text.AddContent(15, _ActionError)));
                content.CloseComponent();
            }

            if (_Loading)
            {
                content.OpenComponent<MudProgressLinear>(16);
                content.AddComponentParameter(17, "Color", Color.Primary);
                content.AddComponentParameter(18, "Indeterminate", true);
                content.CloseComponent();
                return;
            }

            if (_Error != null)
            {
                content.OpenComponent<MudAlert>(19);
                content.AddComponentParameter(20, "Severity", Severity.Warning);
                content.AddComponentParameter(21, "Dense", true);
                content.AddAttribute(22, "ChildContent", (RenderFragment)(text => text.AddContent(23, _Error)));
                content.CloseComponent();
                return;
            }

            content.OpenComponent<MudTable<CustomerOption>>(24);
            content.AddComponentParameter(25, "Items", _Options);
            content.AddComponentParameter(26, "Dense", true);
            content.AddComponentParameter(27, "Elevation", 0);
            content.AddComponentParameter(28, "RowsPerPage", 0);
            // Below the Sm breakpoint the table stacks its cells, and each cell's DataLabel then
            // labels the value.
            content.AddComponentParameter(29, "Breakpoint", Breakpoint.Sm);
            content.AddAttribute(30, "HeaderContent", (RenderFragment)BuildHeader);
            content.AddAttribute(56, "RowTemplate", (RenderFragment<CustomerOption>)BuildRow);
            content.AddAttribute(119, "NoRecordsContent", (RenderFragment)(empty =>
            {
                empty.OpenComponent<MudText>(120);
                empty.AddComponentParameter(121, "Typo", Typo.button);
                empty.AddComponentParameter(122, "Class", "mud-text-disabled");
                empty.AddAttribute(123, "ChildContent", (RenderFragment)(text => text.AddContent(124, L["NoOptions"].Value)));
                empty.CloseComponent();
            }));
            content.CloseComponent();
        }

        /// <summary>
        /// The header cells follow the same column order as the cells built in BuildRow; the
        /// unlabeled last header exists only to sit above the action buttons.
        /// </summary>
        private void BuildHeader(RenderTreeBuilder header)
        {
            header.OpenComponent<MudTh>(31);
            header.AddAttribute(32, "ChildContent", (RenderFragment)(text => text.AddContent(33, L["Reference"].Value)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(35);
            header.AddAttribute(36, "ChildContent", (RenderFragment)(text => text.AddContent(37, L["Program"].Value)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(39);
            header.AddAttribute(40, "ChildContent", (RenderFragment)(text => text.AddContent(41, L["Status"].Value)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(43);
            header.AddAttribute(44, "ChildContent", (RenderFragment)(text => text.AddContent(45, L["Start"].Value)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(47);
            header.AddAttribute(48, "ChildContent", (RenderFragment)(text => text.AddContent(49, L["End"].Value)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(51);
            header.AddComponentParameter(52, "Class", "text-right");
            header.AddAttribute(53, "ChildContent", (RenderFragment)(text => text.AddContent(54, L["Value"].Value)));
            header.CloseComponent();

            if (_CanManage)
            {
                header.OpenComponent<MudTh>(55);
                header.CloseComponent();
            }
        }

        /// <summary>
        /// The returned fragment captures this row's option, so each row's cells and buttons act on
        /// their own option.
        /// </summary>
        private RenderFragment BuildRow(CustomerOption context)
        {
            return row =>
            {
                row.OpenComponent<MudTd>(57);
                row.AddComponentParameter(58, "DataLabel", L["Reference"].Value);
                row.AddAttribute(59, "ChildContent", (RenderFragment)(cell => cell.AddContent(60, context.Reference)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(62);
                row.AddComponentParameter(63, "DataLabel", L["Program"].Value);
                row.AddAttribute(64, "ChildContent", (RenderFragment)(cell => cell.AddContent(65, ProgramName(context))));
                row.CloseComponent();

                row.OpenComponent<MudTd>(67);
                row.AddComponentParameter(68, "DataLabel", L["Status"].Value);
                // The resource key comes from the enum name, for example StatusStarting; if the
                // key is missing, the localizer shows the key name itself.
                row.AddAttribute(69, "ChildContent", (RenderFragment)(cell => cell.AddContent(70, L[$"Status{context.OptionStatus}"].Value)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(72);
                row.AddComponentParameter(73, "DataLabel", L["Start"].Value);
                // The start column prefers the start date and falls back to the creation date.
                row.AddAttribute(74, "ChildContent", (RenderFragment)(cell =>
                    cell.AddContent(75, DateCell(context.StartedDate ?? context.NewDate))));
                row.CloseComponent();

                row.OpenComponent<MudTd>(77);
                row.AddComponentParameter(78, "DataLabel", L["End"].Value);
                // The end column shows the first date set, checked in this order: closed,
                // canceled, obsoleted, then extended end.
                row.AddAttribute(79, "ChildContent", (RenderFragment)(cell =>
                    cell.AddContent(80, DateCell(context.ClosedDate ?? context.CanceledDate ?? context.ObsoletedDate ?? context.ExtendEndDate))));
                row.CloseComponent();

                row.OpenComponent<MudTd>(82);
                row.AddComponentParameter(83, "DataLabel", L["Value"].Value);
                row.AddComponentParameter(84, "Class", "text-right");
                row.AddAttribute(85, "ChildContent", (RenderFragment)(cell =>
                {
                    // DisplayValue wins when present; otherwise ExtendValue is formatted with at
                    // most two decimals, so 12.5 → "12.5", 3.456 → "3.46" and 4 → "4", using the
                    // current culture's decimal separator.
                    string? value = context.DisplayValue ?? context.ExtendValue?.ToString("0.##");

                    if (value != null)
                    {
                        cell.AddContent(86, value);
                        return;
                    }

                    cell.OpenElement(87, "span");
                    cell.AddAttribute(88, "class", "mud-text-disabled");
                    cell.AddContent(89, L["NotApplicable"].Value);
                    cell.CloseElement();
                }));
                row.CloseComponent();

                if (_CanManage)
                {
                    row.OpenComponent<MudTd>(90);
                    row.AddComponentParameter(91, "Class", "text-right text-nowrap");
                    row.AddAttribute(92, "ChildContent", (RenderFragment)(cell => BuildActions(cell, context)));
                    row.CloseComponent();
                }
            };
        }

        /// <summary>
        /// Which buttons appear depends on the predicates: a total-point option at or before
        /// Starting gets Add, Remove and Cancel; any other option before Canceled gets Close and
        /// Cancel. Because async EventCallbacks re-render when the handler first yields, the
        /// _Busy-disabled state shows while a prompt is open.
        /// </summary>
        private void BuildActions(RenderTreeBuilder cell, CustomerOption context)
        {
            if (CanChangePoints(context))
            {
                cell.OpenComponent<MudButton>(93);
                cell.AddComponentParameter(94, "Size", Size.Small);
                cell.AddComponentParameter(95, "Disabled", _Busy);
                cell.AddComponentParameter(96, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangePointsAsync(context, 1)));
                cell.AddAttribute(97, "ChildContent", (RenderFragment)(text => text.AddContent(98, L["AddPoints"].Value)));
                cell.CloseComponent();

                cell.OpenComponent<MudButton>(100);
                cell.AddComponentParameter(101, "Size", Size.Small);
                cell.AddComponentParameter(102, "Disabled", _Busy);
                cell.AddComponentParameter(103, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangePointsAsync(context, -1)));
                cell.AddAttribute(104, "ChildContent", (RenderFragment)(text => text.AddContent(105, L["RemovePoints"].Value)));
                cell.CloseComponent();
            }

            if (CanClose(context))
            {
                cell.OpenComponent<MudButton>(106);
                cell.AddComponentParameter(107, "Size", Size.Small);
                cell.AddComponentParameter(108, "Disabled", _Busy);
                cell.AddComponentParameter(109, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CloseAsync(context)));
                cell.AddAttribute(110, "ChildContent", (RenderFragment)(text => text.AddContent(111, L["CloseOption"].Value)));
                cell.CloseComponent();
            }

            if (CanCancel(context))
            {
                cell.OpenComponent<MudButton>(112);
                cell.AddComponentParameter(113, "Size", Size.Small);
                cell.AddComponentParameter(114, "Color", Color.Error);
                cell.AddComponentParameter(115, "Disabled", _Busy);
                cell.AddComponentParameter(116, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CancelAsync(context)));
                cell.AddAttribute(117, "ChildContent", (RenderFragment)(text => text.AddContent(118, L["Cancel"].Value)));
                cell.CloseComponent();
            }
        }
    }
}
