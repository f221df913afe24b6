/*
 * Renders the back-office page that lists remote devices of one device type, where an
 * administrator can switch each device on or off and edit its zone. OnInitializedAsync first
 * resolves the admin role. Only for administrators, it then loads every POS machine into
 * _Machines. The Remotes and Zones properties derive the visible cards and the zone suggestions
 * from that list on each access. BuildRenderTree lays out the title, the app shell and
 * BuildContent, which shows a warning, a progress bar, a load error or the card list depending on
 * _IsAdmin and _Error. Each edit changes the in-memory machine first and sends a scoped update; if
 * the save fails, the old value is put back and a snackbar is shown.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Machines.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Licences;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

[Authorize]
[Route("/settings/remotes")]
public class RemoteList : ComponentBase
{
    /// <summary>
    /// SVG path markup passed as Icon parameters below: BackIcon to the back button, the checked
    /// and unchecked pair to the show-all menu item according to _ShowAll, and RemoteIcon to the
    /// empty-list component.
    /// </summary>
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string CheckedIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.11 0 2-.9 2-2V5c0-1.1-.89-2-2-2zm-9 14l-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";
    private const string UncheckedIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m0-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2z\"/>";
    private const string RemoteIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M15 9H9c-.55 0-1 .45-1 1v12c0 .55.45 1 1 1h6c.55 0 1-.45 1-1V10c0-.55-.45-1-1-1zm-1 12h-4V11h4v10z\"/><circle cx=\"12\" cy=\"13\" r=\"1\"/><path d=\"M7.05 6.05l1.41 1.41C9.37 6.56 10.62 6 12 6s2.63.56 3.54 1.46l1.41-1.41C15.68 4.78 13.930 4 12 4s-3.68.78-4.95 2.05zM12 0C8.96 0 6.21 1.23 4.22 3.22l1.41 1.41C7.26 3.01 9.51 2 12 2s4.74 1.01 6.36 2.64l1.41-1.41C17.79 1.23 15.04 0 12 0z\"/>";

    [Inject] IServiceProvider Services { get; set; } = null!;
    [Inject] IDialogService DialogService { get; set; } = null!;
    [Inject] ISnackbar Snackbar { get; set; } = null!;
    [Inject] NavigationOrchestratorService Navigation { get; set; } = null!;
    [Inject] PosMachineApiService PosMachineApi { get; set; } = null!;
    [Inject] IStringLocalizer<MachinesText> L { get; set; } = null!;
    [Inject] EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Every machine returned by the API, sorted by name; it stays empty for non-administrators and
    /// when loading fails.
    /// </summary>
    private List<PosMachine> _Machines = [];
    /// <summary>
    /// When true, Remotes also includes deactivated devices; the options menu item flips it.
    /// </summary>
    private bool _ShowAll;
    /// <summary>
    /// Null until OnInitializedAsync has resolved the role, and BuildContent shows that state as a
    /// progress bar; false yields the admin-only warning.
    /// </summary>
    private bool? _IsAdmin;
    /// <summary>
    /// Holds the API error message when loading fails; once it is non-null, BuildContent shows it
    /// and skips the list.
    /// </summary>
    private string? _Error;

    /// <summary>
    /// Recomputed on every access, so a change to _ShowAll or to a device's IsActive shows on the
    /// next render. It keeps only devices with the TC_360_640 type code and drops inactive ones
    /// unless _ShowAll is set.
    /// </summary>
    private List<PosMachine> Remotes => _Machines
        .Where(m => m.DeviceType == DeviceType.TC_360_640.Code && (_ShowAll || m.IsActive))
        .ToList();

    // Existing zones offered as suggestions when assigning one to a device,
    // gathered from every loaded device, activated or deactivated.
    private IReadOnlyList<string> Zones =>
        [.. _Machines
            .Select(m => m.Area)
            .Where(zone => !string.IsNullOrWhiteSpace(zone))
            .Distinct()
            .Order()];

    protected override async Task OnInitializedAsync()
    {
        // GetService returns null when no IBackOfficeRole is registered, and the user is then
        // treated as not an administrator.
        var role = Services.GetService(typeof(IBackOfficeRole)) as IBackOfficeRole;
        _IsAdmin = role != null && await role.IsAdminAsync();
        // Runs before the early return, so the access check is also reported for
        // non-administrators, with their actual admin result.
        Services.ObservePermission(UserPermission.BackOfficeBasic, _IsAdmin.GetValueOrDefault(), "Remotes.Access");
        if (!_IsAdmin.GetValueOrDefault()) return;

        var result = await PosMachineApi.GetPosMachinesApiAsync();
        if (result.IsSuccess)
            _Machines = (result.Data ?? Array.Empty<PosMachine>()).OrderBy(m => m.Name).ToList();
        else
            _Error = result.ErrorMessage;
    }

    private string LicenceText(PosMachine machine)
    {
        // A device with no licence key gets the not-requested text; any other device gets the
        // obtained text, with the end date from LicenceEnd when one is available.
        if (string.IsNullOrEmpty(machine.LicenceKey)) return L["LicenceNotRequestedShort"];

        var end = LicenceEnd(machine);
        // LicenceEnd returns an empty string when the key cannot be read, and that case falls back
        // to the obtained text without a date.
        return string.IsNullOrEmpty(end) ? L["LicenceObtainedShort"] : L["LicenceObtainedUntil", end];
    }

    private string LicenceEnd(PosMachine machine)
    {
        try
        {
            var reader = new LicenceReader(machine.LicenceKey);
            // DateTime.MaxValue marks a licence with no end and is shown as the localized
            // permanent text; any other end date is formatted day/month/year.
            return reader.EndDate == DateTime.MaxValue ? L["Permanent"] : reader.EndDate.ToString("dd/MM/yyyy");
        }
        catch (Exception) { return string.Empty; }
    }

    private async Task SetActiveAsync(PosMachine machine, bool active)
    {
        var message = L[active ? "ActivateConfirm" : "DeactivateConfirm", machine.Name];
        // Any result other than a confirmed dialog, including cancel or a dismissed dialog that
        // yields null, leaves the device unchanged.
        if (await DialogService.ShowMessageBoxAsync(L["Confirm"], message, yesText: L["Ok"], cancelText: L["Cancel"]) != true) return;

        Services.ObservePermission(UserPermission.BackOfficeBasic, true, "Remote.SetActive");
        // The local model changes before the save, so the card shows the new state at once.
        machine.IsActive = active;

        // Toggling an already-saved record is a flag-only change, use the
        // detached path so concurrent edits (serial, zone) are not overwritten.
        var result = await PosMachineApi.UpdatePosMachineApiAsync(machine, current => current.IsActive = active);
        if (!result.IsSuccess)
        {
            // Restores the previous state. The badge passes !row.IsActive, so a device that was
            // active (true) is sent false and is set back to true here when the save fails.
            machine.IsActive = !active;
            Snackbar.Add(L["SaveFailed", machine.Name, result.ErrorMessage ?? string.Empty], Severity.Error);
        }
    }

    /// <summary>
    /// Returns true on success so the ZoneField can tell whether the edit was kept; on failure the
    /// area reverts to its old value.
    /// </summary>
    private async Task<bool> SetZoneAsync(PosMachine machine, string zone)
    {
        Services.ObservePermission(UserPermission.BackOfficeBasic, true, "Remote.SetZone");

        var previous = machine.Area;
        // Surrounding whitespace is removed before storing, so " Bar " becomes "Bar". The lambda
        // below reads machine.Area after this assignment, so it writes the trimmed value.
        machine.Area = zone.Trim();

        // Detached-update path: the full model reflects the whole form, but
        // only the edited scope (the zone) is written onto the stored record,
        // leaving fields edited elsewhere by another user untouched.
        var result = await PosMachineApi.UpdatePosMachineApiAsync(machine, current => current.Area = machine.Area);
        if (result.IsSuccess) return true;

        // Puts back the value held before the edit, untrimmed as it was.
        machine.Area = previous;
        Snackbar.Add(L["SaveFailed", machine.Name, result.ErrorMessage ?? string.Empty], Severity.Error);
        return false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers identify each source position for Blazor's diffing and must stay fixed.
        // 63 and 64 follow the 6–62 range used inside BuildContent, so no two positions share a
        // number.
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["RemotesTitle"].Value)));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n\r\n");
        builder.OpenComponent<AppContent>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();
        builder.AddMarkupContent(63, "\r\n\r\n");
        builder.OpenComponent<ListStyles>(64);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(6);
        builder.AddComponentParameter(7, "Title", L["RemotesTitle"].Value);
        builder.AddAttribute(8, "LeftSection", (RenderFragment)(left =>
        {
            left.OpenComponent<HeaderButton>(9);
            left.AddComponentParameter(10, "Icon", BackIcon);
            left.AddComponentParameter(11, "Label", L["Back"].Value);
            left.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
            left.CloseComponent();
        }));
        builder.AddAttribute(13, "RightSection", (RenderFragment)(right =>
        {
            right.OpenComponent<HeaderMenu>(14);
            right.AddComponentParameter(15, "Label", L["Options"].Value);
            right.AddAttribute(16, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<HeaderMenuItem>(17);
                menu.AddComponentParameter(18, "Icon", _ShowAll ? CheckedIcon : UncheckedIcon);
                menu.AddComponentParameter(19, "Label", L["ShowAllRemotes"].Value);
                // Creating the callback with this as receiver re-renders this component after the
                // toggle, which refreshes both the checkbox icon and the Remotes list.
                menu.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create(this, () => { _ShowAll = !_ShowAll; }));
                menu.CloseComponent();
            }));
            right.CloseComponent();
        }));
        builder.CloseComponent();

        // Non-administrators see only the header and this warning; the return skips the error and
        // list branches.
        if (_IsAdmin == false)
        {
            builder.OpenComponent<MudAlert>(21);
            builder.AddComponentParameter(22, "Severity", Severity.Warning);
            builder.AddComponentParameter(23, "Class", "ma-4");
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(alert => alert.AddContent(25, L["AdminOnly"].Value)));
            builder.CloseComponent();
            return;
        }

        // While the role is unresolved, only the progress bar is drawn, because the later branches
        // need an error or a true admin flag.
        if (_IsAdmin is null)
        {
            builder.OpenComponent<MudProgressLinear>(26);
            builder.AddComponentParameter(27, "Color", Color.Primary);
            builder.AddComponentParameter(28, "Indeterminate", true);
            builder.CloseComponent();
        }

        if (_Error != null)
        {
            builder.OpenComponent<MudAlert>(29);
            builder.AddComponentParameter(30, "Severity", Severity.Warning);
            builder.AddComponentParameter(31, "Dense", true);
            builder.AddComponentParameter(32, "Class", "ma-2");
            builder.AddAttribute(33, "ChildContent", (RenderFragment)(alert => alert.AddContent(34, L["LoadFailed", _Error].Value)));
            builder.CloseComponent();
            return;
        }

        if (_IsAdmin == true)
        {
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "bo-list");
            // The empty-state component sits inside the list container; with no remotes, the loop
            // below adds nothing.
            if (Remotes.Count == 0)
            {
                builder.OpenComponent<ListEmpty>(37);
                builder.AddComponentParameter(38, "Icon", RemoteIcon);
                builder.AddComponentParameter(39, "Text", L["NoRemote"].Value);
                builder.CloseComponent();
            }

            foreach (var row in Remotes)
            {
                builder.OpenComponent<ListCard>(40);
                builder.AddComponentParameter(41, "Title", row.Name);
                // Falls back to the raw type code when GetByCode finds no matching type.
                builder.AddComponentParameter(42, "Subtitle", L["IndexTypeLine", row.PosMachineIndex, DeviceType.GetByCode(row.DeviceType)?.Name ?? row.DeviceType].Value);
                builder.AddComponentParameter(43, "Badge", L[row.IsActive ? "Active" : "Inactive"].Value);
                builder.AddComponentParameter(44, "BadgeOn", (bool?)row.IsActive);
                // Passes the opposite of the current flag, so each badge click flips the device's
                // activation after confirmation.
                builder.AddComponentParameter(45, "OnBadgeClick", EventCallback.Factory.Create(this, () => SetActiveAsync(row, !row.IsActive)));
                builder.AddComponentParameter(46, "MetaInteractive", true);
                builder.AddAttribute(47, "Info", (RenderFragment)(info =>
                {
                    info.OpenElement(48, "div");
                    info.AddAttribute(49, "class", "bo-card-meta");
                    info.AddContent(50, LicenceText(row));
                    info.CloseElement();
                    info.AddMarkupContent(51, "\r\n                            ");
                    info.OpenComponent<ZoneField>(52);
                    info.AddComponentParameter(53, "Value", row.Area);
                    // Every card receives the same suggestion list, built from all loaded devices.
                    info.AddComponentParameter(54, "Zones", Zones);
                    // The delegate captures this row, so each card's zone field saves its own
                    // device.
                    info.AddComponentParameter(55, "Save", new Func<string, Task<bool>>(zone => SetZoneAsync(row, zone)));
                    info.CloseComponent();
                }));
                builder.AddAttribute(56, "Actions", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<MachineActions>(57);
                    actions.AddComponentParameter(58, "Machine", row);
                    actions.CloseComponent();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.AddMarkupContent(59, "\r\n            ");
            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "bo-footer");
            // The singular key is used only for exactly one remote; zero and two or more use the
            // plural key, with the count as its argument.
            builder.AddContent(62, L[Remotes.Count == 1 ? "RemoteCountOne" : "RemoteCountMany", Remotes.Count].Value);
            builder.CloseElement();
        }
    }
}
