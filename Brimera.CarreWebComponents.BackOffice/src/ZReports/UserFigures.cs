/*
 * Shows the figures of one user as a row of report buttons: Today, Shift and Period, followed by a
 * dashboard button. The Period button asks for a date range and builds a date report request. The
 * other buttons and the dashboard build a request for the server machine's opened cash drawer.
 * That request needs the cash drawer code and report number, which ReadServiceAsync looks up once
 * and keeps in fields for later clicks. _Busy stops overlapping clicks and disables the buttons,
 * and _Error feeds a warning alert that is cleared whenever the login parameter changes.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

using ZReportsText = Brimera.CarreWebComponents.BackOffice.ZReports.Resources.ZReportsText;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Figures of ONE user, as report buttons: a period button asks for the dates, the other
/// kinds run the opened cash drawer report filtered on the user, and a dashboard button
/// shows the user dashboard of the opened cash drawer.
/// </summary>
[Authorize]
public class UserFigures : ComponentBase
{
    #region Parameters
    /// <summary>The user login; required because the component always stands for one user.</summary>
    [Parameter, EditorRequired]
    public string UserLogin { get; set; } = string.Empty;

    /// <summary>Initial period offered by the date range dialog.</summary>
    [Parameter] public (DateTime, DateTime)? Period { get; set; }
    #endregion

    #region Injections
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IPosContext PosContext { get; set; } = null!;
    [Inject] private PosMachineApiService PosMachineApi { get; set; } = null!;
    [Inject] private ZReportApiService ZReportApi { get; set; } = null!;
    [Inject] private IStringLocalizer<ZReportsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;
    #endregion

    #region State
    /// <summary>
    /// Last login seen by OnParametersSet, so a re-render with the same login is told apart from a
    /// real change of user.
    /// </summary>
    private string? _PreviousUserLogin;
    private string? _Error;
    private bool _Busy;
    /// <summary>
    /// Set together by ReadServiceAsync, and only once both lookups succeed; a null code means no
    /// lookup has succeeded yet, so the next click tries again. Both values are kept when the user
    /// changes, because only the error is reset there.
    /// </summary>
    private string? _CashDrawerCode;
    private string? _ReportNumber;
    #endregion

    /// <summary>Clears the error on a user change.</summary>
    protected override void OnParametersSet()
    {
        // Parameters are set on every parent render, so comparing keeps an error visible across
        // those re-renders. On the first call the null previous login differs from any login, even
        // an empty one, so the login is stored.
        if (_PreviousUserLogin != UserLogin)
        {
            _Error = null;
            _PreviousUserLogin = UserLogin;
        }
    }

    /// <summary>The user dashboard widget of the opened cash drawer, filtered on this user.</summary>
    private async Task OpenDashboardAsync()
    {
        // _Busy stays true while a lookup or dialog is pending, so a second click returns here
        // without touching state.
        if (UserLogin is null || _Busy) { return; }
        _Busy = true;
        _Error = null;
        try
        {
            // A failed lookup has already set _Error; returning inside the try still runs the
            // finally, so _Busy is released.
            if (_CashDrawerCode is null && !await ReadServiceAsync()) { return; }
            // The code is not null here: it was either cached earlier or just set by
            // ReadServiceAsync; the report number may still be null.
            var request = ZXRequest.Create(PosContext.ServerMachineName, _CashDrawerCode!, _ReportNumber);
            request.ReportUserLogin = UserLogin;
            await UserDashboardDialog.ShowAsync(DialogService, request, L["UserReportTitle", UserLogin, L["UserDashboard"].Value]);
        }
        finally { _Busy = false; }
    }

    /// <summary>One user figure: the opened cash drawer report, or the user's own period.</summary>
    private async Task OpenAsync(EUserReportKind kind)
    {
        if (UserLogin is null || _Busy) { return; }
        _Busy = true;
        _Error = null;
        try
        {
            ZReportRequest? request;
            string titleBase;
            if (kind is EUserReportKind.Period)
            {
                // A null result means the dialog was cancelled, and nothing is opened.
                var period = await Brimera.CarreWebComponents.BackOffice.ZReports.DateRangeDialog.AskAsync(
                    DialogService, L["DateReport"], Period, false);
                if (period is null) { return; }
                var (begin, end) = period.Value;
                // EndDate is one day after the picked end. For example, picking the 1st to the 3rd
                // sends BeginDate the 1st and EndDate the 4th, while the title still shows the 1st
                // and the 3rd.
                request = new ZReportRequest { ZReportType = EZReportType.DateReport, BeginDate = begin, EndDate = end.AddDays(1) };
                titleBase = L["PeriodicReport", begin.ToString("d"), end.ToString("d")];
            }
            else
            {
                if (_CashDrawerCode is null && !await ReadServiceAsync()) { return; }
                request = ZXRequest.Create(PosContext.ServerMachineName, _CashDrawerCode!, _ReportNumber);
                // The resource key is built from the enum name, such as UserKind_Today, which is
                // the same key the button label uses.
                titleBase = L["UserReportTitle", UserLogin, L[$"UserKind_{kind}"].Value];
            }

            // Set after either branch, so the period request also carries the user filter and the
            // kind Period.
            request.ReportUserLogin = UserLogin;
            request.UserReportKind = kind;
            await ZReportDialog.ShowAsync(DialogService, request, titleBase);
        }
        finally { _Busy = false; }
    }

    /// <summary>One server-machine lookup giving both the cash drawer code and the report number.</summary>
    private async Task<bool> ReadServiceAsync()
    {
        // Fetches every POS machine and keeps the first one whose name matches the server machine
        // name, ignoring case.
        var machines = await PosMachineApi.GetPosMachinesApiAsync();
        var server = machines.Data?.FirstOrDefault(
            machine => string.Equals(machine.Name, PosContext.ServerMachineName, StringComparison.OrdinalIgnoreCase));
        if (server is null)
        {
            // A successful call with no matching machine gives the localized no-server text; a
            // failed call shows the API's own message.
            _Error = machines.IsSuccess ? L["NoServerMachine"].Value : ApiMessages.ForDisplay(machines.ErrorMessage);
            return false;
        }

        // A non-zero machine index is used as the code, written with invariant culture (index 3
        // gives "3"); index 0 falls back to the machine's CashDrawerCode.
        var code = server.PosMachineIndex != 0
            ? server.PosMachineIndex.ToString(System.Globalization.CultureInfo.InvariantCulture)
            : server.CashDrawerCode;
        var report = await ZReportApi.GetCurrentCashDrawerReportAsync(code);
        if (report is null || !report.IsSuccess || report.Data is null)
        {
            _Error = ApiMessages.ForDisplay(report.ErrorMessage);
            return false;
        }

        // Both fields are written only at this point, so a failure anywhere above leaves them
        // unset and the next click retries.
        _CashDrawerCode = code;
        _ReportNumber = report.Data.CashDrawerReport?.ReportNumber;
        return true;
    }

    /// <summary>The user login, the error if any, the report kind buttons, then the user dashboard.</summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Blazor compares frames by these sequence numbers when diffing, so each number must stay
        // the same for its position in the tree.
        __builder.OpenComponent<MudStack>(0);
        __builder.AddComponentParameter(1, "Class", "pa-3");
        __builder.AddComponentParameter(2, "Spacing", 3);
        __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
    __builder2.OpenComponent<MudText>(4);
    __builder2.AddComponentParameter(5, "Typo", MudBlazor.Typo.h6);
    __builder2.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
        __builder3.AddContent(7, UserLogin);
    }
    ));
    __builder2.CloseComponent();
    if (_Error is not null)
    {
        __builder2.OpenComponent<MudAlert>(8);
        __builder2.AddComponentParameter(9, "Severity", Severity.Warning);
        __builder2.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
            __builder3.AddContent(11, _Error);
        }
        ));
        __builder2.CloseComponent();
    }

    __builder2.OpenElement(12, "div");
    __builder2.AddAttribute(13, "class", "d-flex flex-wrap");

    // Every pass reuses the same sequence numbers; each pass captures its own kind, so each button
    // opens its own report.
    foreach (var kind in new[] { EUserReportKind.Today, EUserReportKind.Shift, EUserReportKind.Period })
    {
        __builder2.OpenComponent<MudButton>(14);
        __builder2.AddComponentParameter(15, "Variant", MudBlazor.Variant.Filled);
        __builder2.AddComponentParameter(16, "Color", Color.Primary);
        __builder2.AddComponentParameter(17, "Size", Size.Large);
        // The callback is created on this component, which re-renders it while the handler runs
        // and after it ends, so the buttons follow _Busy.
        __builder2.AddComponentParameter(18, "Disabled", _Busy);
        __builder2.AddComponentParameter(19, "Class", "mr-2 mb-2");
        __builder2.AddComponentParameter(20, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenAsync(kind)));
        __builder2.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
            __builder3.AddContent(22, L[$"UserKind_{kind}"].Value);
        }
        ));
        __builder2.CloseComponent();
    }

    __builder2.OpenComponent<MudButton>(23);
    __builder2.AddComponentParameter(24, "Variant", MudBlazor.Variant.Filled);
    __builder2.AddComponentParameter(25, "Color", Color.Primary);
    __builder2.AddComponentParameter(26, "Size", Size.Large);
    __builder2.AddComponentParameter(27, "Disabled", _Busy);
    __builder2.AddComponentParameter(28, "Class", "mr-2 mb-2");
    __builder2.AddComponentParameter(29, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenDashboardAsync));
    __builder2.AddAttribute(30, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
        __builder3.AddContent(31, L["UserDashboard"]);
    }
    ));
    __builder2.CloseComponent();
    __builder2.CloseElement();
}
        ));
        __builder.CloseComponent();
    }
}
