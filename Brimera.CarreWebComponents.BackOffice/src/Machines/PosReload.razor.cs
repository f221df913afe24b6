/*
 * Lists the active cash-register machines of the usual device types and lets the user choose which
 * ones get a configuration reload. The user also picks a single after-processing action and a
 * force flag, and the page then sends one broadcast message. LoadAsync fills _Machines and
 * preselects every row. The table and option controls write back into _Selected, _Action and
 * _ForceAction through their change callbacks. Valid reads that shared state, asks for
 * confirmation, builds and sends the message with a retry loop, then clears pending changes and
 * navigates back. _Loading, _LoadError and _Sending drive rendering and make Valid return early.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Brimera.Objects;
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Machines.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using MudBlazor;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

// Diffusion d'un rechargement de config vers les machines caisse : on cible les
// caisses actives des DeviceType usuels, l'action post-traitement (aucun/reboot/arrêt)
// est globale au lot. Message.BuildBroadCastReloadConfigMessage + MessageApi.
[Authorize]
[Route("/settings/pos-reload")]
public class PosReload : ComponentBase
{
    /// <summary>
    /// Order here is the order of the dropdown entries in BuildOptions; each entry's label is
    /// looked up in the localizer by the enum member name, e.g. REBOOT.
    /// </summary>
    private static readonly ETransferConfigActionAfterProcessing[] S_Actions =
    {
        ETransferConfigActionAfterProcessing.STOP,
        ETransferConfigActionAfterProcessing.REBOOT,
        ETransferConfigActionAfterProcessing.NONE,
    };

    /// <summary>
    /// Filtered list from the last successful load; it is both the table's Items and the source for
    /// the names of unselected machines in Valid.
    /// </summary>
    private List<PosMachine> _Machines = new();
    /// <summary>
    /// Rows ticked in the table; replaced wholesale by SelectedItemsChanged, and reset to every
    /// loaded machine on each successful load.
    /// </summary>
    private HashSet<PosMachine> _Selected = new();
    /// <summary>
    /// Batch-wide after-processing action used until the user picks another in the select.
    /// </summary>
    private ETransferConfigActionAfterProcessing _Action = ETransferConfigActionAfterProcessing.STOP;
    private bool _ForceAction;
    /// <summary>
    /// True while the send loop in Valid runs, including while its retry dialog is open; Valid
    /// returns early when set.
    /// </summary>
    private bool _Sending;
    /// <summary>
    /// Starts true so the first render shows the progress bar before the initial load completes.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Null means no error; a failed load stores the API message or an empty string, and either
    /// non-null value switches rendering to the error panel and blocks Valid.
    /// </summary>
    private string? _LoadError;

    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;
    [Inject] private BackOfficeChanges Changes { get; set; } = null!;
    [Inject] private IPosContext PosContext { get; set; } = null!;
    [Inject] private MessageApiService MessageApiService { get; set; } = null!;
    [Inject] private PosMachineApiService PosMachineApiService { get; set; } = null!;
    [Inject] private IStringLocalizer<MachinesText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Initial load; the retry button in BuildLoadError calls the same LoadAsync again.
    /// </summary>
    protected override Task OnInitializedAsync() => LoadAsync();

    private async Task LoadAsync()
    {
        // Reset both flags so a retry shows the progress bar instead of the previous error.
        _Loading = true;
        _LoadError = null;
        var result = await PosMachineApiService.GetPosMachinesApiAsync();
        // The property pattern also treats a null result as a failure, which lands in the else
        // branch with an empty error text.
        if (result is { IsSuccess: true })
        {
            // Machines carry a device type code, so the usual types are reduced to a set of codes
            // for the filter below.
            var usualTypes = DeviceType.UsualDeviceTypes.Select(t => t.Code).ToHashSet();
            // A null Data payload gives an empty list; inactive machines and other device types
            // are dropped.
            _Machines = (result.Data ?? System.Array.Empty<PosMachine>())
                .Where(m => m.IsActive && usualTypes.Contains(m.DeviceType)).ToList();
            // A fresh set holding every machine, so the table starts with all rows ticked and
            // nothing from an earlier load stays selected.
            var all = new HashSet<PosMachine>();
            foreach (var machine in _Machines)
                all.Add(machine);
            _Selected = all;
        }
        else
        {
            // Empty string rather than null keeps the error panel visible even when the API gives
            // no message.
            _LoadError = result?.ErrorMessage ?? string.Empty;
        }
        _Loading = false;
    }

    private async Task Valid()
    {
        // Ignore clicks while sending, while loading, or after a failed load, when _Machines does
        // not hold a current list.
        if (_Sending || _Loading || _LoadError != null)
            return;
        // The server machine name is passed to the message builder; without it the page also shows
        // an error alert above the table.
        if (string.IsNullOrEmpty(PosContext.ServerMachineName))
        {
            Snackbar.Add(L["NoServerMachine"], Severity.Error);
            return;
        }
        var confirm = await DialogService.ShowMessageBoxAsync(L["Confirm"], L["ReloadConfirm"],
            yesText: L["Ok"], cancelText: L["Cancel"]);
        // A null answer (dialog dismissed) counts as a refusal, same as Cancel.
        if (confirm != true)
            return;
        // Sender name: this process's configured machine name, falling back to the server machine
        // name when that is blank.
        var from = string.IsNullOrWhiteSpace(SystemConfig.MachineName)
            ? PosContext.ServerMachineName : SystemConfig.MachineName;
        // Names of machines left unticked: 5 loaded and 3 ticked gives 2 names; all ticked gives
        // an empty list.
        var unknownMachines = _Machines.Where(m => !_Selected.Contains(m)).Select(m => m.Name).ToList();
        var message = Message.BuildBroadCastReloadConfigMessage(
            ETransferConfigDataFlag.CONFIG_DATA_ALL, _Action, _ForceAction,
            PosContext.ServerMachineName, from, SystemConfig.AppName, unknownMachines);
        _Sending = true;
        try
        {
            ApiResult<Message> result;
            // Send, and on failure show the error with Retry and Cancel; only an explicit Retry
            // (true) loops, anything else leaves with the failed result.
            do
            {
                result = await MessageApiService.SendMessageAsync(message);
            } while (!result.IsSuccess &&
                     await DialogService.ShowMessageBoxAsync(L["Error"], result.ErrorMessage ?? string.Empty,
                         L["Retry"], cancelText: L["Cancel"]) == true);
            // On final failure leave without clearing changes or navigating; the finally block
            // still resets _Sending.
            if (!result.IsSuccess)
                return;
        }
        finally
        {
            // Reset whether the send succeeded, failed or threw, so later clicks on Valid are not
            // ignored.
            _Sending = false;
        }
        // Reached only after a successful send: clear pending back-office changes, notify, then
        // leave the page.
        Changes.Clear();
        Snackbar.Add(L["ReloadSent"], Severity.Success);
        await BackOfficeNavigation.BackAsync(Navigation);
    }

    /// <summary>
    /// Sequence numbers are fixed per call site so Blazor's diffing can match frames between
    /// renders; the page title and the app content frame are siblings.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["ReloadTitle"].Value)));
        builder.CloseComponent();
        builder.OpenComponent<AppContent>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(10);
        builder.AddComponentParameter(11, "Title", L["ReloadTitle"].Value);
        builder.AddAttribute(12, "LeftSection", (RenderFragment)(left =>
        {
            left.OpenComponent<HeaderButton>(13);
            left.AddComponentParameter(14, "Icon", Icons.Material.Filled.Close);
            left.AddComponentParameter(15, "Label", L["Cancel"].Value);
            left.AddComponentParameter(16, "OnClick",
                EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
            left.CloseComponent();
        }));
        builder.AddAttribute(17, "RightSection", (RenderFragment)(right =>
        {
            right.OpenComponent<HeaderButton>(18);
            right.AddComponentParameter(19, "Icon", Icons.Material.Filled.Check);
            right.AddComponentParameter(20, "Label", L["Valid"].Value);
            right.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create(this, Valid));
            right.CloseComponent();
        }));
        builder.CloseComponent();

        // Scrollable body: flex 1 1 0 with min-height 0 lets it shrink inside a flex parent so
        // overflow scrolls here rather than on the page.
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "style", "flex: 1 1 0; min-height: 0; overflow-y: auto;");
        // Three exclusive states: loading bar, error panel, or the table with its options.
        if (_Loading)
        {
            builder.OpenComponent<MudProgressLinear>(32);
            builder.AddComponentParameter(33, "Color", Color.Primary);
            builder.AddComponentParameter(34, "Indeterminate", true);
            builder.CloseComponent();
        }
        else if (_LoadError != null)
        {
            builder.OpenComponent<MudStack>(40);
            builder.AddComponentParameter(41, "AlignItems", (AlignItems?)AlignItems.Center);
            builder.AddComponentParameter(42, "Spacing", 4);
            builder.AddComponentParameter(43, "Class", "pa-8");
            builder.AddAttribute(44, "ChildContent", (RenderFragment)BuildLoadError);
            builder.CloseComponent();
        }
        else
        {
            // Shows the same warning Valid reports, while the table and options stay usable.
            if (string.IsNullOrEmpty(PosContext.ServerMachineName))
            {
                builder.OpenComponent<MudAlert>(50);
                builder.AddComponentParameter(51, "Severity", Severity.Error);
                builder.AddComponentParameter(52, "Dense", true);
                builder.AddAttribute(53, "ChildContent",
                    (RenderFragment)(alert => alert.AddContent(54, L["NoServerMachine"].Value)));
                builder.CloseComponent();
            }
            BuildMachineTable(builder);
            BuildOptions(builder);
        }
        builder.CloseElement();
    }

    private void BuildLoadError(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(60);
        builder.AddComponentParameter(61, "Typo", Typo.h6);
        builder.AddComponentParameter(62, "Color", Color.Error);
        builder.AddAttribute(63, "ChildContent",
            (RenderFragment)(text => text.AddContent(64, L["PosUnreachable"].Value)));
        builder.CloseComponent();
        builder.OpenComponent<MudText>(65);
        builder.AddComponentParameter(66, "Typo", Typo.body1);
        // Shows the raw API error text, which may be empty.
        builder.AddAttribute(67, "ChildContent", (RenderFragment)(text => text.AddContent(68, _LoadError)));
        builder.CloseComponent();
        builder.OpenComponent<MudButton>(69);
        builder.AddComponentParameter(70, "Variant", Variant.Filled);
        builder.AddComponentParameter(71, "Color", Color.Primary);
        builder.AddComponentParameter(72, "StartIcon", Icons.Material.Filled.Refresh);
        // Retry reloads in place; LoadAsync resets the flags and the component rerenders once the
        // callback completes.
        builder.AddComponentParameter(73, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
        builder.AddAttribute(74, "ChildContent", (RenderFragment)(text => text.AddContent(75, L["Retry"].Value)));
        builder.CloseComponent();
    }

    private void BuildMachineTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTable<PosMachine>>(80);
        builder.AddComponentParameter(81, "Items", _Machines);
        builder.AddComponentParameter(82, "Dense", true);
        builder.AddComponentParameter(83, "MultiSelection", true);
        builder.AddComponentParameter(84, "RowsPerPage", 0);
        builder.AddComponentParameter(85, "Breakpoint", Breakpoint.None);
        // Two-way selection binding: the table receives the current set and the callback stores
        // whatever set it reports.
        builder.AddComponentParameter(86, "SelectedItems", _Selected);
        builder.AddComponentParameter(87, "SelectedItemsChanged",
            EventCallback.Factory.Create<HashSet<PosMachine>>(this, value => _Selected = value));
        builder.AddAttribute(88, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTh>(89);
            header.AddAttribute(90, "ChildContent", (RenderFragment)(th => th.AddContent(91, L["All"].Value)));
            header.CloseComponent();
        }));
        // A single column holding the machine name, under the header labelled All.
        builder.AddAttribute(92, "RowTemplate", (RenderFragment<PosMachine>)(machine => row =>
        {
            row.OpenComponent<MudTd>(93);
            row.AddAttribute(94, "ChildContent", (RenderFragment)(td => td.AddContent(95, machine.Name)));
            row.CloseComponent();
        }));
        // Shown when the filter left no machines.
        builder.AddAttribute(96, "NoRecordsContent", (RenderFragment)(empty =>
        {
            empty.OpenComponent<MudText>(97);
            empty.AddComponentParameter(98, "Typo", Typo.body2);
            empty.AddAttribute(99, "ChildContent", (RenderFragment)(text => text.AddContent(100, L["NoMachine"].Value)));
            empty.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildOptions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(110);
        builder.AddComponentParameter(111, "Class", "pa-2");
        builder.AddComponentParameter(112, "Style", "max-width: 360px;");
        builder.AddAttribute(113, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudSelect<ETransferConfigActionAfterProcessing>>(114);
            stack.AddComponentParameter(115, "Label", L["ActionAfterReload"].Value);
            stack.AddComponentParameter(116, "Variant", Variant.Outlined);
            stack.AddComponentParameter(117, "Margin", Margin.Dense);
            // The action and the force flag below are bound the same way as the table selection
            // and are read by Valid when the message is built.
            stack.AddComponentParameter(118, "Value", _Action);
            stack.AddComponentParameter(119, "ValueChanged",
                EventCallback.Factory.Create<ETransferConfigActionAfterProcessing>(this, value => _Action = value));
            stack.AddAttribute(120, "ChildContent", (RenderFragment)(items =>
            {
                foreach (var action in S_Actions)
                {
                    // Sequence 121 repeats on each iteration; this is expected because every item
                    // comes from the same call site.
                    items.OpenComponent<MudSelectItem<ETransferConfigActionAfterProcessing>>(121);
                    items.AddComponentParameter(122, "Value", action);
                    items.AddAttribute(123, "ChildContent",
                        (RenderFragment)(text => text.AddContent(124, L[action.ToString()].Value)));
                    items.CloseComponent();
                }
            }));
            stack.CloseComponent();
            stack.OpenComponent<MudSwitch<bool>>(125);
            stack.AddComponentParameter(126, "Label", L["ForceAction"].Value);
            stack.AddComponentParameter(127, "Color", Color.Primary);
            stack.AddComponentParameter(128, "Value", _ForceAction);
            stack.AddComponentParameter(129, "ValueChanged",
                EventCallback.Factory.Create<bool>(this, value => _ForceAction = value));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
