/*
 * Exposes the permission flags of a RoleFormDialogModel as static getter, setter and path
 * functions, grouped by flag. Each getter returns a pair: the flag's value, falling back to false,
 * and whether the object that owns the flag was reached, so a caller can tell a real false from a
 * missing link. Each setter walks the same chain and writes only when the owner is non-null;
 * otherwise the value is dropped. The object-returning functions yield each step of a chain in
 * order: the model, its Role, then Role1 or UserApplicationRole. Selection flags, OptionsVisible
 * and CancelCommand sit directly on the model, so their chains are one step long.
 */
namespace SelvoLio.Views;

public partial class RoleFormDialog
{
    /// <summary>
    /// Chain for the PreviousToggle group: the model, its Role, then that Role's
    /// UserApplicationRole, one object per function.
    /// </summary>
    static object? PreviousToggleModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static object? PreviousToggleRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role;
    static object? PreviousToggleUserApplicationRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role.UserApplicationRole;
    /// <summary>
    /// Reads through Role.Role1. With Role1 present and the flag true the result is (true, true).
    /// With Role set but Role1 null it is (false, false), where the second item marks the false as
    /// a fallback.
    /// </summary>
    static (bool, bool) GetCanAccessToStatisticApp(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.Role?.Role1?.CanAccessToStatisticApp ?? false, i?.Role?.Role1 != null);
    /// <summary>
    /// The chain is read once and captured in r, and the write goes to that instance. If any link
    /// is null, nothing is written and no exception is raised.
    /// </summary>
    static void SetCanAccessToStatisticApp(SelvoLio.ViewModels.RoleFormDialogModel? i, bool b) { if (i?.Role?.Role1 is { } r) r.CanAccessToStatisticApp = b; }
    /// <summary>
    /// The statistic-app chain ends at Role1, the same owner whose presence the getter reports as
    /// its second item.
    /// </summary>
    static object? StatisticAppModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static object? StatisticAppRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role;
    static object? StatisticAppRole1(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role.Role1;
    /// <summary>
    /// Shares Role1 as owner with the statistic flag, so both report the same availability for any
    /// given model.
    /// </summary>
    static (bool, bool) GetCanAccessToArchiveApp(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.Role?.Role1?.CanAccessToArchiveApp ?? false, i?.Role?.Role1 != null);
    static void SetCanAccessToArchiveApp(SelvoLio.ViewModels.RoleFormDialogModel? i, bool b) { if (i?.Role?.Role1 is { } r) r.CanAccessToArchiveApp = b; }
    static object? ArchiveAppModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static object? ArchiveAppRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role;
    static object? ArchiveAppRole1(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role.Role1;
    /// <summary>
    /// From here the flags belong to UserApplicationRole rather than Role1. A model whose Role
    /// exists but has no UserApplicationRole therefore still yields (false, false).
    /// </summary>
    static (bool, bool) GetLogManagement(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.Role?.UserApplicationRole?.LogManagement ?? false, i?.Role?.UserApplicationRole != null);
    static void SetLogManagement(SelvoLio.ViewModels.RoleFormDialogModel? i, bool b) { if (i?.Role?.UserApplicationRole is { } r) r.LogManagement = b; }
    static object? LogManagementModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static object? LogManagementRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role;
    static object? LogManagementUserApplicationRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role.UserApplicationRole;
    /// <summary>
    /// Availability depends only on i: a null model gives (false, false), and any model gives
    /// (IsProductsSelected, true). This group has a getter and a one-step chain but no setter.
    /// </summary>
    static (bool, bool) GetIsProductsSelected(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.IsProductsSelected ?? false, i != null);
    static object? ProductsSelectedModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static (bool, bool) GetProductManagement(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.Role?.UserApplicationRole?.ProductManagement ?? false, i?.Role?.UserApplicationRole != null);
    static void SetProductManagement(SelvoLio.ViewModels.RoleFormDialogModel? i, bool b) { if (i?.Role?.UserApplicationRole is { } r) r.ProductManagement = b; }
    static object? ProductManagementModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static object? ProductManagementRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role;
    static object? ProductManagementUserApplicationRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role.UserApplicationRole;
    static (bool, bool) GetIsUsersSelected(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.IsUsersSelected ?? false, i != null);
    static object? UsersSelectedModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static (bool, bool) GetUserManagement(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.Role?.UserApplicationRole?.UserManagement ?? false, i?.Role?.UserApplicationRole != null);
    static void SetUserManagement(SelvoLio.ViewModels.RoleFormDialogModel? i, bool b) { if (i?.Role?.UserApplicationRole is { } r) r.UserManagement = b; }
    static object? UserManagementModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static object? UserManagementRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role;
    static object? UserManagementUserApplicationRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role.UserApplicationRole;
    static (bool, bool) GetIsSettingsSelected(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.IsSettingsSelected ?? false, i != null);
    static object? SettingsSelectedModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static (bool, bool) GetTechAdmin(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.Role?.UserApplicationRole?.TechAdmin ?? false, i?.Role?.UserApplicationRole != null);
    static void SetTechAdmin(SelvoLio.ViewModels.RoleFormDialogModel? i, bool b) { if (i?.Role?.UserApplicationRole is { } r) r.TechAdmin = b; }
    static object? TechAdminModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static object? TechAdminRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role;
    static object? TechAdminUserApplicationRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role.UserApplicationRole;
    static (bool, bool) GetIsOthersSelected(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.IsOthersSelected ?? false, i != null);
    static object? OthersSelectedModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    /// <summary>
    /// Quit, CashDrawer, Calc and CashCounter repeat the UserApplicationRole pattern, so writes to
    /// any of them land on the same object.
    /// </summary>
    static (bool, bool) GetQuit(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.Role?.UserApplicationRole?.Quit ?? false, i?.Role?.UserApplicationRole != null);
    static void SetQuit(SelvoLio.ViewModels.RoleFormDialogModel? i, bool b) { if (i?.Role?.UserApplicationRole is { } r) r.Quit = b; }
    static object? QuitModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static object? QuitRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role;
    static object? QuitUserApplicationRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role.UserApplicationRole;
    static (bool, bool) GetCashDrawer(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.Role?.UserApplicationRole?.CashDrawer ?? false, i?.Role?.UserApplicationRole != null);
    static void SetCashDrawer(SelvoLio.ViewModels.RoleFormDialogModel? i, bool b) { if (i?.Role?.UserApplicationRole is { } r) r.CashDrawer = b; }
    static object? CashDrawerModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static object? CashDrawerRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role;
    static object? CashDrawerUserApplicationRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role.UserApplicationRole;
    static (bool, bool) GetCalc(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.Role?.UserApplicationRole?.Calc ?? false, i?.Role?.UserApplicationRole != null);
    static void SetCalc(SelvoLio.ViewModels.RoleFormDialogModel? i, bool b) { if (i?.Role?.UserApplicationRole is { } r) r.Calc = b; }
    static object? CalcModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static object? CalcRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role;
    static object? CalcUserApplicationRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role.UserApplicationRole;
    static (bool, bool) GetCashCounter(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.Role?.UserApplicationRole?.CashCounter ?? false, i?.Role?.UserApplicationRole != null);
    static void SetCashCounter(SelvoLio.ViewModels.RoleFormDialogModel? i, bool b) { if (i?.Role?.UserApplicationRole is { } r) r.CashCounter = b; }
    static object? CashCounterModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    static object? CashCounterRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role;
    static object? CashCounterUserApplicationRole(SelvoLio.ViewModels.RoleFormDialogModel? i) => i.Role.UserApplicationRole;
    /// <summary>
    /// OptionsVisible is the only model-level flag here that has a setter. The null check on i
    /// alone decides whether the write happens.
    /// </summary>
    static (bool, bool) GetOptionsVisible(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.OptionsVisible ?? false, i != null);
    static void SetOptionsVisible(SelvoLio.ViewModels.RoleFormDialogModel? i, bool b) { if (i != null) i.OptionsVisible = b; }
    static object? OptionsVisibleModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
    /// <summary>
    /// Returns the command itself, paired with the model's presence: (null, false) for a null
    /// model, and (CancelCommand, true) otherwise, even when CancelCommand is null.
    /// </summary>
    static (CommunityToolkit.Mvvm.Input.IAsyncRelayCommand?, bool) GetCancelCommand(SelvoLio.ViewModels.RoleFormDialogModel? i) => (i?.CancelCommand, i != null);
    /// <summary>
    /// A one-step chain, since the command is read straight from the model.
    /// </summary>
    static object? CancelCommandModel(SelvoLio.ViewModels.RoleFormDialogModel? i) => i;
}
