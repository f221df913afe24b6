/*
 * Edits a Role inside a MudBlazor dialog. On init it copies the role's name, description and five
 * flag words into local fields; the rights rows read and toggle single bits of those copies.
 * SaveAsync checks the trimmed name against TakenNames, writes the copies onto the Role, and calls
 * the role API. If the call fails it restores the earlier values, and if it succeeds it marks
 * rights as changed and closes with Ok(true). OpenAsync shows the dialog and returns whether it
 * ended without cancel.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Administration.Roles;

[Authorize]
public partial class RoleFormDialog {

    /// <summary>
    /// Supplied by the enclosing dialog; SaveAsync closes through it, so the component only works
    /// when shown as a dialog.
    /// </summary>
    [CascadingParameter]
    IMudDialogInstance MudDialog { get; set; } = default!;

    /// <summary>
    /// The object being edited is changed in place, so after a successful save the caller already
    /// holds the new values.
    /// </summary>
    [Parameter, EditorRequired]
    public Role Role { get; set; } = default!;

    /// <summary>
    /// Compared case-insensitively with the trimmed name. If it contains this role's own current
    /// name, saving without renaming is refused.
    /// </summary>
    [Parameter]
    public IReadOnlyCollection<string> TakenNames { get; set; } = [];

    [Inject] IServiceProvider Services { get; set; } = default!;
    [Inject] ISnackbar Snackbar { get; set; } = default!;
    [Inject] BackOfficeChanges Changes { get; set; } = default!;
    [Inject] RoleApiService RoleApiService { get; set; } = default!;
    [Inject] IStringLocalizer<AdministrationText> L { get; set; } = default!;

    [Inject] EstablishmentCurrency Currency { get; set; } = default!;

    string _Name = string.Empty;
    string _Description = string.Empty;

    /// <summary>
    /// Working copies of Role.xFlags1 to xFlags5, in that order. Toggling a right changes only
    /// these until SaveAsync writes them back.
    /// </summary>
    int _BaseFlags, _SpFlags, _OtherFlags, _AppFlags, _RoleFlags;
    bool _Saving;

    /// <summary>
    /// True only when every bit of the mask is set: Has(0b0110, 0b0010) is true, Has(0b0110,
    /// 0b0011) is false.
    /// </summary>
    static bool Has(int flags, int bit) => (flags & bit) == bit;
    /// <summary>
    /// Sets or clears the mask bits: With(0b0100, 0b0001, true) gives 0b0101, and With(0b0101,
    /// 0b0100, false) gives 0b0001.
    /// </summary>
    static int With(int flags, int bit, bool on)
        => on ? flags | bit : flags & ~bit;

    bool IsAdminRole => Role.RoleId == Role.Admin;

    /// <summary>
    /// Copying here rather than binding to Role means cancelling the dialog leaves the Role
    /// untouched.
    /// </summary>
    protected override void OnInitialized() {
        _BaseFlags = Role.xFlags1;
        _SpFlags = Role.xFlags2;
        _OtherFlags = Role.xFlags3;
        _AppFlags = Role.xFlags4;
        _RoleFlags = Role.xFlags5;

        // Null becomes empty so the Trim calls in SaveAsync never see null.
        _Name = Role.Name ?? string.Empty;
        _Description = Role.Description ?? string.Empty;
    }

    // ── Rights rows ────────────────────────────────────────────────

    // One right = a label + a getter/setter over one bit of a row flags
    // enum.
    sealed record Right(string Label, Func<bool> Get, Action<bool> Set);

    /// <summary>
    /// Rebuilt on every read, but each getter and setter closes over this component's fields, so
    /// toggles persist across rebuilds.
    /// </summary>
    IEnumerable<Right> Access => [
        App(L["CanAccessSalesApps"], EUserApplication.CanAccessSalesApps),
        Role1(L["CanAccessToSalesApp"], ERoleFlag1.CanAccessToSalesApp),
        Role1(L["CanAccessClosedSalesOrdersApp"], ERoleFlag1.CanAccessToClosedSalesOrdersApp),
        Role1(L["CanAccessToCustomers"], ERoleFlag1.CanAccessToCustomers),
        Role1(L["CanCreateLost"], ERoleFlag1.CanCreateLost),
    ];

    /// <summary>
    /// Holds raw ESalesTypeRoleFlag1 bits instead of Right records, so reading or setting one needs
    /// Has and With on whichever flag field it is applied to.
    /// </summary>
    IEnumerable<(string Label, ESalesTypeRoleFlag1 Bit)> SalesRights => [
        (L["CanOrder"], ESalesTypeRoleFlag1.CanOrder),
        (L["CanPrintNote"], ESalesTypeRoleFlag1.CanPrintNote),
        (L["CanCashIn"], ESalesTypeRoleFlag1.CanCashIn),
        (L["CanPrintProof"], ESalesTypeRoleFlag1.CanPrintProof),
        (L["CanTransferLocation"], ESalesTypeRoleFlag1.CanTransferLocation),
        (L["CanCancelBeforeSend"], ESalesTypeRoleFlag1.CanCancelBeforeSend),
        (L["CanCancelAfterSend"], ESalesTypeRoleFlag1.CanCancelAfterSend),
        (L["CanCancelAfterNote"], ESalesTypeRoleFlag1.CanCancelAfterNote),
        (L["CanFree"], ESalesTypeRoleFlag1.CanFree),
        (L["CanDiscount"], ESalesTypeRoleFlag1.CanDiscount),
        (L["CanSetNegativePrice"], ESalesTypeRoleFlag1.CanSetNegativePrice),
        (L["CanFixPayment"], ESalesTypeRoleFlag1.CanFixPayment),
        (L["CanCancelSalesOrderNote"], ESalesTypeRoleFlag1.CanCancelSalesOrderNote),
        (L["CanSplitSalesOrder"], ESalesTypeRoleFlag1.CanSplitSalesOrder),
        (L["CanRePrintLastReceipt"], ESalesTypeRoleFlag1.CanRePrintLastReceipt),
    ];

    // Heading + its Right rows.
    IEnumerable<(string Heading, Right[] Rights)> OtherRights => [
        (L["SectionStock"], [
            App(L["StockManagement"], EUserApplication.CanHowHisOwnStock),
            App(L["IgnoreOutOfStockRight"], EUserApplication.CanIgnoreAllOutOfStock),
        ]),
        (L["SectionEndOfService"], [
            App(L["EndOfServiceManagement"], EUserApplication.CanAccessToEndOfServicesApp),
            Role1(L["CanDoEndOfService"], ERoleFlag1.CanDoEndOfService),
            Role1(L["CanAccessToUserReport"], ERoleFlag1.CanAccessToUserReport),
            Role1(L["CanCreateNegativeReceipts"], ERoleFlag1.CanCreateNegativeReceipts),
        ]),
        (L["SectionBusiness"], [
            App(L["BusinessManagement"], EUserApplication.CanAccessToBusiness),
            Role1(L["CanAccessToStatisticApp"], ERoleFlag1.CanAccessToStatisticApp),
            Role1(L["CanAccessToArchiveApp"], ERoleFlag1.CanAccessToArchiveApp),
            App(L["LogManagement"], EUserApplication.CanConsultLogs),
        ]),
        (L["SectionProducts"], [
            App(L["ProductManagement"], EUserApplication.CanMaintainProducts),
        ]),
        (L["SectionUsers"], [
            App(L["UserManagement"], EUserApplication.CanMaintainUsers),
        ]),
        (L["SectionSettings"], [
            App(L["TechAdmin"], EUserApplication.CanMaintainTech),
        ]),
        (L["SectionTools"], [
            App(L["Quit"], EUserApplication.CanQuit),
            App(L["CashDrawer"], EUserApplication.CanOpenCashDrawer),
            App(L["Calc"], EUserApplication.CanAccessCalc),
            App(L["CashCounter"], EUserApplication.CanPutMoneyInOrOutOfTheCash),
        ]),
    ];

    /// <summary>
    /// Getter tests the bit in _AppFlags; setter rewrites _AppFlags with that bit on or off,
    /// leaving other bits intact.
    /// </summary>
    Right App(string label, EUserApplication bit) => new(
        label, () => Has(_AppFlags, (int)bit), v => _AppFlags = With(_AppFlags, (int)bit, v));

    /// <summary>
    /// Same pattern over _RoleFlags, which is saved as xFlags5.
    /// </summary>
    Right Role1(string label, ERoleFlag1 bit) => new(
        label, () => Has(_RoleFlags, (int)bit), v => _RoleFlags = With(_RoleFlags, (int)bit, v));

    // ── Save / cancel ──────────────────────────────────────────────

    async Task SaveAsync() {
        // Trimming first means a whitespace-only name counts as empty, and "Admin " clashes with
        // "admin".
        var name = _Name.Trim();
        if (name.Length == 0 || TakenNames.Contains(name, StringComparer.OrdinalIgnoreCase))
        {
            // An empty name is reported before the taken-name case.
            Snackbar.Add(L[name.Length == 0 ? "RoleNameRequired" : "RoleNameTaken", name], Severity.Error);
            return;
        }

        // Optimistic edit on the object handed in, rolled back on failure.
        var original = (Role.Name, Role.Description, Role.xFlags1, Role.xFlags2, Role.xFlags3, Role.xFlags4, Role.xFlags5);
        // Description is trimmed too but, unlike the name, may end up empty.
        Role.Name = name;
        Role.Description = _Description.Trim();
        Role.xFlags1 = _BaseFlags;
        Role.xFlags2 = _SpFlags;
        Role.xFlags3 = _OtherFlags;
        Role.xFlags4 = _AppFlags;
        Role.xFlags5 = _RoleFlags;

        // _Saving is true only while the API call is awaited.
        _Saving = true;
        this.Services.ObservePermission(UserPermission.CanMaintainUsers, true, "Role.Save");
        var result = await RoleApiService.SaveRoleApiAsync(Role);
        _Saving = false;

        // Each field is restored from the tuple, so Role matches its state before the edit. The
        // dialog stays open with the local fields intact, so the user can retry.
        if (!result.IsSuccess)
        {
            Role.Name = original.Name;
            Role.Description = original.Description;
            Role.xFlags1 = original.xFlags1;
            Role.xFlags2 = original.xFlags2;
            Role.xFlags3 = original.xFlags3;
            Role.xFlags4 = original.xFlags4;
            Role.xFlags5 = original.xFlags5;
            Snackbar.Add($"{L["Error"]} : {result.ErrorMessage}", Severity.Error);
            return;
        }

        // Reached only on success; the Ok(true) result is what OpenAsync turns into true.
        Changes.Mark(ETransferConfigDataFlag.Rights);
        MudDialog.Close(DialogResult.Ok(true));
    }

    public static async Task<bool> OpenAsync(
        IDialogService dialogService,
        Role role,
        IReadOnlyCollection<string> takenNames)
    {
        // Clicking the backdrop does not dismiss, so the dialog ends only by closing or
        // cancelling.
        var options = new DialogOptions {
            MaxWidth = MaxWidth.Medium,
            FullWidth = true,
            BackdropClick = false,
        };
        var parameters = new DialogParameters<RoleFormDialog> {
            { x => x.Role, role },
            { x => x.TakenNames, takenNames },
        };

        var dialog = await dialogService.ShowAsync<RoleFormDialog>(
            role.Name, parameters, options);
        var result = await dialog.Result;
        // A null result and a cancelled one both give false.
        return result is not null && !result.Canceled;
    }
}
