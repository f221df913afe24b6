/*
 * Builds the action menu for one order row, shown inside a PadMenuSheet whose title is the line's
 * name or its level name. For a product line it offers buttons gated by the view model's Can
 * checks, by whether the line is a return and by the set-element flag. For a level row it offers
 * only removal of that level. Every button goes through Run, which first raises OnClose and then
 * executes a view-model or line command with the line or the level number, and labels are French
 * when the current business language is fr and English otherwise.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using SelvoLio.ViewModels;
using PosOrderViewModel = SelvoLio.ViewModels.PosOrderViewModel;
using Brimera.Objects;
using Brimera.ApplicationObjects;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Per-line action menu.
/// </summary>
public class PadLineMenu : ComponentBase
{
    /// <summary>
    /// Supplies the permission checks and most of the commands that the buttons run.
    /// </summary>
    [Parameter][EditorRequired] public PosOrderViewModel Vm { get; set; } = default!;
    /// <summary>
    /// PosSalesOrderDetail is checked first, then PosSalesOrderDetailLevel, to decide which actions
    /// appear; when both are null the sheet shows no buttons.
    /// </summary>
    [Parameter][EditorRequired] public PosSalesOrderItemModel Item { get; set; } = default!;
    [Parameter] public EventCallback OnClose { get; set; }

    /// <summary>
    /// When the row has neither a line nor a level, this falls back to the display name of level 0;
    /// a line without a translated name gives an empty title.
    /// </summary>
    private string Title
    {
        get
        {
            var line = Item.PosSalesOrderDetail;
            if (line == null)
                return SalesOrderDetailLevel.GetLevelDisplayName(Item.PosSalesOrderDetailLevel?.Level ?? 0, true);
            return line.TranslatedName ?? string.Empty;
        }
    }

    /// <summary>Closes the menu, then runs the action.</summary>
    private async Task Run(System.Action action)
    {
        // Awaiting the close first means the parent has handled the close before the command
        // starts; the action is a plain delegate, so anything asynchronous it starts is not
        // awaited here.
        await OnClose.InvokeAsync();
        action();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<PadMenuSheet>(0);
        __builder.AddComponentParameter(1, "Title", Title);
        // Forwards the same close callback, so both dismissing the sheet directly and choosing an
        // action reach the parent through OnClose.
        __builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, OnClose));
        __builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(__builder2 => {
            // Read inside the fragment, so the buttons reflect the item as it is when the sheet
            // renders its content.
            var line = Item.PosSalesOrderDetail;
            if (line != null)
            {
                // Return lines skip the configuration, extras and comment edits, but still go
                // through the quantity, level, claim, serve, reprint and delete checks below.
                if (!PosOrderViewModel.IsReturnLine(line.SalesOrderDetail))
                {
                    // The configuration edit has its own check, while extras and comments appear
                    // for every non-return line.
                    if (Vm.CanEditConfiguration(line))
                    {
                        __builder2.OpenElement(4, "button");
                        __builder2.AddAttribute(5, "type", "button");
                        __builder2.AddAttribute(6, "class", "lmn-action");
                        __builder2.AddAttribute(7, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => Vm.EditConfigurationCommand.Execute(line))));
                        // BusinessContext.Current is read on each render, so a language change
                        // shows up the next time the sheet renders.
                        __builder2.AddContent(8, BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "Modifier" : "Edit");
                        __builder2.CloseElement();
                    }
                    __builder2.OpenElement(9, "button");
                    __builder2.AddAttribute(10, "type", "button");
                    __builder2.AddAttribute(11, "class", "lmn-action");
                    __builder2.AddAttribute(12, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => Vm.EditExtrasCommand.Execute(line))));
                    __builder2.AddContent(13, BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "Suppléments" : "Extras");
                    __builder2.CloseElement();
                    __builder2.OpenElement(14, "button");
                    __builder2.AddAttribute(15, "type", "button");
                    __builder2.AddAttribute(16, "class", "lmn-action");
                    // Unlike most actions, this one runs the line's own EditCommand and passes the
                    // line to it.
                    __builder2.AddAttribute(17, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => line.EditCommand.Execute(line))));
                    __builder2.AddContent(18, BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "Commentaires" : "Comments");
                    __builder2.CloseElement();
                }
                // When the view model allows it, quantity can be changed on return lines as well
                // as ordinary ones.
                if (Vm.CanChangeQty(line))
                {
                    __builder2.OpenElement(19, "button");
                    __builder2.AddAttribute(20, "type", "button");
                    __builder2.AddAttribute(21, "class", "lmn-action");
                    __builder2.AddAttribute(22, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => Vm.ChangeQtyCommand.Execute(line))));
                    __builder2.AddContent(23, BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "Changer la quantité" : "Change quantity");
                    __builder2.CloseElement();
                }
                // A single check gates both directions, so the previous-level and next-level
                // buttons always appear together.
                if (Vm.CanMoveLevel(line))
                {
                    __builder2.OpenElement(24, "button");
                    __builder2.AddAttribute(25, "type", "button");
                    __builder2.AddAttribute(26, "class", "lmn-action");
                    __builder2.AddAttribute(27, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => Vm.MoveToPreviousLevelCommand.Execute(line))));
                    __builder2.AddContent(28, BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "NIVEAU -1" : "LEVEL -1");
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(29, "\r\n            ");
                    __builder2.OpenElement(30, "button");
                    __builder2.AddAttribute(31, "type", "button");
                    __builder2.AddAttribute(32, "class", "lmn-action");
                    __builder2.AddAttribute(33, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => Vm.MoveToNextLevelCommand.Execute(line))));
                    __builder2.AddContent(34, BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "NIVEAU +1" : "LEVEL +1");
                    __builder2.CloseElement();
                }
                // Claim and serve are offered independently, each only when its own check passes.
                if (Vm.CanClaimLine(line))
                {
                    __builder2.OpenElement(35, "button");
                    __builder2.AddAttribute(36, "type", "button");
                    __builder2.AddAttribute(37, "class", "lmn-action");
                    __builder2.AddAttribute(38, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => Vm.ClaimLineCommand.Execute(line))));
                    __builder2.AddContent(39, BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "Réclamer" : "Claim");
                    __builder2.CloseElement();
                }
                if (Vm.CanServeLine(line))
                {
                    __builder2.OpenElement(40, "button");
                    __builder2.AddAttribute(41, "type", "button");
                    __builder2.AddAttribute(42, "class", "lmn-action");
                    __builder2.AddAttribute(43, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => Vm.ServeLineCommand.Execute(line))));
                    __builder2.AddContent(44, BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "SERVI" : "SERVED");
                    __builder2.CloseElement();
                }
                // The reprint passes only this line to the view model's kitchen reprint command.
                if (Vm.CanReprintKitchenLine(line))
                {
                    __builder2.OpenElement(45, "button");
                    __builder2.AddAttribute(46, "type", "button");
                    __builder2.AddAttribute(47, "class", "lmn-action");
                    __builder2.AddAttribute(48, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => Vm.ReprintKitchenLineCommand.Execute(line))));
                    __builder2.AddContent(49, BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "Réimprimer cette ligne en cuisine" : "Reprint this line in the kitchen");
                    __builder2.CloseElement();
                }
                __builder2.OpenElement(50, "button");
                __builder2.AddAttribute(51, "type", "button");
                // The extra lmn-danger class sets this removal apart from the ordinary lmn-action
                // buttons.
                __builder2.AddAttribute(52, "class", "lmn-action lmn-danger");
                // Every product line gets this button, and like comments it uses the line's own
                // command; on return lines its label reads as cancelling the return.
                __builder2.AddAttribute(53, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => line.DeleteCommand.Execute(line))));
                __builder2.AddContent(54, PosOrderViewModel.IsReturnLine(line.SalesOrderDetail) ? (BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "Annuler le retour" : "Cancel return") : (BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "Supprimer la ligne" : "Remove line"));
                __builder2.CloseElement();
                // Discount and complimentary actions are skipped for set detail elements and for
                // return lines.
                if (!line.IsSetDetailElement && !PosOrderViewModel.IsReturnLine(line.SalesOrderDetail))
                {
                    // Each of the two actions is checked separately against its own role flag
                    // through RailCatalog.OnProductAllowed, so a line may offer one without the
                    // other.
                    if (RailCatalog.OnProductAllowed(Vm, line, ESalesTypeRoleFlag1.CanDiscount))
                    {
                        __builder2.OpenElement(55, "button");
                        __builder2.AddAttribute(56, "type", "button");
                        __builder2.AddAttribute(57, "class", "lmn-action");
                        __builder2.AddAttribute(58, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => Vm.DiscountCommand.Execute(line))));
                        __builder2.AddContent(59, BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "REMISE %" : "DISCOUNT %");
                        __builder2.CloseElement();
                        // A discount counts as present when either the amount or the percent is
                        // non-zero, with a null percent treated as zero; for example, a zero
                        // amount with 10 percent still shows the remove button.
                        if (line.SalesOrderDetail.DiscountValue != 0M || line.SalesOrderDetail.DiscountPercentInfo.GetValueOrDefault() != 0D)
                        {
                            __builder2.OpenElement(60, "button");
                            __builder2.AddAttribute(61, "type", "button");
                            __builder2.AddAttribute(62, "class", "lmn-action");
                            __builder2.AddAttribute(63, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => Vm.RemoveDiscountCommand.Execute(line))));
                            __builder2.AddContent(64, BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "RETIRER LA REMISE" : "REMOVE DISCOUNT");
                            __builder2.CloseElement();
                        }
                    }
                    if (RailCatalog.OnProductAllowed(Vm, line, ESalesTypeRoleFlag1.CanFree))
                    {
                        __builder2.OpenElement(65, "button");
                        __builder2.AddAttribute(66, "type", "button");
                        __builder2.AddAttribute(67, "class", "lmn-action");
                        // The command is chosen at click time from IsFree at that moment, while
                        // the label is chosen at render; both pick the opposite of the line's
                        // current free state.
                        __builder2.AddAttribute(68, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => (line.SalesOrderDetail.IsFree ? Vm.RemoveFreeCommand : Vm.FreeCommand).Execute(line))));
                        __builder2.AddContent(69, line.SalesOrderDetail.IsFree ? (BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "RETIRER L'OFFERT" : "REMOVE COMPLIMENTARY STATUS") : (BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "OFFERT" : "COMPLIMENTARY"));
                        __builder2.CloseElement();
                    }
                }
            }
            else if (Item.PosSalesOrderDetailLevel is { } level)
            {
                // A level row gets only a danger-styled removal, which passes the level number
                // rather than the item to RemoveLevelCommand.
                __builder2.OpenElement(70, "button");
                __builder2.AddAttribute(71, "type", "button");
                __builder2.AddAttribute(72, "class", "lmn-action lmn-danger");
                __builder2.AddAttribute(73, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Run(() => Vm.RemoveLevelCommand.Execute(level.Level))));
                __builder2.AddMarkupContent(74, "\r\n            Retirer le niveau\r\n        ");
                __builder2.CloseElement();
            }
        }));
        __builder.CloseComponent();
    }
}
