/*
 * Renders and edits the establishment record, made of the default business entity and its current
 * header, which holds the name, legal identifiers and primary address. OnInitializedAsync loads
 * the entity, the header, the admin flag and this server machine's licence into fields, and the
 * render methods build three tabs whose text fields write straight back into those loaded
 * instances. Nothing is sent until the Back button runs SaveAndBackAsync, which validates,
 * refetches fresh copies, copies the screen values onto them and asks for confirmation when the
 * header's identity changed. The company search and the reference-establishment toggle only change
 * the in-memory instances, so they reach the server only through that save.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Licences;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
namespace Brimera.CarreWebComponents.BackOffice.Administration.Establishment;

/// <summary>
/// Establishment (business entity) master board — Form mode. Loads the default entity and its
/// current header; on back it validates the screen fields and saves them. An identity-field
/// change prompts confirmation and, unless the licence is Lite, warns that the licence key must be requested again.
/// </summary>
[Authorize]
[Route("/settings/establishment")]
public class EstablishmentBoard : ComponentBase
{
    /// <summary>
    /// SVG inner markup passed unchanged as the Icon parameter of the header button, the menu items
    /// and the company search button.
    /// </summary>
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string BillingIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 17H6v-2h12v2zm0-4H6v-2h12v2zm0-4H6V7h12v2zM3 22l1.5-1.5L6 22l1.5-1.5L9 22l1.5-1.5L12 22l1.5-1.5L15 22l1.5-1.5L18 22l1.5-1.5L21 22V2l-1.5 1.5L18 2l-1.5 1.5L15 2l-1.5 1.5L12 2l-1.5 1.5L9 2 7.5 3.5 6 2 4.5 3.5 3 2v20z\"/>";
    private const string MentionsIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M3,10h11v2H3V10z M3,8h11V6H3V8z M3,16h7v-2H3V16z M18.01,12.87l0.71-0.71c0.39-0.39,1.02-0.39,1.41,0l0.71,0.71 c0.39,0.39,0.39,1.02,0,1.41l-0.71,0.71L18.01,12.87z M17.3,13.58l-5.3,5.3V21h2.12l5.3-5.3L17.3,13.58z\"/>";
    private const string FiscalIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\" x=\"0\"/></g><g><g><rect height=\"20\" transform=\"matrix(0.7075 -0.7067 0.7067 0.7075 -5.6854 13.7194)\" width=\"4\" x=\"11.73\" y=\"3.73\"/><rect height=\"8\" transform=\"matrix(0.707 -0.7072 0.7072 0.707 0.3157 11.246)\" width=\"4\" x=\"11.73\" y=\"1.24\"/><rect height=\"8\" transform=\"matrix(0.7071 -0.7071 0.7071 0.7071 -8.1722 7.7256)\" width=\"4\" x=\"3.24\" y=\"9.73\"/><rect height=\"2\" width=\"12\" x=\"1\" y=\"21\"/></g></g>";
    private const string CheckedIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.11 0 2-.9 2-2V5c0-1.1-.89-2-2-2zm-9 14l-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";
    private const string UncheckedIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m0-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2z\"/>";
    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";
    private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

    /// <summary>
    /// Style block that BuildRenderTree appends after the page content. It defines the et-panel,
    /// et-grid and et-title classes used by the tab panels and field grids; et-grid fits as many
    /// columns of at least 340px as the width allows, or one full-width column when narrower.
    /// </summary>
    private const string PageStyles = "<style>\r\n    .et-panel { padding: 16px !important; overflow-y: auto; }\r\n    .et-grid { display: grid; grid-template-columns: repeat(auto-fill, minmax(min(340px, 100%), 1fr)); grid-gap: 4px 16px; }\r\n    .et-title { margin: 16px 0 4px; font-size: 15px; font-weight: 700; border-bottom: 1px solid var(--mud-palette-lines-default); }\r\n</style>";

    /// <summary>
    /// Used to resolve IBackOfficeRole as an optional service, since GetService returns null when
    /// none is registered, and as the target of ObservePermission before saving.
    /// </summary>
    [Inject] private IServiceProvider Services { get; set; } = default!;
    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    /// <summary>
    /// Passed to BackOfficeNavigation.BackAsync on every exit path; NavigationManager is used only
    /// for the fiscal configuration link.
    /// </summary>
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
    [Inject] private IPosContext PosContext { get; set; } = default!;
    [Inject] private PosMachineApiService PosMachineApi { get; set; } = default!;
    [Inject] private IPosFeatures Features { get; set; } = default!;
    [Inject] private BusinessEntityApiService BusinessEntityApi { get; set; } = default!;
    [Inject] private IStringLocalizer<AdministrationText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>Read-only when the product constraints forbid user entry of the fields.</summary>
    private bool _ReadOnly => !Features.Supports("establishment-edit");

    /// <summary>
    /// Screen copy of the entity that the text fields bind to. It stays null while loading or after
    /// a load failure, which keeps the progress bar shown and the Options menu disabled.
    /// </summary>
    private BusinessEntity? _Entity;
    /// <summary>
    /// Header that the address fields bind to. It can stay null when the header request fails,
    /// because that result is not checked; the address block then renders empty and MissingField
    /// reports the address as missing, so saving is blocked.
    /// </summary>
    private BusinessEntityHeader? _Header;
    /// <summary>
    /// Licence of the machine whose name matches PosContext.ServerMachineName. It is null when no
    /// machine matches or the machine has no key, and then an identity change is saved without any
    /// confirmation.
    /// </summary>
    private LicenceReader? _Licence;
    /// <summary>
    /// Set only when the default entity fails to load; BuildPage then shows just this message under
    /// the page header.
    /// </summary>
    private string? _Error;
    /// <summary>Administrator only — gates the advance-mentions feature.</summary>
    private bool _IsAdmin;

    /// <summary>
    /// An absent IBackOfficeRole service counts as not administrator, and IsAdminAsync is awaited
    /// only when the service exists.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // the advance-mentions feature is for administrators only
        _IsAdmin = Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role
            && await role.IsAdminAsync();

        // Both requests run one after the other before any result is checked; only the entity
        // result decides whether the page can load.
        ApiResult<BusinessEntity> entity = await BusinessEntityApi.GetDefaultBusinessEntityAsync();
        ApiResult<BusinessEntityHeader> header = await BusinessEntityApi.GetCurrentBusinessEntityHeaderAsync();
        if (!entity.IsSuccess || entity.Data == null)
        {
            _Error = L["LoadFailed", entity.ErrorMessage ?? string.Empty];
            return;
        }

        // Assigned even when the header request failed, leaving _Header null.
        _Header = header.Data;

        ApiResult<PosMachine[]?> machines = await PosMachineApi.GetPosMachinesApiAsync();
        // Machine names are compared ignoring case and the first match wins; a failed machine
        // request leaves Data null, so machine is null too.
        PosMachine? machine = machines.Data?.FirstOrDefault(m =>
            string.Equals(m.Name, PosContext.ServerMachineName, StringComparison.OrdinalIgnoreCase));
        _Licence = string.IsNullOrEmpty(machine?.LicenceKey) ? null : new LicenceReader(machine!.LicenceKey);
        // _Entity is assigned last, so the progress bar stays until the licence lookup has
        // finished as well.
        _Entity = entity.Data;
    }

    /// <summary>The message for the first mandatory field left empty; null when all fields are filled.</summary>
    private string? MissingField(BusinessEntity e)
    {
        (string? value, string label)[] fields =
        [
            (e.Name, L["NameRequired"]),
            (e.AltId1, L["SiretRequired"]),
            (e.AltId2, L["ApeRequired"]),
            (e.TaxRegime == 4 ? "x" : e.AltId3, L["VatRequired"]),
            (e.Extra1, L["LegalFormRequired"]),
            (e.Extra4, L["CapitalRequired"]),
            (e.Extra2, L["RcsRequired"]),
            (_Header?.AddressLine1, L["AddressRequired"]),
            (_Header?.City, L["CityRequired"]),
            (_Header?.PostalCode, L["PostalCodeRequired"]),
            (_Header?.Country, L["CountryRequired"])
        ];
        // The tuple order decides which message is shown when several fields are blank. When none
        // is blank, FirstOrDefault returns the default tuple, whose label is null, so the method
        // returns null. When TaxRegime is 4, the VAT entry gets a non-blank placeholder, so the
        // VAT number is never demanded; the identity tab drops its required mark on the same
        // condition.
        return fields.FirstOrDefault(f => string.IsNullOrWhiteSpace(f.value)).label;
    }

    /// <summary>
    /// Runs when Back is pressed: it validates the screen values, applies them to freshly fetched
    /// copies, confirms identity changes, saves and navigates back. Any failure or declined
    /// confirmation returns early and leaves the user on the page with the edits still in memory.
    /// </summary>
    private async Task SaveAndBackAsync()
    {
        BusinessEntity? edited = _Entity;
        // In read-only mode, or when the page never loaded, the method leaves without validating
        // or saving.
        if (edited == null || _ReadOnly)
        {
            await BackOfficeNavigation.BackAsync(Navigation);
            return;
        }

        string? missing = MissingField(edited);
        // A blank mandatory field stops the save here with a warning naming that field; nothing is
        // fetched or sent.
        if (missing != null)
        {
            Snackbar.Add(missing, Severity.Warning);
            return;
        }

        // Refetch both entity and header just before the update.
        ApiResult<BusinessEntity> fresh = await BusinessEntityApi.GetDefaultBusinessEntityAsync();
        // The header is requested twice. currentHeader is kept unmodified as the baseline, while
        // header receives the screen values, so that HasChanges can compare the two.
        ApiResult<BusinessEntityHeader> current = await BusinessEntityApi.GetCurrentBusinessEntityHeaderAsync();
        ApiResult<BusinessEntityHeader> headerResult = await BusinessEntityApi.GetCurrentBusinessEntityHeaderAsync();
        // Any failed or empty result aborts the save. The message shows the entity error if there
        // is one, otherwise the first header error.
        if (!fresh.IsSuccess || fresh.Data == null || !current.IsSuccess || current.Data == null
            || headerResult.Data == null)
        {
            Snackbar.Add(L["SaveError", fresh.ErrorMessage ?? current.ErrorMessage ?? string.Empty], Severity.Error);
            return;
        }

        BusinessEntity entity = fresh.Data;
        BusinessEntityHeader currentHeader = current.Data;
        BusinessEntityHeader header = headerResult.Data;

        // apply the screen fields onto both fresh instances
        CopyScreenFields(edited, entity);
        // The identity and legal fields go to the header from the fresh entity, which now holds
        // the screen values. The address comes from the screen header _Header. Contact fields, tax
        // regime and currency stay on the entity only.
        header.Name = entity.Name;
        header.NameAlias1 = entity.NameAlias1;
        header.NameAlias2 = entity.NameAlias2;
        header.AltId1 = entity.AltId1;
        header.AltId2 = entity.AltId2;
        header.AltId3 = entity.AltId3;
        header.Extra1 = entity.Extra1;
        header.Extra2 = entity.Extra2;
        header.Extra3 = entity.Extra3;
        header.Extra4 = entity.Extra4;
        header.AddressLine1 = _Header?.AddressLine1;
        header.AddressAdditionalInfo = _Header?.AddressAdditionalInfo;
        header.PostalCode = _Header?.PostalCode;
        header.City = _Header?.City;
        header.Country = _Header?.Country;
        // This flag decides both whether a confirmation is asked and whether the header is sent at
        // all.
        bool identityChanged = header.HasChanges(currentHeader);

        // identity changed → ask for confirmation
        bool acceptKey = false;
        // acceptKey tells the update call that the identity change was accepted. licenceToRequest
        // triggers the warning shown after a successful save.
        bool licenceToRequest = false;
        // Without a licence, the confirmations are skipped and acceptKey stays false even though
        // the identity changed.
        if (identityChanged && _Licence != null)
        {
            // ConfirmAsync yields null for No or a dismissed box, so anything but true cancels the
            // save.
            if (await ConfirmAsync(L["IdentityChangedConfirm"]) != true)
            {
                return;
            }
            // Only the name or AltId1 affects the licence. For example, changing only the postal
            // code makes identityChanged true but licenceToRequest false, so one confirmation is
            // asked and no warning follows. Changing the name with a non-Lite licence asks twice.
            licenceToRequest = header.Name != currentHeader.Name || header.AltId1 != currentHeader.AltId1;
            // only a non-Lite licence asks for a second confirmation
            if (licenceToRequest && !_Licence.IsLicenceLite
                && await ConfirmAsync(L["LicenceInvalidatedConfirm"]) != true)
            {
                return;
            }
            // Reached only after every required confirmation returned true.
            acceptKey = true;
        }

        // The edited header is attached only when it differs from the fetched one; otherwise the
        // entity is sent with a null header.
        entity.BusinessEntityHeader = identityChanged ? header : null;
        this.Services.ObservePermission(UserPermission.ModificationEntreprise, true, "Establishment.Save");

        // The update request carries the acceptKey decision and the server machine name.
        ApiResult<BusinessEntity> updated = await BusinessEntityApi.UpdateBusinessEntityAsync(entity, acceptKey, PosContext.ServerMachineName);
        if (!updated.IsSuccess)
        {
            // ApiMessages.ForDisplay formats the server error; a null result becomes an empty
            // string in the message.
            Snackbar.Add(L["SaveError", ApiMessages.ForDisplay(updated.ErrorMessage) ?? string.Empty], Severity.Error);
            return;
        }

        // The warning also appears for Lite licences, because licenceToRequest is set before the
        // Lite check, which only skips the second confirmation.
        if (licenceToRequest)
        {
            Snackbar.Add(L["RequestLicenceAgain"], Severity.Warning);
        }

        await BackOfficeNavigation.BackAsync(Navigation);
    }

    /// <summary>Opens the corporate search and copies the selected firm into the business entity and header.</summary>
    private async Task SearchCompanyAsync()
    {
        // ShowAsync returns the dialog reference, and awaiting its Result gives the closing
        // result. The dialog gets an empty title and a large full-width layout, and it closes on
        // Escape.
        DialogResult? result = await (await DialogService.ShowAsync<CompanySearchDialog>(
            string.Empty,
            new DialogOptions { MaxWidth = MaxWidth.Large, FullWidth = true, CloseOnEscapeKey = true })).Result;
        if (result == null || result.Canceled)
        {
            return;
        }
        // Only a CompanyDetails payload is used. Any other payload, or a page that has not loaded
        // yet, is ignored without a message.
        if (result.Data is not CompanyDetails company || _Entity == null)
        {
            return;
        }
        if (await ConfirmAsync(L["CompanyFillConfirm", company.CompanyName]) != true)
        {
            return;
        }
        // Only the screen copies change here; Back must still save them. Because Name and AltId1
        // feed the header, the filled values can trigger the identity and licence confirmations at
        // that point.
        _Entity.Name = company.CompanyName;
        _Entity.AltId1 = company.Siret;
        _Entity.AltId2 = company.Ape;
        _Entity.AltId3 = company.VatNumber;
        // Address fields are filled only when a header was loaded; AddressAdditionalInfo keeps its
        // current value.
        if (_Header != null)
        {
            _Header.AddressLine1 = company.AddressLine1;
            _Header.PostalCode = company.PostalCode;
            _Header.City = company.City;
            // An existing country is kept; a blank one becomes FRANCE.
            _Header.Country = string.IsNullOrWhiteSpace(_Header.Country) ? "FRANCE" : _Header.Country;
        }
    }

    /// <summary>Copies the screen-editable entity fields (everything but the header, ids and stamp).</summary>
    private static void CopyScreenFields(BusinessEntity from, BusinessEntity to)
    {
        // The target is the freshly fetched entity, so any field not listed keeps the value just
        // read from the server.
        to.Name = from.Name;
        to.NameAlias1 = from.NameAlias1;
        to.NameAlias2 = from.NameAlias2;
        to.AltId1 = from.AltId1;
        to.AltId2 = from.AltId2;
        to.AltId3 = from.AltId3;
        to.Extra1 = from.Extra1;
        to.Extra2 = from.Extra2;
        to.Extra3 = from.Extra3;
        to.Extra4 = from.Extra4;
        to.Phone = from.Phone;
        to.Mobile = from.Mobile;
        to.Fax1 = from.Fax1;
        to.Fax2 = from.Fax2;
        to.Email1 = from.Email1;
        to.Email2 = from.Email2;
        to.WebSite1 = from.WebSite1;
        to.WebSite2 = from.WebSite2;
        to.AdditionalInfo = from.AdditionalInfo;
        // The reference flag set by the Options menu toggle reaches the server through this line.
        to.IsRefBusinessEntity = from.IsRefBusinessEntity;
        to.TaxRegime = from.TaxRegime;
        to.CurrencyCode = from.CurrencyCode;
    }

    /// <summary>Localized Yes/No confirmation; true when the user chose Yes, else null.</summary>
    private Task<bool?> ConfirmAsync(string message)
        => DialogService.ShowMessageBoxAsync(L["Confirm"], message, yesText: L["Yes"], noText: null, cancelText: L["No"]);

    /// <summary>Navigates back without saving, confirming first.</summary>
    private async Task ExitWithoutSavingAsync()
    {
        // Only an explicit Yes leaves; No or a dismissed box keeps the user on the page with the
        // edits pending.
        if (await ConfirmAsync(L["ExitWithoutSavingConfirm"]) == true)
        {
            await BackOfficeNavigation.BackAsync(Navigation);
        }
    }

    /// <summary>
    /// The page is rendered in code. The title and the AppContent wrapper use sequence numbers 0 to
    /// 4, and the style block is added after the content.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, L["EstablishmentTitle"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildPage);
        builder.CloseComponent();

        builder.AddMarkupContent(4, PageStyles);
    }

    private void BuildPage(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(0);
        builder.AddComponentParameter(1, "Title", L["EstablishmentTitle"].Value);
        builder.AddAttribute(2, "LeftSection", (RenderFragment)BuildLeftSection);
        builder.AddAttribute(3, "RightSection", (RenderFragment)BuildRightSection);
        builder.CloseComponent();

        // A load error replaces the whole form but keeps the page header. Back then just navigates
        // away, because _Entity is null.
        if (_Error != null)
        {
            builder.OpenComponent<MudAlert>(4);
            builder.AddComponentParameter(5, "Severity", Severity.Warning);
            builder.AddComponentParameter(6, "Class", "ma-4");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, _Error)));
            builder.CloseComponent();
            return;
        }

        BusinessEntity? e = _Entity;
        // _Entity stays null until OnInitializedAsync finishes, so earlier renders show an
        // indeterminate progress bar.
        if (e == null)
        {
            builder.OpenComponent<MudProgressLinear>(8);
            builder.AddComponentParameter(9, "Color", Color.Primary);
            builder.AddComponentParameter(10, "Indeterminate", true);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<FormDialogStyles>(11);
        builder.CloseComponent();

        // The tab lambdas capture e, so every tab edits the same instance that SaveAndBackAsync
        // later reads as _Entity.
        builder.OpenComponent<MudTabs>(12);
        builder.AddComponentParameter(13, "Elevation", 0);
        builder.AddComponentParameter(14, "Class", "et-tabs");
        builder.AddComponentParameter(15, "TabPanelsClass", "et-panel");
        builder.AddAttribute(16, "ChildContent", (RenderFragment)(tabs =>
        {
            AddTab(tabs, 0, L["TabIdentity"].Value, panel => BuildIdentityTab(panel, e));
            AddTab(tabs, 10, L["TabContact"].Value, panel => BuildContactTab(panel, e));
            AddTab(tabs, 20, L["TabOther"].Value, panel => BuildOtherTab(panel, e));
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each tab uses three sequence numbers starting at its own, which is why the tabs are numbered
    /// 0, 10 and 20. Blazor matches frames by sequence number when diffing, so each call site needs
    /// distinct values.
    /// </summary>
    private static void AddTab(RenderTreeBuilder builder, int sequence, string text, RenderFragment content)
    {
        builder.OpenComponent<MudTabPanel>(sequence);
        builder.AddComponentParameter(sequence + 1, "Text", text);
        builder.AddAttribute(sequence + 2, "ChildContent", content);
        builder.CloseComponent();
    }

    private void BuildLeftSection(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HeaderButton>(0);
        builder.AddComponentParameter(1, "Icon", BackIcon);
        builder.AddComponentParameter(2, "Label", L["Back"].Value);
        // Back is the saving path. Only ExitWithoutSavingAsync, in the Options menu, leaves
        // without saving.
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, SaveAndBackAsync));
        builder.CloseComponent();
    }

    private void BuildRightSection(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HeaderMenu>(0);
        builder.AddComponentParameter(1, "Label", L["Options"].Value);
        // The menu stays disabled until the entity loads, which keeps the reference toggle's
        // _Entity! dereference from running on null.
        builder.AddComponentParameter(2, "Disabled", _Entity == null);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildMenuItems);
        builder.CloseComponent();
    }

    private void BuildMenuItems(RenderTreeBuilder builder)
    {
        AddMenuItem(builder, 0, BillingIcon, L["BillingData"].Value,
            EventCallback.Factory.Create(this, () => BillingDataDialog.ShowAsync(DialogService, L["BillingData"])));

        // Advance mentions require both the administrator flag resolved at load and support for
        // the advance-mentions feature.
        if (_IsAdmin && Features.Supports("advance-mentions"))
        {
            AddMenuItem(builder, 10, MentionsIcon, L["AdvanceMentions"].Value,
                EventCallback.Factory.Create(this, () => AdvanceMentionsDialog.ShowAsync(DialogService, L["AdvanceMentions"])));
        }

        // The fiscal item is passed as child content of PosFeature with the establishment-fiscal
        // code. Inside that fragment, numbering restarts at 0, and the click navigates without
        // running SaveAndBackAsync.
        builder.OpenComponent<PosFeature>(20);
        builder.AddComponentParameter(21, "Code", "establishment-fiscal");
        builder.AddAttribute(22, "ChildContent", (RenderFragment)(feature =>
            AddMenuItem(feature, 0, FiscalIcon, L["FiscalConfigurationTitle"].Value,
                EventCallback.Factory.Create(this, () => { NavigationManager.NavigateTo("settings/fiscal-configuration"); }))));
        builder.CloseComponent();

        // ?? binds tighter than ?:, so the icon is CheckedIcon only when an entity is loaded and
        // flagged. The click flips the flag on the screen copy only; the flag is saved through
        // CopyScreenFields on Back.
        AddMenuItem(builder, 30, _Entity?.IsRefBusinessEntity ?? false ? CheckedIcon : UncheckedIcon, L["RefEstablishment"].Value,
            EventCallback.Factory.Create(this, () => { _Entity!.IsRefBusinessEntity = !_Entity.IsRefBusinessEntity; }));

        AddMenuItem(builder, 40, CloseIcon, L["ExitWithoutSaving"].Value,
            EventCallback.Factory.Create(this, ExitWithoutSavingAsync));
    }

    /// <summary>
    /// Each item uses four consecutive sequence numbers, so items are spaced ten apart and
    /// PosFeature fits in 20 to 22.
    /// </summary>
    private static void AddMenuItem(RenderTreeBuilder builder, int sequence, string icon, string label, EventCallback onClick)
    {
        builder.OpenComponent<HeaderMenuItem>(sequence);
        builder.AddComponentParameter(sequence + 1, "Icon", icon);
        builder.AddComponentParameter(sequence + 2, "Label", label);
        builder.AddComponentParameter(sequence + 3, "OnClick", onClick);
        builder.CloseComponent();
    }

    /// <summary>
    /// Like the fields, the search button is disabled in read-only mode. The required marks mirror
    /// MissingField, including the VAT number becoming optional when TaxRegime is 4.
    /// </summary>
    private void BuildIdentityTab(RenderTreeBuilder builder, BusinessEntity e)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "et-grid");
        builder.AddContent(2, Field(L["CompanyName"], true, e.Name, v => e.Name = v));
        builder.OpenComponent<MudButton>(3);
        builder.AddComponentParameter(4, "Variant", Variant.Outlined);
        builder.AddComponentParameter(5, "StartIcon", SearchIcon);
        builder.AddComponentParameter(6, "Disabled", _ReadOnly);
        builder.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SearchCompanyAsync));
        builder.AddComponentParameter(8, "Class", "align-self-center");
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(content => content.AddContent(0, L["SearchCompany"].Value)));
        builder.CloseComponent();
        builder.AddContent(10, Field(L["TradeName"], false, e.NameAlias1, v => e.NameAlias1 = v));
        builder.AddContent(11, Field(L["CommercialGroup"], false, e.NameAlias2, v => e.NameAlias2 = v));
        builder.AddContent(12, Field(L["Siret"], true, e.AltId1, v => e.AltId1 = v));
        builder.AddContent(13, Field(L["ApeCode"], true, e.AltId2, v => e.AltId2 = v));
        builder.AddContent(14, Field(L["VatNumber"], e.TaxRegime != 4, e.AltId3, v => e.AltId3 = v));
        builder.AddContent(15, Field(L["LegalForm"], true, e.Extra1, v => e.Extra1 = v));
        builder.AddContent(16, Field(L["ShareCapital"], true, e.Extra4, v => e.Extra4 = v));
        builder.AddContent(17, Field(L["Rcs"], true, e.Extra2, v => e.Extra2 = v));
        builder.AddContent(18, Field(L["TradesRegister"], false, e.Extra3, v => e.Extra3 = v));
        builder.CloseElement();

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "et-title");
        builder.AddContent(21, L["PrimaryAddress"].Value);
        builder.CloseElement();

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "et-grid");
        // The address fields bind to _Header, not to the entity; their setters capture this local
        // reference.
        BusinessEntityHeader? address = _Header;
        if (address != null)
        {
            builder.AddContent(24, Field(L["Address"], true, address.AddressLine1, v => address.AddressLine1 = v));
            builder.AddContent(25, Field(L["AddressComplement"], false, address.AddressAdditionalInfo, v => address.AddressAdditionalInfo = v));
            builder.AddContent(26, Field(L["PostalCode"], true, address.PostalCode, v => address.PostalCode = v));
            builder.AddContent(27, Field(L["City"], true, address.City, v => address.City = v));
            builder.AddContent(28, Field(L["Country"], true, address.Country, v => address.Country = v));
        }
        builder.CloseElement();
    }

    private void BuildContactTab(RenderTreeBuilder builder, BusinessEntity e)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "et-grid");
        builder.AddContent(2, Field(L["Phone1"], false, e.Phone, v => e.Phone = v));
        builder.AddContent(3, Field(L["Phone2"], false, e.Mobile, v => e.Mobile = v));
        builder.AddContent(4, Field(L["Fax1"], false, e.Fax1, v => e.Fax1 = v));
        builder.AddContent(5, Field(L["Fax2"], false, e.Fax2, v => e.Fax2 = v));
        builder.AddContent(6, Field(L["Email1"], false, e.Email1, v => e.Email1 = v));
        builder.AddContent(7, Field(L["Email2"], false, e.Email2, v => e.Email2 = v));
        builder.AddContent(8, Field(L["WebSite1"], false, e.WebSite1, v => e.WebSite1 = v));
        builder.AddContent(9, Field(L["WebSite2"], false, e.WebSite2, v => e.WebSite2 = v));
        builder.CloseElement();
    }

    private void BuildOtherTab(RenderTreeBuilder builder, BusinessEntity e)
    {
        // Built directly rather than through Field to get eight lines; it has no dense margin and
        // no required mark.
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddComponentParameter(1, "Value", e.AdditionalInfo);
        builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<string>(this, (string v) => { e.AdditionalInfo = v; }));
        builder.AddComponentParameter(3, "ReadOnly", _ReadOnly);
        builder.AddComponentParameter(4, "Label", L["OtherInformation"].Value);
        builder.AddComponentParameter(5, "Variant", Variant.Outlined);
        builder.AddComponentParameter(6, "Lines", 8);
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns a fragment so callers can place it with AddContent. The asterisk is only a label
    /// mark, and MissingField enforces the rule. ValueChanged is created against this component, so
    /// each edit writes through set into the bound instance and the page re-renders.
    /// </summary>
    private RenderFragment Field(string label, bool required, string? value, Action<string> set) => builder =>
    {
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<string>(this, set));
        builder.AddComponentParameter(3, "Label", required ? label + " *" : label);
        builder.AddComponentParameter(4, "Variant", Variant.Outlined);
        builder.AddComponentParameter(5, "Margin", Margin.Dense);
        builder.AddComponentParameter(6, "ReadOnly", _ReadOnly);
        builder.CloseComponent();
    };

    private RenderFragment ReadOnly(string label, string? value) => builder =>
    {
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.AddComponentParameter(2, "Label", label);
        builder.AddComponentParameter(3, "Variant", Variant.Outlined);
        builder.AddComponentParameter(4, "Margin", Margin.Dense);
        builder.AddComponentParameter(5, "ReadOnly", true);
        builder.CloseComponent();
    };
}
