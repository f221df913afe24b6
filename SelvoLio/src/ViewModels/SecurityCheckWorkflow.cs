/*
 * Gates point-of-sale actions behind a sequence of security requirements. Each static factory
 * builds an instance with a title, the order, an ordered list of requirements and, optionally, a
 * permission whose outcome is recorded. Execute checks the machine licence when asked, then walks
 * the requirements in RunRequirementStep. For each requirement that applies, it may ask for a code
 * or an identification (AskCodeStep, AskCode) before checking the sales-type role (CheckRoleStep).
 * Every step passes control on through continuations: success runs the next step, while
 * cancellation or denial ends the chain through the callback. HasRole, CanOrder and
 * IsPriceChangeDenied expose the same role rules to other code.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

//Ce fichier est un machin de securite avec tous les controles ezt tout
public sealed partial class SecurityCheckWorkflow : BaseBusinessWorkFlow
{
    /// <summary>
    /// Shown through CancelStep when an entered value fails the check; the prompt below is used by
    /// both the numeric pad and the password dialog.
    /// </summary>
    private const string InvalidCodeMessage = "Code invalide";
    private const string CodePrompt = "Entrer le code pour continuer";

    public BaseBusinessPageViewModel PageViewModel { get; init; }
    public string Title { get; init; }
    public SalesOrder SalesOrder { get; init; }
    public IReadOnlyList<SecurityRequirement> Requirements { get; init; }
    public bool IsAdmin { get; init; }
    public bool CheckLicence { get; init; }
    /// <summary>
    /// Set only in AskCode, after a value passes its check; it stays null when no code was asked or
    /// when identification was used instead.
    /// </summary>
    public string EnteredCode { get; private set; }
    /// <summary>
    /// Set only by the identification path in AskCodeStep, to the identified user's login, which
    /// may itself be null.
    /// </summary>
    public string AuthorizedByLogin { get; private set; }
    /// <summary>
    /// Empty when no login was captured; a login of " caisse1 " is trimmed and upper-cased to
    /// "AUTORISE PAR CAISSE1".
    /// </summary>
    public string AuthorizedByText =>
        !string.IsNullOrWhiteSpace(AuthorizedByLogin)
            ? "AUTORISE PAR " + AuthorizedByLogin.Trim().ToUpperInvariant()
            : string.Empty;
    private UserPermission? ObservedPermission { get; }
    /// <summary>
    /// Null unless a permission is observed; ObserveDecision then falls back to a context with no
    /// sales type and no line.
    /// </summary>
    private Func<UserPermissionContext> ObservationContextFactory { get; }

    /// <summary>
    /// checkLicence: the machine's licence must be valid before any requirement is asked.
    /// observedPermission: the decision recorded once every requirement passed, in the context of
    /// the order's sales type and of the line.
    /// </summary>
    public SecurityCheckWorkflow(BaseBusinessPageViewModel pageViewModel, string title, SalesOrder salesOrder,
        IReadOnlyList<SecurityRequirement> requirements, bool isAdmin, bool checkLicence = false,
        UserPermission? observedPermission = null, SalesOrderDetail observedLine = null, bool isQuantityDecrease = true)
        : base(pageViewModel.ViewModelService)
    {
        PageViewModel = pageViewModel;
        Title = title;
        SalesOrder = salesOrder;
        Requirements = requirements;
        IsAdmin = isAdmin;
        CheckLicence = checkLicence;
        ObservedPermission = observedPermission;
        // The context is built lazily, so the sales type lookup runs only when a decision is
        // actually recorded. The closure captures the observed line and the decrease flag.
        if (observedPermission != null)
            ObservationContextFactory = () => ViewModelService.UserPermissions.CreateContext(
                salesOrder?.SalesTypeName is string salesTypeName ? ViewModelService.SalesTypeService.GetSalesType(salesTypeName) : null,
                observedLine, isQuantityDecrease);
    }

    /// <summary>
    /// One always-applying role requirement with no lock, so no code can replace the role. The
    /// licence is checked and the result is recorded as CanCashIn.
    /// </summary>
    public static SecurityCheckWorkflow ForCashIn(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder)
    {
        return new(pageViewModel, "ENCAISSER", salesOrder, new[]
        {
            new SecurityRequirement(ESalesTypeRoleFlag1.SalesOrderViewCash, null, true)
        }, false, true, UserPermission.CanCashIn);
    }

    /// <summary>
    /// Same shape as cash-in, but no permission is recorded and admin is always false.
    /// </summary>
    public static SecurityCheckWorkflow ForSplitSalesOrder(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder)
    {
        return new(pageViewModel, "SEPARER LA COMMANDE", salesOrder, new[]
        {
            new SecurityRequirement(ESalesTypeRoleFlag1.SalesOrderViewSplit, null, true)
        }, false, true);
    }

    /// <summary>
    /// Two always-applying requirements in order: the role first, then a print-note lock that takes
    /// the order's current note count.
    /// </summary>
    public static SecurityCheckWorkflow ForPrintNote(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, bool isAdmin = false)
    {
        return new(pageViewModel, "IMPRIMER LA NOTE", salesOrder, new[]
        {
            new SecurityRequirement(ESalesTypeRoleFlag1.SalesOrderPrintNote, null, true),
            new SecurityRequirement(null, FunctionSecurityLock.PrintNote(GetOptions(pageViewModel), salesOrder?.SalesOrderNoteCount), true)
        }, isAdmin, true);
    }

    public static SecurityCheckWorkflow ForFree(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, SalesOrderDetail salesOrderDetail, bool isAdmin = false)
    {
        var isFrench = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        // The title depends on the language and on whether the line is already free. Routing
        // through ForLinePriceChange makes the recorded permission CanFree.
        var title = isFrench
            ? salesOrderDetail.IsFree ? "RETIRER L'OFFERT" : "OFFRIR"
            : salesOrderDetail.IsFree ? "REMOVE COMPLIMENTARY STATUS" : "MAKE COMPLIMENTARY";

        return ForLinePriceChange(pageViewModel, salesOrder, salesOrderDetail, title, ESalesTypeRoleFlag1.SalesOrderDetailChangeFreeViewTicket, isAdmin);
    }

    public static SecurityCheckWorkflow ForPriceTypeChange(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, bool isAdmin = false)
    {
        // Lock only: no role, no licence check and no recorded permission.
        return new(pageViewModel, "CHANGER LA TARIFICATION", salesOrder, new[]
        {
            new SecurityRequirement(null, FunctionSecurityLock.Discount(GetOptions(pageViewModel)), true)
        }, isAdmin);
    }

    public static SecurityCheckWorkflow ForDiscount(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, SalesOrderDetail salesOrderDetail, bool isAdmin = false)
    {
        return ForLinePriceChange(pageViewModel, salesOrder, salesOrderDetail, "REMISE", ESalesTypeRoleFlag1.SalesOrderDetailChangeDiscountViewPercent, isAdmin);
    }

    public static SecurityCheckWorkflow ForUnitPrice(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, SalesOrderDetail salesOrderDetail, decimal newUnitPrice, bool isAdmin = false)
    {
        // A negative new price needs the negative-price role, while zero or positive uses the
        // discount role. For example, -2.50 selects CanSetNegativePrice, which ForLinePriceChange
        // also maps to the recorded permission.
        var role = newUnitPrice < 0 ? ESalesTypeRoleFlag1.CanSetNegativePrice : ESalesTypeRoleFlag1.SalesOrderDetailChangeDiscountViewPercent;
        return ForLinePriceChange(pageViewModel, salesOrder, salesOrderDetail, "CHANGER PRIX", role, isAdmin);
    }

    public static SecurityCheckWorkflow ForUnitPriceEntry(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, SalesOrderDetail salesOrderDetail, bool isAdmin = false)
    {
        // True only when the current user holds the discount role for the order's sales type.
        // HasRole returns true outright when role security is off.
        bool forceSecurity =
            HasRole(
                    pageViewModel.ViewModelService
                  , salesOrder != null
                  , salesOrder?.SalesTypeName
                  , ESalesTypeRoleFlag1.SalesOrderDetailChangeDiscountViewPercent
                ) == true;

        // A user with the discount role gets a discount-role requirement, recorded as CanDiscount.
        // Anyone else gets the negative-price role, recorded as CanSetNegativePrice.
        var role = forceSecurity ? ESalesTypeRoleFlag1.SalesOrderDetailChangeDiscountViewPercent : ESalesTypeRoleFlag1.CanSetNegativePrice;
        return ForLinePriceChange(pageViewModel, salesOrder, salesOrderDetail, "CHANGER PRIX", role, isAdmin);
    }
    public static SecurityCheckWorkflow ForFreeLine(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, bool isAdmin = false)
    {
        var isFrench = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        var title = isFrench ? "LIGNE LIBRE" : "FREE LINE";
        // The free-line role comes from the free-line gesture rights. .Value throws if no
        // sales role is set there.
        var role = GestureRights.Of(Gesture.FreeLine).SalesRole.Value;

        // No line is passed, so the observation context carries no line.
        return ForLinePriceChange(pageViewModel, salesOrder, null, title, role, isAdmin);
    }

    private static SecurityCheckWorkflow ForLinePriceChange(
        BaseBusinessPageViewModel pageViewModel
      , SalesOrder salesOrder
      , SalesOrderDetail salesOrderDetail
      , string title
      , ESalesTypeRoleFlag1 role
      , bool isAdmin)
    {
        var options = GetOptions(pageViewModel);
        // The free role maps to CanFree and the negative-price role to CanSetNegativePrice. Any
        // other role, including the discount role or a free-line role from gesture rights, maps to
        // CanDiscount.
        var permission = role == ESalesTypeRoleFlag1.SalesOrderDetailChangeFreeViewTicket
            ? UserPermission.CanFree
            : role == ESalesTypeRoleFlag1.CanSetNegativePrice
                ? UserPermission.CanSetNegativePrice
                : UserPermission.CanDiscount;

        // One always-applying requirement that pairs the role with the discount lock. The licence
        // is not checked. The line becomes the observed line, and isQuantityDecrease keeps its
        // default of true.
        return new(
            pageViewModel,
            title,
            salesOrder,
            [new(role, FunctionSecurityLock.Discount(options), true)],
            isAdmin,
            false,
            permission,
            salesOrderDetail
        );
    }

    public static SecurityCheckWorkflow ForOpenDrawer(BaseBusinessPageViewModel pageViewModel, bool isAdmin = false)
    {
        // No order is passed, so any sales type lookup falls back to the default sales type. With
        // no role, only the lock decides.
        return new(pageViewModel, "OUVRIR LE TIROIR", null, new[]
        {
            new SecurityRequirement(null, FunctionSecurityLock.OpenDrawer(GetOptions(pageViewModel)), true)
        }, isAdmin);
    }

    public static SecurityCheckWorkflow ForCancelSalesOrder(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, bool isAdmin = false)
    {
        // The role and the cancel lock sit in the same requirement, so a valid code can stand in
        // for the role. The result is recorded as CanVoidOrder.
        return new(pageViewModel, "ABANDONNER LA COMMANDE", salesOrder, new[]
        {
            new SecurityRequirement(ESalesTypeRoleFlag1.SalesOrderDeleteAll, FunctionSecurityLock.CancelSalesOrder(GetOptions(pageViewModel)), true)
        }, isAdmin, false, UserPermission.CanVoidOrder);
    }

    public static SecurityCheckWorkflow ForDeclareLost(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, bool isAdmin = false)
    {
        return new(pageViewModel, "DECLARER EN PERTE", salesOrder, new[]
        {
            new SecurityRequirement(
                null,
                FunctionSecurityLock.CancelSalesOrder(GetOptions(pageViewModel)),
                !pageViewModel.ViewModelService.ConfigDataStore.GetBusinessConfigurationSystemConfiguration().Data.UseRoleSecurity)
        }, isAdmin);
    }

    public static SecurityCheckWorkflow ForProductReturn(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, bool isAdmin = false)
    {
        // Reuses the cancel-order lock as the identification gate for returns; it always applies.
        return new(pageViewModel, "IDENTIFICATION OBLIGATOIRE POUR EFFECTUER UN RETOUR", salesOrder, new[]
        {
            new SecurityRequirement(
                null,
                FunctionSecurityLock.CancelSalesOrder(GetOptions(pageViewModel)),
                true)
        }, isAdmin);
    }

    public static SecurityCheckWorkflow ForChangeQty(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, SalesOrderDetail salesOrderDetail, double newQty, bool isAdmin = false)
    {
        var options = GetOptions(pageViewModel);
        // An increase, or an unchanged quantity, makes all three requirements below inapplicable.
        var isQuantityDecrease = newQty < salesOrderDetail.Qty;

        // Three tiers checked in order. For example, decreasing 3 to 2 on a started line with
        // SendStatus 0 applies only the first tier, or also the third if the status has reached
        // PendingPayment. The recorded permission depends on whether the line was sent.
        return new(pageViewModel, "MODIFIER LA QUANTITE", salesOrder,
        [
            new SecurityRequirement(
                ESalesTypeRoleFlag1.SalesOrderDetailReduceBeforeSend,
                FunctionSecurityLock.ChangeQty(options),
                isQuantityDecrease && salesOrderDetail.Status >= ESalesStatus.Started),
            new SecurityRequirement(
                ESalesTypeRoleFlag1.SalesOrderDetailReduceAfterSend,
                FunctionSecurityLock.ChangePreparingQty(options),
                isQuantityDecrease && salesOrderDetail.SendStatus >= 1),
            new SecurityRequirement(
                ESalesTypeRoleFlag1.SalesOrderDetailReduceAfterPrint,
                null,
                isQuantityDecrease && salesOrderDetail.Status >= ESalesStatus.PendingPayment)
        ], isAdmin, false, salesOrderDetail.SendStatus >= 1 ? UserPermission.CanReduceQuantityAfterSend : UserPermission.CanReduceQuantity, salesOrderDetail, isQuantityDecrease);
    }

    public static SecurityCheckWorkflow ForEditLine(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, SalesOrderDetail salesOrderDetail, bool isAdmin = false)
    {
        // No decrease test here: the tiers depend only on send and print state, and no permission
        // is recorded.
        return new(pageViewModel, "MODIFIER LA LIGNE", salesOrder, new[]
        {
            new SecurityRequirement(ESalesTypeRoleFlag1.SalesOrderDetailReduceAfterSend, FunctionSecurityLock.ChangePreparingQty(GetOptions(pageViewModel)), salesOrderDetail.SendStatus >= 1),
            new SecurityRequirement(ESalesTypeRoleFlag1.SalesOrderDetailReduceAfterPrint, null, salesOrderDetail.Status >= ESalesStatus.PendingPayment)
        }, isAdmin);
    }

    private static FunctionSecurityOptions GetOptions(BaseBusinessPageViewModel pageViewModel)
    {
        // Options are read fresh on each call from the function security manager.
        return pageViewModel.ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options;
    }

    protected override void Execute(Action<bool?> callback)
    {
        // The licence is checked before any dialog opens, and only when CheckLicence is set.
        if (CheckLicence && !ViewModelService.PosMachineService.IsValid())
        {
            CancelStep(callback, "Licence invalide");
            return;
        }

        // A true result is recorded as allowed. Denial is recorded inside CheckRoleStep, and
        // cancellations record nothing.
        RunRequirementStep(0, result =>
        {
            if (result == true)
            {
                ObserveDecision(true);
            }

            callback(result);
        });
    }

    /// <summary>
    /// Walks the list recursively: each step's continuation calls the next index. An empty list
    /// goes straight to FinalStep.
    /// </summary>
    private void RunRequirementStep(int index, Action<bool?> callback)
    {
        if (index >= Requirements.Count)
        {
            FinalStep(callback);
            return;
        }

        var requirement = Requirements[index];

        if (!requirement.Applies)
        {
            RunRequirementStep(index + 1, callback);
            return;
        }

        // True only for a requirement whose lock exists and is secured; a null lock never prompts
        // for a code.
        var allows = requirement.Lock?.IsSecured == true;
        // IsCodeRequired receives the lock state, the admin flag, the role-security setting, and
        // whether the user already holds the role. The role is looked up only when the lock is
        // secured and a role is set.
        if (SecurityCodeRules.IsCodeRequired(allows, IsAdmin, UseRoleSecurity, allows && requirement.Role.HasValue && HasRole(requirement.Role.Value)))
        {
            // After a valid code, CheckRoleStep gets isCodeEntered true, so the code stands in for
            // the role.
            AskCodeStep(requirement.Lock!.Value, () => CheckRoleStep(requirement, true, () => RunRequirementStep(index + 1, callback), callback), callback);
        }
        else
        {
            // When the lock is secured but no code is required, allows is true and the role check
            // is skipped. Without a secured lock, the role itself must be held.
            CheckRoleStep(requirement, allows, () => RunRequirementStep(index + 1, callback), callback);
        }
    }

    private void CheckRoleStep(SecurityRequirement requirement, bool isCodeEntered, Action next, Action<bool?> callback)
    {
        // Passes when there is no role, a code was accepted, or the user holds the role.
        if (!requirement.Role.HasValue || isCodeEntered || HasRole(requirement.Role.Value))
        {
            next();
            return;
        }

        // When CanSetNegativePrice is observed, a denial is recorded only if the missing role is
        // the negative-price role. For other permissions, every role denial is recorded.
        if (ObservedPermission != UserPermission.CanSetNegativePrice || requirement.Role.Value == ESalesTypeRoleFlag1.CanSetNegativePrice)
            ObserveDecision(false);

        // The denial message runs asynchronously, and the callback gets false only after it
        // closes.
        FireAndForget.Forget(
            DenyAccessAsync(callback),
            callback,
            nameof(CheckRoleStep));
    }

    private async Task DenyAccessAsync(Action<bool?> callback)
    {
        await ShowAccessDeniedAsync(ViewModelService);
        callback(false);
    }

    private void ObserveDecision(bool currentAllowed)
    {
        // Nothing is recorded without an observed permission. The fallback context has no sales
        // type, no line, and the decrease flag set to true.
        if (ObservedPermission is UserPermission permission)
            ViewModelService.UserPermissions.Observe(
                permission,
                currentAllowed,
                nameof(SecurityCheckWorkflow),
                ObservationContextFactory
                    ?? (() => ViewModelService.UserPermissions.CreateContext(null, null, true)));
    }

    private bool HasRole(ESalesTypeRoleFlag1 role)
    {
        return HasRole(
            ViewModelService,
            SalesOrder != null,
            SalesOrder?.SalesTypeName,
            role);
    }

    private bool UseRoleSecurity =>
        ViewModelService.ConfigDataStore.GetBusinessConfigurationSystemConfiguration().Data.UseRoleSecurity;

    public static bool HasSalesManagement(ViewModelService viewModelService, User user)
    {
        return RoleRights.HasSalesManagement(
            user,
            viewModelService.ConfigDataStore.GetBusinessConfigurationSystemConfiguration().Data.UseRoleSecurity);
    }

    public static bool HasRole(ViewModelService viewModelService, bool hasOrder, string salesTypeName, ESalesTypeRoleFlag1 role)
    {
        // No user, or a user without sales management, is refused before role security is
        // considered. With role security off, sales management alone is enough.
        var user = viewModelService.UserService.GetCurrentUser();
        if (user == null || !HasSalesManagement(viewModelService, user))
            return false;

        if (!viewModelService.ConfigDataStore.GetBusinessConfigurationSystemConfiguration().Data.UseRoleSecurity)
            return true;

        return RoleRights.HasSalesTypeRole1(user, ResolveSalesType(viewModelService, hasOrder, salesTypeName), role);
    }

    public static bool CanOrder(ViewModelService viewModelService, SalesType salesType = null)
    {
        // With role security off, ordering is allowed before any user lookup. A missing user is
        // replaced by an empty User, which is then run through the same checks.
        if (!viewModelService.ConfigDataStore.GetBusinessConfigurationSystemConfiguration().Data.UseRoleSecurity)
            return true;

        var user = viewModelService.UserService.GetCurrentUser() ?? new User();
        return HasSalesManagement(viewModelService, user)
               && RoleRights.HasSalesTypeRole1(user, salesType ?? viewModelService.SalesTypeService.GetDefaultSalesType(), ESalesTypeRoleFlag1.CanOrder);
    }

    public static bool IsPriceChangeDenied(BaseBusinessPageViewModel pageViewModel, SalesOrder salesOrder, ESalesTypeRoleFlag1 role)
    {
        // Denied only when the user lacks the role and the discount lock is not secured, that is,
        // when no code could stand in for the role.
        return !HasRole(pageViewModel.ViewModelService, salesOrder != null, salesOrder?.SalesTypeName, role)
            && !FunctionSecurityLock.Discount(GetOptions(pageViewModel)).IsSecured;
    }

    private void AskCodeStep(FunctionSecurityLock functionLock, Action next, Action<bool?> callback)
    {
        var options = ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options;

        // Code checks compare against configured codes, identification checks open a login dialog,
        // and any other check falls to the lock's own code.
        switch (functionLock.Check)
        {
            case ESecurityCodeCheck.AdminCode:
            case ESecurityCodeCheck.ManagerCode:
            case ESecurityCodeCheck.SalesCode:
                // Admin codes are always candidates for the numeric test, manager codes for the
                // manager and sales checks, and sales codes only for the sales check. The pad is
                // numeric only if every non-empty candidate is all digits.
                AskCode(value => SecurityCodeRules.IsCodeAccepted(options, functionLock.Check, null, value), IsNumeric(
                    options.AdminCode,
                    functionLock.Check == ESecurityCodeCheck.ManagerCode || functionLock.Check == ESecurityCodeCheck.SalesCode ? options.ManagerCode : null,
                    functionLock.Check == ESecurityCodeCheck.SalesCode ? options.SalesCode : null), next, callback);
                break;

            case ESecurityCodeCheck.AdminId:
            case ESecurityCodeCheck.ManagerId:
            case ESecurityCodeCheck.UserId:
                // On success, the identified user's login feeds AuthorizedByText; a cancelled
                // dialog ends the chain.
                ViewModelService.ShowIdentificationWindowsOverlayAsync(Title, functionLock.Check, (dialogResult, identifiedUser) =>
                {
                    if (dialogResult == true)
                    {
                        AuthorizedByLogin = identifiedUser?.Login;
                        next();
                    }
                    else
                    {
                        CancelStep(callback);
                    }
                });
                break;

            default:
                // A lock with an empty specific code passes without a prompt.
                if (string.IsNullOrEmpty(functionLock.SpecificCode))
                {
                    next();
                    return;
                }

                AskCode(value => value == functionLock.SpecificCode, IsNumeric(functionLock.SpecificCode), next, callback);
                break;
        }
    }

    private static bool IsNumeric(params string[] expectedCodes)
    {
        // Null or empty codes are ignored, so all-empty input yields true. For example, ("1234",
        // "") gives true, and ("12a") gives false.
        return expectedCodes.Where(code => !string.IsNullOrEmpty(code)).All(code => code.All(char.IsAsciiDigit));
    }

    private void AskCode(Func<string, bool> isValid, bool isNumeric, Action next, Action<bool?> callback)
    {
        if (isNumeric)
        {
            ViewModelService.ShowNumericOverlayAsync(Title, CodePrompt, (dialogResult, value) =>
            {
                if (dialogResult != true)
                {
                    CancelStep(callback);
                    return;
                }

                if (isValid(value))
                {
                    EnteredCode = value;
                    next();
                }
                else
                {
                    CancelStep(callback, InvalidCodeMessage);
                }
            });

            return;
        }

        // The password dialog shows the title and the prompt on two lines.
        ViewModelService.ShowPassword($"{Title}\n{CodePrompt}", string.Empty, string.Empty, (dialogResult, value) =>
        {
            if (dialogResult != true)
            {
                CancelStep(callback);
                return;
            }

            if (isValid(value))
            {
                EnteredCode = value;
                next();
            }
            else
            {
                CancelStep(callback, InvalidCodeMessage);
            }
        });
    }

    private SalesType GetDefaultSalesType()
    {
        // Resolves from this workflow's own order, with the same fallbacks as the static version.
        return ResolveSalesType(SalesOrder != null, SalesOrder?.SalesTypeName);
    }

    private SalesType ResolveSalesType(bool hasOrder, string salesTypeName)
    {
        return ResolveSalesType(ViewModelService, hasOrder, salesTypeName);
    }

    private static SalesType ResolveSalesType(ViewModelService viewModelService, bool hasOrder, string salesTypeName)
    {
        // Fallback chain: the order's sales type if there is an order; otherwise the configured
        // default name, or "DIR" when that is empty. If the lookup still finds nothing, "DIR" is
        // tried once more.
        var salesType = hasOrder ? viewModelService.SalesTypeService.GetSalesType(salesTypeName) : null;
        if (salesType == null)
        {
            var name = viewModelService.SettingsService.DefaultSalesTypeName;
            if (string.IsNullOrEmpty(name))
                name = "DIR";

            salesType = viewModelService.SalesTypeService.GetSalesType(name);
        }

        return salesType ?? viewModelService.SalesTypeService.GetSalesType("DIR");
    }

    public static Task ShowAccessDeniedAsync(ViewModelService viewModelService, ColorPalette colorPalette = null)
    {
        var isFrench = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        // Title and text follow the current language; the only button uses the localized Valid
        // label.
        return viewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Warning,
            isFrench ? "ACCÈS REFUSÉ" : "ACCESS DENIED",
            isFrench ? "Vous n'avez pas accès à cette fonctionnalité" : "You do not have access to this feature",
            null,
            AppRes.Valid,
            null,
            colorPalette);
    }

}
