using System.Collections.Generic;
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// The catalogue of actions an action rail can host. One canon, shared by the two rails (bottom and
/// right). Each action toggles exactly the order-pad button of the same name — it IS that button,
/// projected onto key hardware: execute through the pad's own <see cref="PosOrderViewModel"/>
/// command, same predicate — so nothing is decided here.
/// </summary>
public static class RailCatalog
{
    /// <summary>Sentinel slot value: no action assigned.</summary>
    public const string Empty = "None";

    // Each predicate is the button's own IsVisible binding, transcribed (formatting aside).
    private static bool OnLine(PosOrderViewModel vm, PosSalesOrderDetailModel? line) => line is not null;

    /// <summary>
    /// Set components are excluded because the pad hides line actions on a set's inner element; a
    /// fixed key must not reach a line the pad would not let you touch.
    /// </summary>
    private static bool OnProduct(PosOrderViewModel vm, PosSalesOrderDetailModel? line) =>
        line is not null && !line.IsSetDetailElement;

    // A set component (a SetDetail) accepts no price action at all. A rail button must carry that
    // same rule onto fixed keys; otherwise a denied price action would be enabled here while its
    // pad button is hidden.
    internal static bool OnProductAllowed(PosOrderViewModel vm, PosSalesOrderDetailModel? line, ESalesTypeRoleFlag1 role) =>
        line is not null && !line.IsSetDetailElement
        && !SecurityCheckWorkflow.IsPriceChangeDenied(vm, vm.OpSalesOrder?.SalesOrder, role);

    /// <summary>
    /// This is for actions whose pad button is always shown. Whether the key can be used then
    /// depends only on the pad command's own CanExecute.
    /// </summary>
    private static bool Always(PosOrderViewModel vm, PosSalesOrderDetailModel? line) => true;

    /// <summary>Look an action up by code; <c>null</c> when unknown.</summary>
    public static RailAction? Find(string code) => All.FirstOrDefault(action => action.Code == code);

    /// <summary>Whether the build offers the action at all: the preparation actions only where the
    /// build offers preparation, the keyboard ones only on PELTARIX, the drawer action only where the
    /// host has table gestures. False means the action has no key (not shown built, not
    /// offered settable).</summary>
    public static bool IsOffered(RailAction action) => action.Code switch
    {
        "Send" or "AddLevel" => AppHost.HasPreparation,
        "AddByPlu" or "ScanProduct" => AppHost.IsPeltarix,
        "CashDrawer" => AppHost.HasTableGestures,
        _ => true,
    };

    /// <summary>Every action the rails can host. A label is paired by translation key (and by the
    /// addressed VM command name).
    /// Adding a button = one entry here and nothing else.
    ///
    /// The vocabulary: the hand gestures Enlever / Ajouter (−1/+1), Commentaires, Modifier,
    /// Supprimer, Remise, Offert, Suppléments, À suivre, the course moves, Envoyer, Attente,
    /// Annuler, PLU, Scanner, Tiroir and Payer.
    /// The addressed commands are the pad's own; CanExecute is the pad command's CanExecute and
    /// the key mirrors it — a disabled pad button is a disabled key.</summary>
    public static readonly IReadOnlyList<RailAction> All = new[]
    {
        new RailAction("MinusOne", "Enlever une quantité", "Remove one",
            "<path d=\"M3 12h8\"/><path d=\"M15 8l3-2v12\"/>",
            false, "", OnLine, (vm, line) => vm.MinusCommand.Execute(line)),
        new RailAction("PlusOne", "Ajouter une quantité", "Add one",
            "<path d=\"M3 12h8M7 8v8\"/><path d=\"M15 8l3-2v12\"/>",
            false, "", OnLine, (vm, line) => vm.PlusCommand.Execute(line)),
        new RailAction("Edit", "Commentaires", "Comments",
            "<path d=\"M3 4 H21 V16 H11 L6 20 V16 H3 Z\"/><path d=\"M7 9h10M7 12h6\"/>",
            false, "", OnLine, (vm, line) => vm.EditItemCommand.Execute(line)),
        // A key here is a real button doing what it says — the modal configuration sheet,
        // under its own name; return lines are excluded.
        new RailAction("EditConfig", "Modifier", "Edit",
            "<path d=\"M3 21l3.5-1 12-12a2 2 0 0 0-2.8-2.8l-12 12L3 21z\"/><path d=\"M14 6l4 4\"/>",
            false, "", (vm, line) => line is not null && !PosOrderViewModel.IsReturnLine(line.SalesOrderDetail)
                                     && vm.CanEditConfiguration(line),
            (vm, line) => vm.EditConfigurationCommand.Execute(line)),
        // Line removal is "delete this line" semantics, never "remove one": the −1/+1 rail
        // buttons own hand gestures one at a time and the pad's Supprimer clears the line — the
        // rail must mean the same thing its tap target does.
        new RailAction("Delete", "Supprimer la ligne", "Delete line",
            "<path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>",
            true, "", OnProduct, (vm, line) => line!.DeleteCommand.Execute(line)),
        // Discount / Free / extras — the line economy actions. A price action is offered exactly
        // where its pad button is shown — same role flag, same denied-roles rule — so the key
        // never surfaces an action the guardrail refuses. The family's line predicate (set
        // components accept no price action) applies.
        new RailAction("Discount", "Remise", "Discount",
            "<path d=\"M19 5L5 19\"/><circle cx=\"7\" cy=\"7\" r=\"2.5\"/><circle cx=\"17\" cy=\"17\" r=\"2.5\"/>",
            false, "", (vm, line) => OnProductAllowed(vm, line, ESalesTypeRoleFlag1.CanDiscount),
            (vm, line) => vm.DiscountCommand.Execute(line)),
        // Free is a toggle: the first key offers the offering (its roles), an offered line
        // offers the pad's own Retirer. The toggled state follows the line.
        new RailAction("Free", "Offert", "Free",
            "<rect x=\"3\" y=\"8\" width=\"18\" height=\"4\" rx=\"1\"/><path d=\"M12 8v13M5 12v8h14v-8\"/><path d=\"M12 8C9 8 8 4 10.5 4S12 8 12 8zM12 8c3 0 4-4 1.5-4S12 8 12 8z\"/>",
            false, "", (vm, line) => OnProductAllowed(vm, line, ESalesTypeRoleFlag1.CanFree),
            (vm, line) => (line!.SalesOrderDetail.IsFree ? vm.RemoveFreeCommand : vm.FreeCommand).Execute(line),
            null,
            (vm, line) => line?.SalesOrderDetail.IsFree ?? false),
        // Extras are offered on a line in its initial status that has not been sent yet; the
        // modifier edit is the modal sheet. Placed after Free, not before Payer: inserting before
        // the payment key would demote it off its fixed cell.
        new RailAction("Extras", "Suppléments", "Extras",
            "<rect x=\"3\" y=\"7\" width=\"14\" height=\"14\" rx=\"2\"/><path d=\"M7 3h12a2 2 0 0 1 2 2v12\"/><path d=\"M10 11v6M7 14h6\"/>",
            false, "", (vm, line) => line is { SalesOrderDetail: { Status: 0, SendStatus: < 1 } },
            (vm, line) => vm.EditExtrasCommand.Execute(line)),
        // Inserting a course once ordering has begun: shown where the build offers preparation
        // and the pad shows its own button.
        new RailAction("AddLevel", "À suivre", "Next course",
            "<path d=\"M4 12h15\"/><path d=\"M13 6l6 6-6 6\"/>",
            false, "", (vm, line) => AppHost.HasPreparation && vm.IsAddLevelVisible,
            (vm, line) => vm.AddLevelCommand.Execute(null)),
        // Course placement: move the SELECTED line one course up/down, on a sales order served
        // by course.
        new RailAction("LevelUp", "Niveau -1", "Level -1",
            "<path d=\"M12 19V5\"/><path d=\"M6 11l6-6 6 6\"/>",
            false, "", (vm, line) => (vm.SalesOrder?.IsLevelSales ?? false) && OnProduct(vm, line),
            (vm, line) => vm.MoveToPreviousLevelCommand.Execute(line)),
        new RailAction("LevelDown", "Niveau +1", "Level +1",
            "<path d=\"M12 5v14\"/><path d=\"M6 13l6 6 6-6\"/>",
            false, "", (vm, line) => (vm.SalesOrder?.IsLevelSales ?? false) && OnProduct(vm, line),
            (vm, line) => vm.MoveToNextLevelCommand.Execute(line)),
        new RailAction("Send", "Envoyer", "Send",
            "<path d=\"M2 21 L23 12 L2 3 L2 10 L17 12 L2 14 Z\"/>",
            true, "dark", (vm, line) => AppHost.HasPreparation,
            (vm, line) =>
            {
                // When a next course is waiting to be requested, the key claims it; otherwise it
                // sends the order.
                if (vm.IsNextLevelToRequest)
                    vm.ClaimLevelCommand.Execute(vm.NextLevelToRequest);
                else
                    (PadLayout.UsesPadEntry ? vm.SendAndExitCommand : vm.SendCommand).Execute(null);
            },
            vm => vm.IsNextLevelToRequest ? $"RÉCLAMER {Brimera.Objects.SalesOrderDetailLevel.GetLevelDisplayName(vm.NextLevelToRequest, true)}" : null),
        new RailAction("Hold", "Attente", "Hold",
            "<rect x=\"6\" y=\"4\" width=\"4\" height=\"16\" rx=\"1\"/><rect x=\"14\" y=\"4\" width=\"4\" height=\"16\" rx=\"1\"/>",
            true, "", Always, (vm, line) => vm.HoldOrderCommand.Execute(null)),
        new RailAction("Cancel", "Annuler", "Cancel",
            "<path d=\"M5 5 L19 19\"/><path d=\"M19 5 L5 19\"/>",
            false, "red", Always, (vm, line) => vm.CancelOrderCommand.Execute(null)),
        // The keyboard trio — PLU search, product scanner — offered on PELTARIX builds only
        // (see IsOffered).
        // PLU search: one AddByPlu press opens the search mode.
        new RailAction("AddByPlu", "PLU", "PLU",
            "<path d=\"M4 6h16M4 12h10M4 18h7\"/>",
            false, "", Always, (vm, line) => vm.AddByPluCommand.Execute(null)),
        // Scanner: the pad's own scan command.
        new RailAction("ScanProduct", "Scanner", "Scan",
            "<path d=\"M4 6v12M7 6v12M11 6v12M14 6v12M18 6v12M21 6v12\"/>",
            false, "", Always, (vm, line) => vm.ScanProductCommand.Execute(null)),
        // Cash-drawer kick: the pad footer's own gesture, projected onto key hardware, so a
        // bottom rail can open the drawer without the pointer. Enabled only where a cash drawer
        // is configured.
        new RailAction("CashDrawer", "Tiroir", "Cash drawer",
            "<rect x=\"3\" y=\"11\" width=\"18\" height=\"9\" rx=\"1.5\"/><path d=\"M6 11V6h12v5\"/><path d=\"M9.5 15.5h5\"/>",
            false, "", (vm, line) => vm.IsCashDrawerConfigured,
            (vm, line) => vm.OpenCashDrawerCommand.Execute(null)),
        // The payment key [Payer]: the same command the pad's pay button executes. The label is
        // the pad's own configured pay-button text when one is set.
        new RailAction("Pay", "Payer", "Pay",
            "<path d=\"M20 4H4c-1.11 0-1.99.89-1.99 2L2 18c0 1.11.89 2 2 2h16c1.11 0 2-.89 2-2V6c0-1.11-.89-2-2-2zm0 14H4v-6h16v6zm0-10H4V6h16v2z\"/>",
            true, "pay", Always, (vm, line) => vm.PayCommand.Execute(null),
            // the order pad's own Pay-button label
            vm => vm.PosAppearanceConfig?.Order?.PayButton?.Text?.Text is { Length: > 0 } t ? t : null),
    };
}
