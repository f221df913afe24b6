/*
 * Decides whether a user holds a permission without asking for a confirming code. It works from
 * the user's profile flags, the role bitmasks and the context. Can validates its arguments,
 * refuses a missing user, a blank establishment or an unknown role-security setting, then
 * dispatches per permission. Sales rights go through HasSalesRight, which picks a role mask by
 * sales type, and general rights go through HasGeneralRight over xRoleFlag1.
 */
using System;
using Brimera.ApplicationObjects;

namespace Brimera.Objects.Permissions;

/// <summary>Contrôle d'une permission utilisateur sans code confirmateur.</summary>
public static class UserPermissionResolver
{
    public static bool Can(User? user, UserPermission permission, UserPermissionContext context)
    {
        // Undefined permissions are rejected before the context check, so they throw even when the
        // context is null.
        if (!Enum.IsDefined(typeof(UserPermission), permission))
        {
            throw new ArgumentOutOfRangeException(nameof(permission), permission, "Permission inconnue.");
        }
        if (context == null)
        {
            throw new ArgumentNullException(nameof(context));
        }
        // A missing user or a blank establishment is a refusal, not an error.
        if (user == null || string.IsNullOrWhiteSpace(context.EstablishmentId))
        {
            return false;
        }
        // An unknown role-security setting refuses everything, admins included, because this runs
        // before any per-permission rule.
        if (context.UseRoleSecurity == null)
        {
            return false;
        }
        // This is computed for every permission but read only by CanAnonymizeCustomer and
        // CanConfigure.
        var normalizedRole = NormalizedRoles.Of(user);

        switch (permission)
        {
            case UserPermission.CanCashIn:
                return HasSalesRight(user, context, ESalesTypeRoleFlag1.SalesOrderViewCash);
            case UserPermission.CanSetNegativePrice:
                return HasSalesRight(user, context, ESalesTypeRoleFlag1.SalesOrderDetailChangeDiscountViewCash);
            case UserPermission.CanDiscount:
            case UserPermission.CanFree:
                return HasSalesRight(user, context,
                    permission == UserPermission.CanFree
                        ? ESalesTypeRoleFlag1.SalesOrderDetailChangeFreeViewTicket
                        : ESalesTypeRoleFlag1.SalesOrderDetailChangeDiscountViewPercent);
            case UserPermission.CanVoidOrder:
                return HasSalesRight(user, context, ESalesTypeRoleFlag1.SalesOrderDeleteAll);
            case UserPermission.CanReduceQuantityAfterSend:
            case UserPermission.CanReduceQuantity:
                // Only a decrease needs a right; an increase is always allowed.
                if (!context.IsQuantityDecrease)
                {
                    return true;
                }
                // Each stage condition that holds adds one more required sales right, so later
                // stages also need the earlier rights. With SendStatus 0,
                // CanReduceQuantityAfterSend still needs ReduceAfterSend through the next check,
                // but CanReduceQuantity does not. From SendStatus 1 on, both need it.
                if (context.SalesStatus >= ESalesStatus.New && !HasSalesRight(user, context, ESalesTypeRoleFlag1.SalesOrderDetailReduceBeforeSend))
                {
                    return false;
                }
                if (permission == UserPermission.CanReduceQuantityAfterSend && context.SendStatus < 1 && !HasSalesRight(user, context, ESalesTypeRoleFlag1.SalesOrderDetailReduceAfterSend))
                {
                    return false;
                }
                if (context.SendStatus >= 1 && !HasSalesRight(user, context, ESalesTypeRoleFlag1.SalesOrderDetailReduceAfterSend))
                {
                    return false;
                }
                // The after-print right is needed once SalesStatus reaches ToInitialize in the
                // enum's order.
                if (context.SalesStatus >= ESalesStatus.ToInitialize && !HasSalesRight(user, context, ESalesTypeRoleFlag1.SalesOrderDetailReduceAfterPrint))
                {
                    return false;
                }
                return true;
            case UserPermission.CanPrintProof:
                return HasSalesRight(user, context, ESalesTypeRoleFlag1.SalesOrderViewTicket);
            case UserPermission.CanReprintReceipt:
                return HasSalesRight(user, context, ESalesTypeRoleFlag1.SalesOrderPaymentViewTicket);
            case UserPermission.CanCloseZ:
                // Without role security, the admin or manager profile flag decides. With role
                // security, HasGeneralRight admits admins or users with the CashDrawerCountEnd
                // bit.
                if (context.UseRoleSecurity == false)
                {
                    return user.IsAdmin || user.IsManager;
                }
                return HasGeneralRight(user, ERoleFlag1.CashDrawerCountEnd);
            case UserPermission.CanOpenCashDrawer:
                // System and admin users may open the drawer whatever the role-security setting.
                if (user.IsSystem || user.IsAdmin)
                {
                    return true;
                }
                if (context.UseRoleSecurity == false)
                {
                    return user.CashDrawer;
                }
                // With role security on, the CashDrawer bit of the application-role mask must be
                // set.
                return (user.xUserApplicationRoleFlag & (int)EUserApplication.CashDrawer) == (int)EUserApplication.CashDrawer;
            case UserPermission.CanEditProductPrice:
            case UserPermission.CanDeleteProduct:
                // These ignore role security and the sales type and read only the profile flag.
                return user.ProductManagement;
            case UserPermission.CanManageUsers:
                return user.UserManagement;
            case UserPermission.CanAnonymizeCustomer:
            case UserPermission.CanConfigure:
                return normalizedRole == ENormalizedRole.Admin;
            case UserPermission.CanViewStatistics:
                if (context.UseRoleSecurity == false)
                {
                    return user.IsAdmin || user.IsManager;
                }
                return HasGeneralRight(user, ERoleFlag1.HistoryManagement);
            case UserPermission.CanAccessToCustomers:
                // Customers are open to every user when role security is off.
                return context.UseRoleSecurity == false || HasGeneralRight(user, ERoleFlag1.CustomerManagement);
            default:
                // Undefined values were rejected at the top, so only a defined permission without
                // a case above reaches this.
                throw new ArgumentOutOfRangeException(nameof(permission), permission, "Permission inconnue.");
        }
    }

    private static bool HasGeneralRight(User user, ERoleFlag1 right)
    {
        // Admins pass every general right; otherwise every bit of the right must be set. Example:
        // a right of 0b0110 against flags of 0b0100 gives 0b0100, which differs from the right, so
        // the check fails.
        return user.IsAdmin || (user.xRoleFlag1 & (int)right) == (int)right;
    }

    private static bool HasSalesRight(User user, UserPermissionContext context, ESalesTypeRoleFlag1 right)
    {
        // SalesManagement is checked first, so without it even admins and role-security-off users
        // are refused.
        if (!user.SalesManagement)
        {
            return false;
        }
        if (context.UseRoleSecurity == false || user.IsAdmin)
        {
            return true;
        }
        // With role security on and no sales type, a non-admin cannot be matched to a role mask
        // and is refused.
        if (context.SalesTypeId == null)
        {
            return false;
        }
        // The SP sales type reads xSP_RoleFlag; any other sales type id reads xOther_RoleFlag.
        var salesRoles = context.SalesTypeId == SalesType.SP_Id ? user.xSP_RoleFlag : user.xOther_RoleFlag;
        return (salesRoles & (int)right) == (int)right;
    }
}
