/*
 * Loads, edits and saves one system configuration item, either globally or for one selected POS
 * machine, and wraps caller-supplied editing content around a manager built from the loaded state.
 * On init it checks the scope and the admin role. LoadAsync then picks the target machine, and
 * LoadStateAsync reads the state and turns it into a manager through Create. A string snapshot of
 * the status and the two config strings is taken after each load and save, so going back or
 * switching machines saves only when the values differ. A failed save asks through a yes/no dialog
 * whether to retry. The render tree shows exactly one body: scope notice, admin-only warning,
 * error panel with retry, progress bar, or the child content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

/// <summary>
/// Cadre d'un paramètrage par machine : la machine est un paramètre du cadre (valeur globale Guid.Empty).
/// L'admin choisit la machine cible (liste des machines du fonds de commerce) ; un poste standard
/// est borné à sa propre machine (son nom DNS). Lecture/écriture via
/// <see cref="SystemConfigurationStateApiService"/>.
/// </summary>
[Authorize]
public class MachineSettingsFrame<TManager> : ComponentBase
    where TManager : SystemConfigurationStateManager
{
    /// <summary>
    /// SVG path markup used only as the Icon or StartIcon of the header buttons and the retry
    /// button.
    /// </summary>
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string ValidateIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>";
    private const string RetryIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";

    /// <summary>
    /// Used as a service locator for optional services (IMachineSettingsHost, IBackOfficeRole);
    /// GetService yields null when one is not registered, and each caller handles that case.
    /// </summary>
    [Inject] private IServiceProvider Services { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;
    [Inject] private IPosContext PosContext { get; set; } = null!;
    [Inject] private SystemConfigurationStateApiService ConfigApi { get; set; } = null!;
    [Inject] private PosMachineApiService PosMachineApi { get; set; } = null!;
    [Inject] private IStringLocalizer<DevicesText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Définition de la fonctionnalité.</summary>
    [Parameter, EditorRequired] public SystemConfigurationItem Item { get; set; } = null!;

    /// <summary>Titre affiché dans le header et l'onglet.</summary>
    [Parameter, EditorRequired] public string Title { get; set; } = string.Empty;

    /// <summary>Fabrique du gestionnaire à partir de l'état lu.</summary>
    [Parameter, EditorRequired] public Func<SystemConfigurationState, TManager> Create { get; set; } = null!;

    /// <summary>
    /// Rendered with the current manager, only once a manager exists and no read or save is in
    /// progress.
    /// </summary>
    [Parameter, EditorRequired] public RenderFragment<TManager> ChildContent { get; set; } = null!;

    /// <summary>
    /// BeforeSave runs after the change check and before Synchronize and the API call, so its edits
    /// are saved but cannot by themselves trigger a save; AfterSave runs only after a successful
    /// save.
    /// </summary>
    [Parameter] public Action<TManager>? BeforeSave { get; set; }
    [Parameter] public Action? AfterSave { get; set; }
    /// <summary>
    /// When true, a Validate button appears, leaving or switching machines never saves, and
    /// Validate saves even without changes.
    /// </summary>
    [Parameter] public bool SaveOnValidate { get; set; }

    /// <summary>
    /// Global items use PosMachineId Guid.Empty and never load the machine list.
    /// </summary>
    private bool IsGlobal => Item.IsGlobalConfiguration;

    /// <summary>Hôte "paramétrage machine" (absent pour un scope global ou hors shell).</summary>
    private IMachineSettingsHost? Host => Services.GetService(typeof(IMachineSettingsHost)) as IMachineSettingsHost;

    /// <summary>Le scope machine utilise le backOffice (paramétrage par poste) : un poste PosStandard
    /// borné ne le voit pas.</summary>
    private bool IsAllowed => IsGlobal || Host is not null && Host.AllowsMachineSettings;

    /// <summary>
    /// True when the host allows machine settings and gives a non-empty MachineName; the picker is
    /// then hidden and the target is fixed to the machine with that name.
    /// </summary>
    private bool IsOwnMachine => !IsGlobal && Host is { AllowsMachineSettings: true, MachineName.Length: > 0 };

    /// <summary>
    /// Activated and active machines ordered by PosMachineIndex; feeds the picker and NameOf, and
    /// stays empty for global items.
    /// </summary>
    private List<PosMachine> _Machines = new();
    private Guid _MachineId = Guid.Empty;
    private TManager? _Manager;
    private bool _Busy;
    /// <summary>
    /// null means the role was never checked (scope not allowed); false shows the admin-only
    /// warning.
    /// </summary>
    private bool? _IsAdmin;
    /// <summary>
    /// Any non-null value switches the body to the error panel.
    /// </summary>
    private string? _Error;
    /// <summary>
    /// Last loaded or saved values in the form produced by Snapshot().
    /// </summary>
    private string _Snapshot = string.Empty;

    /// <summary>
    /// An id not in the list, such as Guid.Empty, shows as an empty string in the picker.
    /// </summary>
    private string NameOf(Guid machineId) => _Machines.FirstOrDefault(m => m.PosMachineId == machineId)?.Name ?? string.Empty;

    protected override async Task OnInitializedAsync()
    {
        // Utilisateur non habilité au scope machine : rien à lire (pas d'appel inutile).
        if (!IsAllowed)
        {
            return;
        }
        // When no IBackOfficeRole is registered the result is false, not null, so the admin-only
        // warning is shown.
        _IsAdmin = Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role && await role.IsAdminAsync();
        // Passes the admin outcome for PosParameterManagement with the access label; the save path
        // passes true with its own label.
        Services.ObservePermission(UserPermission.PosParameterManagement, _IsAdmin == true, "MachineSettings.Access");
        if (_IsAdmin == true)
        {
            await LoadAsync();
        }
    }

    private async Task LoadAsync()
    {
        // Cleared first so that a retry from the error panel starts from a clean state.
        _Error = null;
        if (IsGlobal)
        {
            await LoadStateAsync();
            return;
        }

        // Administrateur : liste des machines ; poste PosServer (PosMachine.Name = nom réseau) :
        // machine par défaut ; poste standard : sa propre machine (paramétrage machine externe).
        var machines = await PosMachineApi.GetPosMachinesApiAsync();
        if (!machines.IsSuccess)
        {
            _Error = machines.ErrorMessage;
            return;
        }
        // A null Data is treated as an empty list; inactive or non-activated machines are never
        // offered.
        _Machines = (machines.Data ?? []).Where(m => m.IsActivated && m.IsActive).OrderBy(m => m.PosMachineIndex).ToList();

        if (IsOwnMachine)
        {
            // Names are compared without regard to case, so "POS01" matches "pos01"; no match is
            // reported as an error instead of falling back to another machine.
            var own = _Machines.FirstOrDefault(m => string.Equals(m.Name, Host!.MachineName, StringComparison.OrdinalIgnoreCase));
            if (own is null)
            {
                _Error = L["OwnMachineNotFound"];
                return;
            }
            _MachineId = own.PosMachineId;
        }
        else
        {
            // Fallback order: the machine named like the server machine, else the first one by
            // PosMachineIndex, else Guid.Empty when the list is empty.
            _MachineId = _Machines.FirstOrDefault(m => string.Equals(m.Name, PosContext.ServerMachineName, StringComparison.OrdinalIgnoreCase))?.PosMachineId
                         ?? _Machines.FirstOrDefault()?.PosMachineId ?? Guid.Empty;
        }
        await LoadStateAsync();
    }

    private async Task LoadStateAsync()
    {
        // While _Busy is set, the body shows the progress bar and the picker and Validate are
        // disabled.
        _Busy = true;
        SystemConfigurationState? state = IsGlobal ? await ReadGlobalAsync() : await ReadMachineAsync();
        _Busy = false;
        // On failure the read already set _Error and the manager is left unchanged; after a
        // machine change it is null, so the error panel shows.
        if (state is null)
        {
            return;
        }
        _Manager = Create(state);
        // Taken right after creation, so only edits made from now on count as a change.
        _Snapshot = Snapshot();
    }

    private async Task<SystemConfigurationState?> ReadGlobalAsync()
    {
        var result = await ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(Item.Code);
        // An error message of exactly "404" is not treated as an error: a fresh state carrying the
        // item code is used, and saving it creates the entry.
        if (!result.IsSuccess && result.ErrorMessage != "404")
        {
            _Error = result.ErrorMessage;
            return null;
        }
        var state = result.Data ?? new SystemConfigurationState { SystemConfigurationItemCode = Item.Code };
        // Forces the global scope marker whatever the API returned.
        state.PosMachineId = Guid.Empty;
        return state;
    }

    private async Task<SystemConfigurationState?> ReadMachineAsync()
    {
        var result = await ConfigApi.GetPosMachineSystemConfigurationStatesApiAsync(_MachineId);
        if (!result.IsSuccess)
        {
            _Error = result.ErrorMessage;
            return null;
        }
        // The machine's states are fetched in bulk and filtered by item code; an item missing for
        // that machine yields a fresh state.
        var state = (result.Data ?? []).FirstOrDefault(s => s.SystemConfigurationItemCode == Item.Code)
                    ?? new SystemConfigurationState { SystemConfigurationItemCode = Item.Code };
        // Stamped with the selected machine so that the save targets it.
        state.PosMachineId = _MachineId;
        return state;
    }

    private string Snapshot()
    {
        // Synchronize is called before the state is read; only the status and the two config
        // strings are compared, so changes to other fields do not count.
        _Manager!.Synchronize();
        var s = _Manager.SystemConfigurationState;
        // For example status S with ope "a" and tech "b" gives "S|a|b".
        return $"{s.SystemConfigurationStatus}|{s.OpeConfig}|{s.TechConfig}";
    }

    /// <summary>Flèche retour du header.</summary>
    private async Task BackAsync()
    {
        // With SaveOnValidate the back arrow leaves without saving; otherwise it leaves only when
        // the save was not needed, succeeded, or the user answered No.
        if (SaveOnValidate || await SaveIfChangedAsync())
        {
            await BackOfficeNavigation.BackAsync(Navigation);
        }
    }

    /// <summary>Bouton "Valider" : sauvegarde si modifié, puis le cadre se ferme.</summary>
    private async Task ValidateAsync()
    {
        // force: true saves even when the snapshot is unchanged; a dismissed error dialog keeps
        // the frame open.
        if (await SaveIfChangedAsync(force: true))
        {
            await BackOfficeNavigation.BackAsync(Navigation);
        }
    }

    private async Task ChangeMachineAsync(Guid machineId)
    {
        // Selecting the current machine does nothing; in autosave mode a save that the user
        // dismisses keeps the previous machine selected.
        if (machineId == _MachineId || (!SaveOnValidate && !await SaveIfChangedAsync()))
        {
            return;
        }
        _MachineId = machineId;
        // Clearing the manager shows the progress bar and disables Validate until the new
        // machine's state is loaded.
        _Manager = null;
        await LoadStateAsync();
    }

    /// <summary>Sauvegarde si les valeurs ont changé (ou forcée par "Valider"). Renvoie false si
    /// l'enregistrement échoue et que la fenêtre de confirmation est fermée sans réponse.</summary>
    private async Task<bool> SaveIfChangedAsync(bool force = false)
    {
        // Returns true without calling the API when nothing is loaded or, unless forced, nothing
        // changed.
        if (_Manager is null || (!force && Snapshot() == _Snapshot))
        {
            return true;
        }
        // Passes true here with the save label, since this point is only reachable by an admin.
        Services.ObservePermission(UserPermission.PosParameterManagement, true, "MachineSettings.Save");
        BeforeSave?.Invoke(_Manager);
        _Manager.Synchronize();
        _Busy = true;
        try
        {
            // The loop exits on success or on a null result; each failure shows the dialog before
            // trying again.
            ApiResult<SystemConfigurationState> result;
            // Échec : fenêtre de confirmation ; "Oui" retente, "Non" abandonne l'enregistrement,
            // sans réponse on reste dans le cadre avec le manager tel quel.
            while ((result = await ConfigApi.SaveSystemConfigurationStateApiAsync(_Manager.SystemConfigurationState)) is not null
                   && !result.IsSuccess)
            {
                // Yes repeats the save; No returns true so the caller goes on and the save is
                // dropped; closing the dialog returns false so the caller stays put.
                bool? retry = await DialogService.ShowMessageBoxAsync(L["SaveError"], L["RetrySave", result.ErrorMessage ?? string.Empty], yesText: L["Yes"], noText: L["No"]);
                if (retry != true)
                {
                    return retry == false;
                }
            }
        }
        finally
        {
            // Cleared in finally so the body and buttons are enabled again after an abandon, a
            // dismissal or an exception.
            _Busy = false;
        }
        // Re-taken after success so an immediate back or machine change does not save again.
        _Snapshot = Snapshot();
        AfterSave?.Invoke();
        return true;
    }

    /// <summary>
    /// Sequence numbers are fixed literals, one per call site; the per-machine loop reuses 24–27
    /// for each item.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<PageTitle>(0);
        __builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Title)));
        __builder.CloseComponent();

        __builder.OpenComponent<AppContent>(3);
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<PageHeader>(5);
            content.AddComponentParameter(6, "Title", Title);
            content.AddAttribute(7, "LeftSection", (RenderFragment)(left =>
            {
                left.OpenComponent<HeaderButton>(8);
                left.AddComponentParameter(9, "Icon", BackIcon);
                left.AddComponentParameter(10, "Label", (string)L["Back"]);
                left.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create(this, BackAsync));
                left.CloseComponent();
            }));
            content.AddAttribute(12, "RightSection", (RenderFragment)(right =>
            {
                // The picker appears only when machines were loaded and the frame is not bound to
                // its own machine, which hides it for global items.
                if (_Machines.Count > 0 && !IsOwnMachine)
                {
                    right.OpenComponent<MudSelect<Guid>>(13);
                    right.AddComponentParameter(14, "Value", _MachineId);
                    right.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<Guid>(this, ChangeMachineAsync));
                    right.AddComponentParameter(16, "Label", (string)L["Machine"]);
                    right.AddComponentParameter(17, "Disabled", _Busy);
                    right.AddComponentParameter(18, "ToStringFunc", (Func<Guid, string>)NameOf);
                    right.AddComponentParameter(19, "Variant", Variant.Outlined);
                    right.AddComponentParameter(20, "Margin", Margin.Dense);
                    right.AddComponentParameter(21, "Dense", true);
                    right.AddComponentParameter(22, "Style", "min-width: 200px;");
                    right.AddAttribute(23, "ChildContent", (RenderFragment)(items =>
                    {
                        foreach (var machine in _Machines)
                        {
                            items.OpenComponent<MudSelectItem<Guid>>(24);
                            items.AddComponentParameter(25, "Value", machine.PosMachineId);
                            items.AddAttribute(26, "ChildContent", (RenderFragment)(item => item.AddContent(27, machine.Name)));
                            items.CloseComponent();
                        }
                    }));
                    right.CloseComponent();
                }
                // Bouton "Valider" : enregistre (si modifié) puis ferme le cadre.
                if (SaveOnValidate && IsAllowed)
                {
                    right.OpenComponent<HeaderButton>(28);
                    right.AddComponentParameter(29, "Icon", ValidateIcon);
                    right.AddComponentParameter(30, "Label", (string)L["Validate"]);
                    right.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create(this, ValidateAsync));
                    // Validate stays disabled until a manager exists and while a read or save is
                    // running.
                    right.AddComponentParameter(32, "Disabled", _Manager is null || _Busy);
                    right.CloseComponent();
                }
            }));
            content.CloseComponent();

            // Bodies are chosen in priority order: scope, admin role, error, loading, content.
            if (!IsAllowed)
            {
                content.OpenComponent<MudAlert>(33);
                content.AddComponentParameter(34, "Severity", Severity.Info);
                content.AddComponentParameter(35, "Class", "ma-4");
                content.AddAttribute(36, "ChildContent", (RenderFragment)(text => text.AddContent(37, (string)L["MachineScope"])));
                content.CloseComponent();
            }
            else if (_IsAdmin == false)
            {
                content.OpenComponent<MudAlert>(38);
                content.AddComponentParameter(39, "Severity", Severity.Warning);
                content.AddComponentParameter(40, "Class", "ma-4");
                content.AddAttribute(41, "ChildContent", (RenderFragment)(text => text.AddContent(42, (string)L["AdminOnly"])));
                content.CloseComponent();
            }
            else if (_Error is not null)
            {
                content.OpenComponent<MudStack>(43);
                content.AddComponentParameter(44, "AlignItems", (AlignItems?)AlignItems.Center);
                content.AddComponentParameter(45, "Spacing", 4);
                content.AddComponentParameter(46, "Class", "pa-8");
                content.AddAttribute(47, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<MudText>(48);
                    stack.AddComponentParameter(49, "Typo", Typo.h6);
                    stack.AddComponentParameter(50, "Color", Color.Error);
                    stack.AddAttribute(51, "ChildContent", (RenderFragment)(text => text.AddContent(52, (string)L["PosUnreachable"])));
                    stack.CloseComponent();

                    stack.OpenComponent<MudText>(53);
                    stack.AddComponentParameter(54, "Typo", Typo.body1);
                    stack.AddAttribute(55, "ChildContent", (RenderFragment)(text => text.AddContent(56, _Error)));
                    stack.CloseComponent();

                    stack.OpenComponent<MudButton>(57);
                    stack.AddComponentParameter(58, "Variant", Variant.Filled);
                    stack.AddComponentParameter(59, "Color", Color.Primary);
                    stack.AddComponentParameter(60, "StartIcon", RetryIcon);
                    // Retry runs the whole LoadAsync again, including the machine list for machine
                    // scope.
                    stack.AddComponentParameter(61, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
                    stack.AddAttribute(62, "ChildContent", (RenderFragment)(text => text.AddContent(63, (string)L["Retry"])));
                    stack.CloseComponent();
                }));
                content.CloseComponent();
            }
            else if (_Manager is null || _Busy)
            {
                content.OpenComponent<MudProgressLinear>(64);
                content.AddComponentParameter(65, "Color", Color.Primary);
                content.AddComponentParameter(66, "Indeterminate", true);
                content.CloseComponent();
            }
            else
            {
                // Padding de la page : horizontal réduit autour du contenu + barre de défilement si nécessaire.
                content.OpenElement(67, "div");
                content.AddAttribute(68, "class", "pa-3");
                // Side padding is max(12px, 50% − 450px), which keeps content in a centered 900px
                // column; at 1400px width each side gets 250px, and below 924px it stays at 12px.
                content.AddAttribute(69, "style", "flex: 1 1 0; min-height: 0; overflow-y: auto; padding-left: max(12px, calc(50% - 450px)); padding-right: max(12px, calc(50% - 450px));");
                content.AddContent(70, ChildContent(_Manager));
                content.CloseElement();
            }
        }));
        __builder.CloseComponent();
    }
}
