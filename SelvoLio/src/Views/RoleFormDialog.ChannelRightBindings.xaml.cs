/*
 * Builds the two-way bindings that connect permission flags on the Role object of the dialog's
 * binding context to controls. Each static helper returns a new Binding whose string path is
 * resolved at runtime against the BindingContext the target control inherits. Each flag is bound
 * once against Role.SP_Role and once against Role.Other_Role, so the two role objects are edited
 * side by side.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class RoleFormDialog : ContentPage
{
    /// <summary>
    /// Each helper binds by path: Role is a generated property, which the binding generator cannot
    /// see, so no typed lambda can name it. The path must stay a plain member chain so that the
    /// two-way binding can write back.
    /// </summary>
    private static BindingBase OtherRoleCanOrderBinding() =>
        new Binding("Role.Other_Role.CanOrder", BindingMode.TwoWay);

    /// <summary>
    /// TwoWay mode pushes a control change back into Role.SP_Role.CanPrintNote. If Role or SP_Role
    /// is null when the binding resolves, the path cannot be followed and the write-back never
    /// reaches a role object.
    /// </summary>
    private static BindingBase SpRoleCanPrintNoteBinding() =>
        new Binding("Role.SP_Role.CanPrintNote", BindingMode.TwoWay);

    private static BindingBase OtherRoleCanPrintNoteBinding() =>
        new Binding("Role.Other_Role.CanPrintNote", BindingMode.TwoWay);

    /// <summary>
    /// Paths are case-sensitive string literals, so renaming a flag on the role type breaks this
    /// binding without a compile error.
    /// </summary>
    private static BindingBase SpRoleCanCashInBinding() =>
        new Binding("Role.SP_Role.CanCashIn", BindingMode.TwoWay);

    private static BindingBase OtherRoleCanCashInBinding() =>
        new Binding("Role.Other_Role.CanCashIn", BindingMode.TwoWay);

    private static BindingBase SpRoleCanPrintProofBinding() =>
        new Binding("Role.SP_Role.CanPrintProof", BindingMode.TwoWay);

    private static BindingBase OtherRoleCanPrintProofBinding() =>
        new Binding("Role.Other_Role.CanPrintProof", BindingMode.TwoWay);

    private static BindingBase SpRoleCanTransferLocationBinding() =>
        new Binding("Role.SP_Role.CanTransferLocation", BindingMode.TwoWay);

    private static BindingBase OtherRoleCanTransferLocationBinding() =>
        new Binding("Role.Other_Role.CanTransferLocation", BindingMode.TwoWay);

    /// <summary>
    /// The three cancel permissions are bound separately, and nothing here makes one depend on
    /// another.
    /// </summary>
    private static BindingBase SpRoleCanCancelBeforeSendBinding() =>
        new Binding("Role.SP_Role.CanCancelBeforeSend", BindingMode.TwoWay);

    private static BindingBase OtherRoleCanCancelBeforeSendBinding() =>
        new Binding("Role.Other_Role.CanCancelBeforeSend", BindingMode.TwoWay);

    private static BindingBase SpRoleCanCancelAfterSendBinding() =>
        new Binding("Role.SP_Role.CanCancelAfterSend", BindingMode.TwoWay);

    private static BindingBase OtherRoleCanCancelAfterSendBinding() =>
        new Binding("Role.Other_Role.CanCancelAfterSend", BindingMode.TwoWay);

    private static BindingBase SpRoleCanCancelAfterNoteBinding() =>
        new Binding("Role.SP_Role.CanCancelAfterNote", BindingMode.TwoWay);

    private static BindingBase OtherRoleCanCancelAfterNoteBinding() =>
        new Binding("Role.Other_Role.CanCancelAfterNote", BindingMode.TwoWay);

    private static BindingBase SpRoleCanFreeBinding() =>
        new Binding("Role.SP_Role.CanFree", BindingMode.TwoWay);

    private static BindingBase OtherRoleCanFreeBinding() =>
        new Binding("Role.Other_Role.CanFree", BindingMode.TwoWay);

    /// <summary>
    /// The discount pair follows the same pattern as the helpers above.
    /// </summary>
    private static BindingBase SpRoleCanDiscountBinding() =>
        new Binding("Role.SP_Role.CanDiscount", BindingMode.TwoWay);

    private static BindingBase OtherRoleCanDiscountBinding() =>
        new Binding("Role.Other_Role.CanDiscount", BindingMode.TwoWay);
}
