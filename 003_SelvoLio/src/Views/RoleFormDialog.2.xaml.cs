using Brimera.Objects;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class RoleFormDialog : ContentPage
{
    /// <summary>
    /// Each helper builds a typed binding from a lambda instead of a string path, so a renamed or
    /// mistyped property fails at compile time. The lambda must stay a plain member-access chain:
    /// the two-way setter is generated from that chain, and a method call or computed value in it
    /// could not be written back.
    /// </summary>
    private static BindingBase OtherRoleCanOrderBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.Other_Role.CanOrder, BindingMode.TwoWay);

    /// <summary>
    /// SP_Role and Other_Role hold the rights for the two sales channels. Each permission has one
    /// helper per channel, and the two are bound separately, so changing one channel never changes
    /// the other.
    /// </summary>
    private static BindingBase SpRoleCanPrintNoteBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.SP_Role.CanPrintNote, BindingMode.TwoWay);

    private static BindingBase OtherRoleCanPrintNoteBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.Other_Role.CanPrintNote, BindingMode.TwoWay);

    private static BindingBase SpRoleCanCashInBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.SP_Role.CanCashIn, BindingMode.TwoWay);

    private static BindingBase OtherRoleCanCashInBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.Other_Role.CanCashIn, BindingMode.TwoWay);

    private static BindingBase SpRoleCanPrintProofBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.SP_Role.CanPrintProof, BindingMode.TwoWay);

    private static BindingBase OtherRoleCanPrintProofBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.Other_Role.CanPrintProof, BindingMode.TwoWay);

    private static BindingBase SpRoleCanTransferLocationBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.SP_Role.CanTransferLocation, BindingMode.TwoWay);

    private static BindingBase OtherRoleCanTransferLocationBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.Other_Role.CanTransferLocation, BindingMode.TwoWay);

    /// <summary>
    /// The three cancel rights cover separate stages: before send, after send and after the note.
    /// Each is bound on its own, so any mix of stages can be granted.
    /// </summary>
    private static BindingBase SpRoleCanCancelBeforeSendBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.SP_Role.CanCancelBeforeSend, BindingMode.TwoWay);

    private static BindingBase OtherRoleCanCancelBeforeSendBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.Other_Role.CanCancelBeforeSend, BindingMode.TwoWay);

    private static BindingBase SpRoleCanCancelAfterSendBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.SP_Role.CanCancelAfterSend, BindingMode.TwoWay);

    private static BindingBase OtherRoleCanCancelAfterSendBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.Other_Role.CanCancelAfterSend, BindingMode.TwoWay);

    private static BindingBase SpRoleCanCancelAfterNoteBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.SP_Role.CanCancelAfterNote, BindingMode.TwoWay);

    private static BindingBase OtherRoleCanCancelAfterNoteBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.Other_Role.CanCancelAfterNote, BindingMode.TwoWay);

    private static BindingBase SpRoleCanFreeBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.SP_Role.CanFree, BindingMode.TwoWay);

    private static BindingBase OtherRoleCanFreeBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.Other_Role.CanFree, BindingMode.TwoWay);

    private static BindingBase SpRoleCanDiscountBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.SP_Role.CanDiscount, BindingMode.TwoWay);

    private static BindingBase OtherRoleCanDiscountBinding() =>
        Binding.Create(static (RoleFormDialogModel model) => model.Role.Other_Role.CanDiscount, BindingMode.TwoWay);
}
