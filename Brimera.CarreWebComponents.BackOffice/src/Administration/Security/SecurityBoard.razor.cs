using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Administration.Security;

/// <summary>
/// The back-office board for the function-security configuration
/// (<see cref="SystemConfigurationItem.FunctionSecurityManager"/>): for each function — discount, quantity and
/// preparation-quantity changes, note and proof printing, sales order cancellation, end of service, drawer opening,
/// admin functions and shutdown — whether it is secured and how its check is performed. It also gathers the access
/// codes, the cash-in, connection and reasons settings.
/// </summary>
/// <remarks>
/// The board loads the configuration from the API on entry and saves it back on <c>Back</c>.
/// </remarks>
[Authorize]
[Route("/settings/security")]
public partial class SecurityBoard
{
    /// <summary>
    /// This order is the order of the select items, after the function's own check when there is
    /// one.
    /// </summary>
    private readonly static ESecurityCodeCheck[] S_CommonChecks = new[] { ESecurityCodeCheck.None, ESecurityCodeCheck.ExistingCode, ESecurityCodeCheck.UserCode,
                                                                          ESecurityCodeCheck.ManagerProfile, ESecurityCodeCheck.AdminProfile, ESecurityCodeCheck.Decreasing };

    [Inject]
    private IServiceProvider Services { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private NavigationOrchestratorService Navigation { get; set; }

    [Inject]
    private SystemConfigurationStateApiService ConfigApi { get; set; }

    [Inject]
    private IStringLocalizer<AdministrationText> L { get; set; }

    [Inject]
    private EstablishmentCurrency Currency { get; set; }

    private FunctionSecuritySystemConfigurationStateManager? _Manager;
    private FunctionSecurityOptions? _Options;
    /// <summary>
    /// Null means the role check has not finished yet. The page then shows the progress bar instead
    /// of the admin-only warning, which is shown only for false.
    /// </summary>
    private bool? _IsAdmin;
    /// <summary>
    /// A load error takes precedence over the options in the page.
    /// </summary>
    private string? _Error;

    /// <inheritdoc/>
    protected override async Task OnInitializedAsync()
    {
        // When no IBackOfficeRole is registered, GetService returns null and the user is treated
        // as not admin, without calling IsAdminAsync.
        bool isAdmin = this.Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role && await role.IsAdminAsync();
        _IsAdmin = isAdmin;
        this.Services.ObservePermission(UserPermission.BackOfficeAdmin, _IsAdmin == true, "Security.Access");
        // Non-admins return before any load, so _Manager stays null and Back navigates without
        // saving anything.
        if (_IsAdmin != true)
            return;
        ApiResult<SystemConfigurationState?> Result = await ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.FunctionSecurityManager.Code);
        // Options are kept only when the call succeeded and returned data. Otherwise the message
        // is shown, and an absent ErrorMessage becomes an empty string in it.
        if (Result is not null && Result.IsSuccess && Result.Data is not null)
        {
            _Manager = new FunctionSecuritySystemConfigurationStateManager(Result.Data);
            _Options = _Manager.Options;
        }
        else
            _Error = L["LoadFailed", Result?.ErrorMessage ?? string.Empty];
    }

    private async Task SaveAndBackAsync()
    {
        // With no manager, whether because the load failed or the user is not admin, Back only
        // navigates and nothing is saved.
        if (_Manager is not null)
        {
            this.Services.ObservePermission(UserPermission.BackOfficeAdmin, true, "Security.Save");
            // Synchronize runs before SystemConfigurationState is read, so the state sent to the
            // API is the one Synchronize leaves behind.
            _Manager.Synchronize();
            ApiResult<SystemConfigurationState?> Result = await ConfigApi.SaveSystemConfigurationStateApiAsync(_Manager.SystemConfigurationState);
            if (!Result.IsSuccess)
            {
                Snackbar.Add(L["SaveError", Result.ErrorMessage ?? string.Empty], Severity.Error);
                // On a failed save the board stays open so the edits are not lost, and navigation
                // happens only after a successful save.
                return;
            }
        }
        await BackOfficeNavigation.BackAsync(Navigation);
    }

    /// <summary>
    /// The resource key is built from the enum member name, so ExistingCode gives
    /// "CheckExistingCode". Renaming a member requires renaming its resource key.
    /// </summary>
    private string CheckLabel(ESecurityCodeCheck check) => L[$"Check{check}"];

    /// <summary>A group of related rows rendered as one card of their own.</summary>
    private RenderFragment Section(params RenderFragment[] rows) => builder =>
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Class", "sc-card");
        builder.AddAttribute(2, "Elevation", 1);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(childBuilder =>
        {
            // Each row is an independent fragment added at the same sequence number. The notes
            // panel can pass a null row when its code box is hidden.
            foreach (RenderFragment row in rows)
                childBuilder.AddContent(0, row);
        }));
        builder.CloseComponent();
    };

    private RenderFragment Row(string label, string? description, RenderFragment editor, bool inline = false) => builder =>
    {
        builder.OpenElement(0, "div");
        // sc-inline keeps a yes/no toggle on its label's line on narrow screens, while other
        // editors drop below their labels.
        builder.AddAttribute(1, "class", "sc-row" + (inline ? " sc-inline" : string.Empty));
        builder.OpenElement(2, "div");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "sc-label");
        builder.AddContent(5, label);
        builder.CloseElement();
        if (description is not null)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "sc-desc");
            builder.AddContent(8, description);
            builder.CloseElement();
        }
        builder.CloseElement();
        // The whitespace keeps the label and the editor as separate text in the markup, matching
        // what the razor compiler would emit between the two divs.
        builder.AddMarkupContent(9, "\r\n            ");
        builder.OpenElement(10, "div");
        builder.AddContent(11, editor);
        builder.CloseElement();
        builder.CloseElement();
    };

    /// <summary>
    /// An inline italic note placed after a card. It is not a card title and is not wrapped in a <c>sc-row</c>; its
    /// spacing comes from the <c>.sc-note</c> rule in the stylesheet.
    /// </summary>
    private RenderFragment Note(string text) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sc-note");
        builder.AddContent(2, text);
        builder.CloseElement();
    };

    private RenderFragment MaxNotesEditor(FunctionSecurityOptions o) => builder =>
    {
        builder.OpenComponent<BoNumericField<int?>>(0);
        builder.AddAttribute(1, "Value", o.MaxNoteCount);
        builder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<int?>(this, v => o.MaxNoteCount = v));
        builder.AddAttribute(3, "Variant", Variant.Outlined);
        builder.AddAttribute(4, "Margin", Margin.Dense);
        // Negative counts are refused. The value is nullable, so the field may also be left empty.
        builder.AddAttribute(5, "Min", 0);
        builder.AddAttribute(6, "Style", "width: 100%; max-width: 180px;");
        builder.CloseComponent();
    };

    /// <summary>A yes/no access setting: a bascule with its Yes / No points.</summary>
    private RenderFragment YesNo(string label, bool value, Action<bool> set) =>
        Row(label, null, YesNoEditor(value, set), inline: true);

    /// <summary>The editor part of a yes/no setting: a bascule with its Yes / No points.</summary>
    private RenderFragment YesNoEditor(bool value, Action<bool> set) => builder =>
    {
        builder.OpenComponent<MudToggleGroup<bool>>(0);
        builder.AddAttribute(1, "Value", value);
        builder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<bool>(this, set));
        builder.AddAttribute(3, "Color", Color.Primary);
        builder.AddAttribute(4, "CheckMark", false);
        builder.AddAttribute(5, "SelectionMode", SelectionMode.SingleSelection);
        builder.AddAttribute(6, "Class", "sc-yesno");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(childBuilder =>
        {
            childBuilder.OpenComponent<MudToggleItem<bool>>(0);
            childBuilder.AddAttribute(1, "Value", true);
            childBuilder.AddAttribute(2, "Text", (string)L["Yes"]);
            childBuilder.CloseComponent();
            childBuilder.AddMarkupContent(3, "\r\n            ");
            childBuilder.OpenComponent<MudToggleItem<bool>>(4);
            childBuilder.AddAttribute(5, "Value", false);
            childBuilder.AddAttribute(6, "Text", (string)L["No"]);
            childBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    };

    /// <summary>A checking code, rendered as a masked text box.</summary>
    private RenderFragment Code(string label, string? value, Action<string> set) =>
        Row(label, null, CodeEditor(value, set));

    /// <summary>The editor part of a checking code: a masked text box.</summary>
    private RenderFragment CodeEditor(string? value, Action<string> set) => builder =>
    {
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddAttribute(1, "Value", value);
        builder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<string>(this, set));
        // The code is masked only on screen and is held unmasked in the options.
        builder.AddAttribute(3, "InputType", InputType.Password);
        builder.AddAttribute(4, "Variant", Variant.Outlined);
        builder.AddAttribute(5, "Margin", Margin.Dense);
        builder.AddAttribute(6, "Style", "width: 100%; max-width: 220px;");
        builder.CloseComponent();
    };

    /// <summary>How a function's checking is performed: the common checks, plus its own code when it has one.</summary>
    private RenderFragment Check(string label, Func<ESecurityCodeCheck> get, Action<ESecurityCodeCheck> set,
                                 ESecurityCodeCheck? own) =>
        Row(label, null, CheckEditor(get, set, own));

    /// <summary>The editor part of how a function's checking is performed: the common checks, plus its own when there is one.</summary>
    private RenderFragment CheckEditor(Func<ESecurityCodeCheck> get, Action<ESecurityCodeCheck> set, ESecurityCodeCheck? own) => builder =>
    {
        builder.OpenComponent<MudSelect<ESecurityCodeCheck>>(0);
        builder.AddAttribute(1, "Value", get());
        builder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<ESecurityCodeCheck>(this, set));
        builder.AddAttribute(3, "Variant", Variant.Outlined);
        builder.AddAttribute(4, "Margin", Margin.Dense);
        builder.AddAttribute(5, "Style", "width: 100%; max-width: 320px;");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(childBuilder =>
        {
            // The function's own check, when it has one, comes first in the list, followed by the
            // common checks in the order of S_CommonChecks. Functions without one, such as the
            // quantity changes, offer only the common checks.
            IEnumerable<ESecurityCodeCheck> checks = (own is null ? Array.Empty<ESecurityCodeCheck>() : new[] { own.Value })
                                                   .Concat(S_CommonChecks);
            foreach (ESecurityCodeCheck check in checks)
            {
                childBuilder.OpenComponent<MudSelectItem<ESecurityCodeCheck>>(0);
                childBuilder.AddAttribute(1, "Value", check);
                childBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(inner => inner.AddContent(0, CheckLabel(check))));
                childBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// A function's security block: a Yes / No that secures or not the function, and, when it is secured, its checking,
    /// plus the function's own code when the checking is the function's own.
    /// </summary>
    private RenderFragment Function(string label, Func<bool> isSecured, Action<bool> setSecured,
                                    Func<ESecurityCodeCheck> check, Action<ESecurityCodeCheck> setCheck,
                                    ESecurityCodeCheck? own, Func<string?>? code, Action<string>? setCode) => builder =>
    {
        builder.AddContent(0, YesNo(label, isSecured(), setSecured));
        // isSecured is read again on each render, so switching to No hides the checking rows.
        // Their values stay in the options and are still saved.
        if (isSecured())
        {
            // The current checking is read through check() when the row renders, so a value chosen
            // in the select takes effect on the next render.
            builder.AddContent(1, Check(L["Verification"], check, setCheck, own));
            // The code box appears only when the function is secured, its checking is set to its
            // own check, and both code delegates are supplied. Functions that pass null for own,
            // code and setCode never show a code box.
            if (own is not null && check() == own.Value && code is not null && setCode is not null)
                builder.AddContent(2, Code(L["Code"], code(), setCode));
        }
    };
}
