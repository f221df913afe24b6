/*
 * A Blazor back-office board that shows the installed point-of-sale system, but only to
 * administrators. On initialisation it checks the caller's role and records that permission check.
 * It then loads the system from the API once, or keeps a localised error message instead. While
 * rendering, device counts are grouped into families, and machines are sorted by family and then
 * by name, using the order of the S_Families table. The licence and empty values are drawn by
 * hand-built render fragments.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Machines.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Machines
{
    /// <summary>The installed system board -- read-only, served by the point-of-sale API.</summary>
    [Authorize]
    public partial class InstalledSystemBoard : ComponentBase
    {
        /// <summary>The device types, grouped by family, in display order.</summary>
        private static readonly (string Key, string[] Codes)[] S_Families =
        [
            ("FamilyRegister", [DeviceType.PC_1024_768.Code, DeviceType.PC_1366_768.Code, DeviceType.TB_1280_800.Code]),
            ("FamilyRemote", [DeviceType.TC_360_640.Code]),
            ("FamilyTablet", [DeviceType.Tab.Code]),
            ("FamilyMobile", [DeviceType.Mobile.Code]),
            ("FamilyKiosk", [DeviceType.Kiosk.Code]),
            ("FamilyPeltarix", [DeviceType.Peltarix.Code]),
            ("FamilyTimeTracker", [DeviceType.TimeTracker.Code]),
            ("FamilySat", [DeviceType.Sat.Code]),
        ];

        /// <summary>
        /// GetService is used rather than injecting the role, so a missing IBackOfficeRole
        /// registration yields null instead of failing the component.
        /// </summary>
        [Inject] private IServiceProvider Services { get; set; }
        [Inject] private NavigationOrchestratorService Navigation { get; set; }
        [Inject] private PosMachineApiService PosMachineApi { get; set; }
        [Inject] private IStringLocalizer<MachinesText> L { get; set; }
        [Inject] private EstablishmentCurrency Currency { get; set; }

        private InstalledSystem? _System;
        private bool _ShowAll;
        /// <summary>
        /// Stays null until the role check has finished, so it is distinct from a confirmed false.
        /// </summary>
        private bool? _IsAdmin;
        /// <summary>
        /// Set only when the load fails; it is never set alongside _System.
        /// </summary>
        private string? _Error;

        protected override async Task OnInitializedAsync()
        {
            var auth = Services.GetService(typeof(IBackOfficeRole)) as IBackOfficeRole;
            _IsAdmin = auth is not null && await auth.IsAdminAsync();
            // Called before the early return, so denied visits are observed as well as granted
            // ones.
            Services.ObservePermission(UserPermission.Administration, _IsAdmin == true, "InstalledSystem.Access");
            if (_IsAdmin != true)
                return;

            ApiResult<InstalledSystem>? result = await PosMachineApi.GetInstalledSystemApiAsync();
            // A success with null Data does not match this pattern and falls into the error
            // branch.
            if (result is { IsSuccess: true, Data: { } system })
                _System = system;
            else
                _Error = LoadErrors.IsRouteMissing(result?.ErrorMessage)
                    ? L["SystemRouteMissing"]
                    : L["SystemLoadFailed", result?.ErrorMessage ?? string.Empty];
        }

        private static int FamilyOrder(string code)
        {
            // Returns the table index of the family containing the code, for example 1 for the
            // TC_360_640 code; an unknown code gets S_Families.Length (8), so it sorts after every
            // known family.
            int index = Array.FindIndex(S_Families, family => Array.IndexOf(family.Codes, code) >= 0);
            return index < 0 ? S_Families.Length : index;
        }

        /// <summary>
        /// Unknown codes become a family of their own, keyed by the raw code; a null code gives the
        /// empty string.
        /// </summary>
        private static string FamilyOf(string code) =>
            FamilyOrder(code) < S_Families.Length ? S_Families[FamilyOrder(code)].Key : (code ?? string.Empty);

        /// <summary>
        /// Groups of unknown codes all share order 8, so the stable OrderBy keeps their first-seen
        /// order; families whose active and paired totals are both zero are dropped.
        /// </summary>
        private static List<(string Family, int Active, int Paired)> Families(InstalledSystem system) =>
        [
            .. system.Counts
                .GroupBy(count => FamilyOf(count.DeviceType))
                .OrderBy(group => FamilyOrder(group.First().DeviceType))
                .Select(group => (group.Key, Active: group.Sum(count => count.Active), Paired: group.Sum(count => count.Paired)))
                .Where(family => family.Active > 0 || family.Paired > 0)
        ];

        /// <summary>
        /// Inactive machines appear only when _ShowAll is true.
        /// </summary>
        private List<InstalledMachine> Shown(InstalledSystem system) =>
        [
            .. system.Machines
                .Where(machine => _ShowAll || machine.IsActive)
                .OrderBy(machine => FamilyOrder(machine.DeviceType))
                .ThenBy(machine => machine.Name)
        ];

        private string StateText(InstalledMachine machine)
        {
            // Suspension takes precedence over the active flag.
            string text = L[machine.IsSuspended ? "SystemSuspended" : machine.IsActive ? "Active" : "Inactive"].Value;
            // A paired machine gets a short association suffix after a middle dot.
            return machine.IsPaired ? $"{text} · {L["DeviceAssociatedShort"]}" : text;
        }

        /// <summary>The licence -- its level and its validity, kept on one line.</summary>
        private RenderFragment LicenceText(InstalledLicence? licence)
        {
            // A missing licence renders the same greyed N/A placeholder as an empty value.
            if (licence is null)
                return Na(null);
            if (!licence.IsValid)
                return builder =>
                {
                    builder.OpenComponent<MudText>(0);
                    builder.AddComponentParameter(1, "Typo", Typo.body2);
                    builder.AddComponentParameter(2, "Color", Color.Error);
                    builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
                        content.AddContent(4, L["SystemLicenceInvalid", licence.Level ?? "N/A"].Value)));
                    builder.CloseComponent();
                };
            // In the date format, "/" is replaced by the current culture's date separator.
            if (licence.EndDate is { } end)
                return builder =>
                {
                    builder.OpenElement(5, "span");
                    builder.AddContent(6, L["SystemLicenceUntil", licence.Level ?? "N/A", end.ToString("dd/MM/yyyy", CultureInfo.CurrentCulture)].Value);
                    builder.CloseElement();
                };
            // A valid licence without an end date is shown as unlimited.
            return builder =>
            {
                builder.OpenElement(7, "span");
                builder.AddContent(8, L["SystemLicenceUnlimited", licence.Level ?? "N/A"].Value);
                builder.CloseElement();
            };
        }

        private static RenderFragment Na(string? value)
        {
            // A non-empty value is shown as plain text, while null or empty falls through to the
            // disabled-style N/A markup.
            if (!string.IsNullOrEmpty(value))
                return builder =>
                {
                    builder.OpenElement(0, "span");
                    builder.AddContent(1, value);
                    builder.CloseElement();
                };
            return builder => builder.AddMarkupContent(2, "<span class=\"mud-text-disabled\">N/A</span>");
        }
    }
}
