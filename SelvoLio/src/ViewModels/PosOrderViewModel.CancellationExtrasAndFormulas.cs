/*
 * Handles three order-screen tasks: cancelling a customer order that holds deposits, adding extras
 * to an order line, and opening formula (set) sessions. For cancellation,
 * TryCancelCustomerOrderWithDepositsAsync reads a plan from the sales order service and asks the
 * user what to do with the deposits, for a reason and for a refund mode. RunCancellationAsync then
 * sends the cancellation, retrying at the user's request. HandOverRefundAsync delivers a credit
 * note or prints a negative receipt for each refund made. Extras are found from the root line's
 * extra product page, checked by ExtrasRefusal and added by AddExtraAsync. Formula edits build
 * draft entries whose callbacks open overlays and write the chosen lines back.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Extensions;
using Brimera.Objects.Pos;
using Brimera.Objects.Services;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Models;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel : BasePosPageViewModel
{
   /// <summary>
   /// Returns false only when there is no customer button, or when the plan has no deposits and is
   /// not a resume. In those cases the caller goes on with its own cancellation. Every other
   /// outcome returns true, whether the order was cancelled, refused or abandoned.
   /// </summary>
   private async Task<bool> TryCancelCustomerOrderWithDepositsAsync(OpSalesOrder order)
   {
      if(!Views.PosHost.AppHost.HasCustomerButton)
      {
         return false;
      }

      // Null login or machine names become empty strings, so every request below carries a value.
      var userLogin = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty;
      var machineName = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty;
      var orderId = order.SalesOrder.SalesOrderId;

      CustomerOrderCancellationPlan? plan = null;
      try
      {
         var planResult = await ViewModelService.SalesOrderService.GetCustomerOrderCancellationPlanAsync(
            new CustomerOrderCancellationPlanRequest
            {
               SalesOrderId = orderId,
               UserLogin = userLogin,
               PosMachineName = machineName
            });
         // A failed result and a thrown exception both leave plan null, and both lead to the same
         // error message below.
         plan = planResult.IsSuccess ? planResult.Data : null;
      }
      catch(Exception exception)
      {
         ViewModelService.Logger.LogError(exception, "Plan d'annulation de la commande {SalesOrderId}", orderId);
      }

      // Without a plan, nothing is cancelled, and true is returned so the caller does not fall
      // back to a plain cancellation.
      if(plan is null)
      {
         await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, CancelTitle,
            "Annulation indisponible : IMPOSSIBLE DE LIRE LES ACOMPTES DE LA COMMANDE. RIEN N'A ÉTÉ ANNULÉ.",
            null, "OK", null, null);
         return true;
      }

      // An order with no deposits is left to the normal cancellation path. A resumed cancellation
      // still comes here even with zero deposits.
      if(plan.Deposits.Count == 0 && !plan.ResumeCancellation)
      {
         return false;
      }

      var refusal = plan.Refusal;
      // A refusal from the plan stops the flow before any question is asked.
      if(refusal is not null)
      {
         await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, CancelTitle, refusal, null, "OK", null, null);
         return true;
      }

      var keep = false;
      // When resuming, the deposits are already refunded, so the user only confirms. keep stays
      // false and mode stays ORIGIN.
      if(plan.ResumeCancellation)
      {
         // The source turns the callback-style dialog into an awaitable result. A null answer maps
         // to false, which counts as a refusal. RunContinuationsAsynchronously stops the rest of
         // this method from running inline inside the dialog callback.
         var resume = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
         await ViewModelService.ShowConfirmDialog(CancelTitle,
            "LES ACOMPTES SONT DÉJÀ REMBOURSÉS.\nANNULER LA COMMANDE :",
            null,
            "NON",
            "OUI",
            value => resume.TrySetResult(value == true));
         if(!await resume.Task)
         {
            return true;
         }
      }
      else
      {
         var choice = await ViewModelService.AskChoiceAsync(CancelTitle,
            plan.GetMessage(SystemConfig.FormatAmount)
            + "\nANNULER LA COMMANDE :"
            + (plan.HasAdvances ? "\nLES AVANCES SERONT AUSSI SUPPRIMÉES" : string.Empty), null,
            choices: new[]
            {
               new ChoiceItem { Name = "REMBOURSER L'ACOMPTE", Value = RefundDepositsChoice },
               new ChoiceItem { Name = "CONSERVER L'ACOMPTE", Value = KeepDepositsChoice }
            });
         // Dismissing the choice dialog returns null, which ends the flow as handled without
         // cancelling anything.
         if(choice is null)
         {
            return true;
         }

         keep = choice.Value == KeepDepositsChoice;
         // Keeping the deposit is checked against the plan only after the user picks it. If the
         // plan gives no KeepRefusal text, a default message is shown.
         if(keep && !plan.CanKeep)
         {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, CancelTitle,
               plan.KeepRefusal ?? "CONSERVER L'ACOMPTE IMPOSSIBLE", null, "OK", null, null);
            return true;
         }
      }

      // A reason already stored for this order in the batch is reused. Otherwise the user must
      // enter one, and a null reason means the prompt was cancelled.
      var reason = BatchReasonOf(orderId)
         ?? await ConfirmReasonAsync(CancelTitle, "Motif obligatoire.", EPreparedMessageType.CancelSalesOrderReason);
      if(reason is null)
      {
         return true;
      }

      // ORIGIN is the mode sent when deposits are kept or the cancellation is resumed, since no
      // refund mode is asked in those cases.
      var mode = "ORIGIN";
      if(!keep && !plan.ResumeCancellation)
      {
         var depositMode = plan.GetDepositMode();
         // The original deposit mode is always offered. Cash and card are added only when the
         // deposit mode text does not already contain them. For example, a deposit mode of "CB"
         // gives two choices: ORIGIN and ESP.
         var choices = new List<ChoiceItem> { new() { Name = "AU MODE DE L'ACOMPTE : " + depositMode, Value = "ORIGIN" } };
         if(!depositMode.Contains("ESP"))
         {
            choices.Add(new ChoiceItem { Name = "EN ESPECES", Value = "ESP" });
         }
         if(!depositMode.Contains("CB"))
         {
            choices.Add(new ChoiceItem { Name = "PAR CARTE BANCAIRE", Value = "CB" });
         }

         var answer = await ViewModelService.AskChoiceAsync("MODE DE REMBOURSEMENT", null, null, choices: choices);
         // A dismissed dialog or a choice with no value stops the flow before anything is sent.
         if(answer is null || answer.Value is not { } selectedMode)
         {
            return true;
         }

         mode = selectedMode;
      }

      // A null result means the user chose to stop retrying, so the order may be left partly
      // processed on the server.
      var result = await RunCancellationAsync(orderId, keep, reason, mode, userLogin, machineName);
      if(result is null)
      {
         return true;
      }

      // Refunds made now get their documents before ErrorMessage is checked. A partly failed
      // cancellation still hands over the refunds it did complete.
      foreach(var refund in result.Refunds.Where(r => r.RefundedNow))
      {
         await HandOverRefundAsync(refund, order.SalesOrder.CustomerLogin, userLogin, machineName);
      }

      if(result.ErrorMessage is { } errorMessage)
      {
         await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, CancelTitle, errorMessage, null, "OK", null, null);
         return true;
      }

      // The card terminal reminder appears only when deposits are refunded by card. That means the
      // chosen mode is CB, or it is ORIGIN and the deposit mode contains CB, and at least one
      // refund happened now.
      if(!keep
         && (mode == "CB"
            || (mode == "ORIGIN" && plan.GetDepositMode().Contains("CB")))
         && result.Refunds.Any(r => r.RefundedNow))
      {
         await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, CancelTitle,
            "Remboursement par carte : à effectuer sur le TPE.", null, "OK", null, null);
      }

      // The stored batch reason is removed only on this success path. The early returns keep it,
      // so a later attempt does not ask for it again.
      _BatchReasons.Remove(orderId);
      await ViewModelService.ShowToastAsync(keep
         ? "Commande annulée, acompte conservé"
         : "Commande annulée, acompte remboursé");
      await ShowActionsAsync();
      return true;
   }

   /// <summary>
   /// Boucle de reprise : après une réponse perdue, l'utilisateur choisit
   /// explicitement de rejouer.
   /// </summary>
   private async Task<CustomerOrderCancellationResult?> RunCancellationAsync(
      Guid orderId, bool keep, string reason, string mode, string userLogin, string machineName)
   {
      // Loops until the service returns data or the user declines a retry. Each pass sends the
      // same request values: order, keep flag, reason and mode.
      while(true)
      {
         // IsBusy is set for the service call only. The finally block clears it before the retry
         // dialog opens, even when the call throws.
         IsBusy = true;
         string? error = null;
         try
         {
            var answer = keep
               ? await ViewModelService.SalesOrderService.KeepDepositsAndCancelAsync(
                  new KeepDepositsAndCancelRequest { SalesOrderId = orderId, Reason = reason, UserLogin = userLogin, PosMachineName = machineName })
               : await ViewModelService.SalesOrderService.RefundDepositsAndCancelAsync(
                  new RefundDepositsAndCancelRequest { SalesOrderId = orderId, Reason = reason, RefundMode = mode, UserLogin = userLogin, PosMachineName = machineName });
            // A success flag without data counts as a failure, and the loop offers a retry.
            if(answer.IsSuccess && answer.Data is { } data)
            {
               return data;
            }

            // The service's error text, or the exception message, is shown as detail in the retry
            // dialog.
            error = answer.ErrorMessage;
         }
         catch(Exception exception)
         {
            ViewModelService.Logger.LogError(exception, "Annulation de la commande {SalesOrderId}", orderId);
            error = exception.Message;
         }
         finally
         {
            IsBusy = false;
         }

         var again = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, CancelTitle,
            "Réponse non reçue. Réessayer reprend la même annulation, sans rien refaire de ce qui est déjà fait.",
            error, "Réessayer", "Plus tard");
         // Any answer other than true, including a dismissed dialog, makes the method return null.
         if(again != true)
         {
            return null;
         }
      }
   }

   private async Task HandOverRefundAsync(CustomerOrderRefund refund, string? customerLogin, string userLogin, string machineName)
   {
      // A refund with a credit note is delivered through BillHandover to the customer's billing
      // email, and no negative receipt is printed for it.
      if(refund.HasCreditNote)
      {
         var handover = new BillHandover(this);
         await handover.DeliverAsync(refund.NegativeSalesOrderId, refund.CreditNoteNumber, "AVOIR D'ACOMPTE",
            "Acompte remboursé.", await GetBillingEmailAsync(customerLogin), userLogin, machineName);
         return;
      }

      try
      {
         var request = new ClientPrintReceiptRequest
         {
            SalesOrderId = refund.NegativeSalesOrderId,
            PrintUserLogin = userLogin,
            PrintPosMachineName = machineName
         };
         var emissionResult = await ViewModelService.SalesOrderService.ClientPrintReceiptAsync(request);
         // To start with, printed is true only when the server reports no device error and says
         // the receipt was printed.
         var printed = emissionResult.IsSuccess && emissionResult.Data is { HasDeviceError: false } result
            && result.IsPrinted;
         // When the embedded printer is in use and the server returned text items, the local print
         // workflow runs, and its outcome replaces the server's printed flag.
         if(emissionResult.IsSuccess
            && emissionResult.Data is { HasDeviceError: false } emitted
            && emitted.TextItems is { Count: > 0 }
            && ViewModelService.SettingsService.UseEmbeddedPrinter)
         {
            var outcome = await new ReceiptPrintWorkflow(emitted.TextItems, this).RunTask();
            printed = outcome;
         }

         // The deposit is already refunded at this point, so an unprinted receipt is only
         // reported, with a hint to reprint it from completed sales. The catch block shows the
         // same message.
         if(!printed)
         {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, CancelTitle,
               $"Acompte {refund.DepositReceiptNumber} remboursé. Ticket négatif {refund.NegativeReceiptNumber} non imprimé : le réimprimer depuis les ventes terminées.",
               null, "OK", null, null);
         }
      }
      catch(Exception exception)
      {
         ViewModelService.Logger.LogError(exception, "Impression du ticket négatif {SalesOrderId}", refund.NegativeSalesOrderId);
         await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, CancelTitle,
            $"Acompte {refund.DepositReceiptNumber} remboursé. Ticket négatif {refund.NegativeReceiptNumber} non imprimé : le réimprimer depuis les ventes terminées.",
            null, "OK", null, null);
      }
   }

   internal async Task<string?> GetBillingEmailAsync(string? customerLogin)
   {
      // A blank login skips the lookup and returns null.
      if(string.IsNullOrWhiteSpace(customerLogin))
      {
         return null;
      }

      string? email = null;
      // Searches customers using the login as keywords, up to 20 results, and keeps only an exact
      // login match. Email2 is preferred when it is not blank; otherwise Email is used. The empty
      // error handler leaves email null when the call fails.
      await CallApiAsync<CustomerLineResult>(
         () => _CustomerService.GetCustomerLinesAsync(
            new CustomerFilters { Keywords = customerLogin }, null, 20),
         nameof(GetBillingEmailAsync),
         data => email = data.CustomerLines?.FirstOrDefault(found => found.Login == customerLogin) is { } customer
            ? (string.IsNullOrWhiteSpace(customer.Email2) ? customer.Email : customer.Email2)
            : null,
         (_, _) => { });
      return email;
   }

   [RelayCommand]
   private Task EditExtras(PosSalesOrderDetailModel? model)
   {
      // A null model does nothing and returns a completed task.
      return model is null ? Task.CompletedTask : ShowExtrasAsync(model.SalesOrderDetail);
   }

   private async Task ShowExtrasAsync(SalesOrderDetail line)
   {
      var order = PosContext?.OpSalesOrder;
      if(order is null)
      {
         return;
      }

      // Supplément sur le parent, jamais sur un élément de paquet.
      while(line.ParentSalesOrderDetailId is { } parentId)
      {
         // Climbs the parent chain to the top line. If a parent id cannot be found in the order,
         // the last line found is used.
         var parent = ViewModelService.SalesOrderDetailService.FindSalesOrderDetail(order, parentId);
         if(parent is null)
         {
            break;
         }
         line = parent;
      }

      var product = ViewModelService.ProductService.GetProduct(line.ProductId);
      var page = product is null
         ? null
         : ViewModelService.ProductPageService.GetExtraProductPage(product);
      // Extras come from the product's extra page. Only items with a product id are taken, in
      // ordering-index order. Missing products are dropped, inactive ones are skipped, and
      // duplicates keep their first occurrence. Each extra is priced with the line's price type. A
      // missing product or page gives an empty list.
      var extras = page is null
         ? new List<PosExtra>()
         : ViewModelService.ProductItemService.GetProductItems(page)
            .Where(item => item.ProductId.HasValue)
            .OrderBy(item => item.OrderingIndex)
            .Select(item => ViewModelService.ProductService.GetProduct(item.ProductId!.Value))
            .OfType<Product>()
            .Where(extra => extra.IsActive == true)
            .DistinctBy(extra => extra.ProductId)
            .Select(extra => new PosExtra(extra, extra.GetUnitPrice(line.PriceType)))
            .ToList();

      // An empty extras list always produces a refusal. So when the flow gets past this check,
      // page is not null and the null-forgiving access below holds.
      var refusal = ExtrasRefusal(line, extras.Count);
      if(refusal is not null)
      {
         await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning,
            French ? "SUPPLÉMENTS" : "EXTRAS", refusal, null, "OK", null, PosAppearanceConfig?.General?.Palette);
         return;
      }

      // The overlay's add action goes through AddExtraAsync. Its minus and edit actions reuse the
      // page's existing commands through ExtraModel.
      ViewModelService.ShowPosExtras(new PosExtrasModel(
         page!.Name ?? string.Empty,
         line,
         extras,
         extra => AddExtraAsync(order, line, extra),
         extra => Minus(ExtraModel(extra)),
         extra => EditItem(ExtraModel(extra))));
   }

   /// <summary>
   /// Wraps an extra line with this view model's commands and appearance, so actions in the extras
   /// overlay behave like actions in the order list.
   /// </summary>
   private PosSalesOrderDetailModel ExtraModel(SalesOrderDetail extra)
   {
      return new PosSalesOrderDetailModel(extra, PlusCommand, MinusCommand, DeleteCommand, EditItemCommand, PosAppearanceConfig);
   }

   /// <summary>
   /// Read from the business context on every access, so a language change takes effect on the next
   /// message.
   /// </summary>
   private static bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

   /// <summary>
   /// Checks run in order: a line already sent, having a status or being a return line, then a
   /// composition element, then modifiers, and last the absence of any extra. Only the first
   /// matching refusal is returned.
   /// </summary>
   private static string? ExtrasRefusal(SalesOrderDetail line, int extraCount)
   {
      if(line.Status != ESalesStatus.NONE || line.SendStatus >= 1 || IsReturnLine(line))
      {
         return French ? "Article déjà envoyé." : "Item already sent.";
      }
      if(line.HasCompoElementDetailFlag)
      {
         return French ? "Supplément impossible sur un élément de composition." : "No extra on a composition element.";
      }
      if(SalesOrderDetail.xFlagsContainsModifiers(line.xFlags))
      {
         return French ? "Supplément impossible sur un article avec options." : "No extra on an item with options.";
      }
      return extraCount == 0
         ? (French ? "Il n'existe pas de supplément pour cet article." : "This item has no extras.")
         : null;
   }

   /// <summary>
   /// Returns a message for the overlay to show, or null when the extra was added or the user
   /// cancelled the adjective choice.
   /// </summary>
   private async Task<string?> AddExtraAsync(OpSalesOrder order, SalesOrderDetail line, PosExtra choice)
   {
      var extra = choice.Product;
      // Le stock est vérifié sur le supplément.
      var stock = await ViewModelService.SalesOrderService.CheckQty(order, extra.ProductId, line.Qty);
      // Only a negative stock answer blocks the extra. A null answer lets it through.
      if(stock is < 0)
      {
         return French ? "PLUS ASSEZ EN STOCK" : "OUT OF STOCK";
      }

      // The extra copies the parent's quantity and level, uses the SUPPL price type, and is always
      // created as a new line. The parent line is passed as the anchor for the addition.
      var info = new AddSalesOrderDetailInfo
      {
         ProductId = extra.ProductId,
         Qty = line.Qty,
         PriceType = PriceTypeMode.SUPPL.Id,
         UnitPrice = choice.Price.GetValueOrDefault(),
         Level = line.Level,
         DetailType = 4096,
         ForceNewSalesOrderDetail = true
      };
      // If the extra needs any of its three adjectives, the adjective overlay must be validated.
      // Otherwise nothing is added.
      if(extra.IsAdjectiveRequired || extra.IsAdjective2Required || extra.IsAdjective3Required)
      {
         var (validated, chosenInfo) = await ViewModelService.ShowPosDetailAdjectiveOverlayAsync(PosContext, PosAppearanceConfig, info, extra);
         if(!validated || chosenInfo is null)
         {
            return null;
         }
         info = chosenInfo;
      }

      await ApplyLineChangeAsync(line,
         () => ViewModelService.SalesOrderDetailService.AddProductsToSalesOrder([info], order, line, line));
      return null;
   }

   private Task ShowSetSessionAsync(
      IEnumerable<PosSetDraftEntry> entries,
      Action<PosSetSessionViewModel>? configure = null)
   {
      // The session factory receives the close action. The session is given a blank-entry factory
      // and a per-product individual-set check. Entries are added in the given order before
      // configure runs.
      return ViewModelService.ShowPosSetSessionAsync(close =>
      {
         var session = new PosSetSessionViewModel(
            ViewModelService,
            PosContext,
            PosAppearanceConfig,
            product => NewFormulaEntry(product, BlankFormulaInfo(product), 1),
            product => PosSaleSettings.IsSetIndividual(ViewModelService, product),
            close);

         foreach(var entry in entries)
         {
            session.Add(entry);
         }

         configure?.Invoke(session);

         return session;
      });
   }

   /// <summary>
   /// Returns false only for lines that are not a formula requiring a set, or when there is no open
   /// order. The caller then handles the line another way. All other paths count as handled.
   /// </summary>
   private async Task<bool> OpenFormulaPlusAsync(PosSalesOrderDetailModel model)
   {
      var detail = model.SalesOrderDetail;
      if(PosContext?.OpSalesOrder is null
         || !(detail.HasSetFlag || detail.HasSPSetFlag)
         || ViewModelService.ProductService.GetProduct(detail.ProductId) is not { IsSetRequired: true } product)
      {
         return false;
      }

      // A return line that cannot be edited is still reported as handled.
      if(!await CheckReturnLineEditableAsync(detail))
      {
         return true;
      }

      // An unsent, non-individual formula is edited in place, together with the related entries.
      // Otherwise a new blank formula is offered, but only if stock allows one more.
      if(detail.Status == ESalesStatus.NONE && !PosSaleSettings.IsSetIndividual(ViewModelService, product))
      {
         var occurrences = new List<PosSetDraftEntry> { ExistingFormulaEntry(detail, product) };
         occurrences.AddRange(ExistingFormulaEntries(detail.SalesOrderDetailId));

         await ShowSetSessionAsync(occurrences);
         return true;
      }

      if(await PosSetSessionViewModel.HasStockAsync(ViewModelService, PosContext, PosAppearanceConfig, product, 1))
      {
         var occurrences = new List<PosSetDraftEntry> { NewFormulaEntry(product, BlankFormulaInfo(product), 1) };
         occurrences.AddRange(ExistingFormulaEntries(null));

         await ShowSetSessionAsync(occurrences);
      }

      return true;
   }

   /// <summary>
   /// A blank formula has a quantity of 1 and is priced at the current price type. It is always
   /// added as a new line at the entry level.
   /// </summary>
   private AddSalesOrderDetailInfo BlankFormulaInfo(Product product)
   {
      return new AddSalesOrderDetailInfo
      {
         ProductId = product.ProductId,
         PriceType = CurrentPriceType.Id,
         UnitPrice = product.GetUnitPrice(CurrentPriceType.Id),
         Level = EntryLevel,
         Qty = 1,
         ForceNewSalesOrderDetail = true
      };
   }

   private static string FormulaName(Product product)
   {
      // The name is translated using the external reference as the key when there is one, with the
      // product name as the fallback.
      return ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name ?? string.Empty);
   }

   /// <summary>
   /// Brouillon vierge pour une nouvelle formule.
   /// </summary>
   private PosSetDraftEntry NewFormulaEntry(Product product, AddSalesOrderDetailInfo template, double qty, Func<Task>? discard = null)
   {
      // The overlay is built from the template's details and level. The replace id falls back to
      // Guid.Empty when the template replaces nothing.
      return new PosSetDraftEntry(
         product,
         FormulaName(product),
         qty,
         false,
         true,
         () => new PosSalesOrderDetailSetOverlayViewModel(
            ViewModelService,
            PosContext,
            PosAppearanceConfig,
            product,
            template.SalesOrderDetailIdToReplace ?? Guid.Empty,
            qty,
            CurrentPriceType.Id,
            true,
            template.Details.ToList(),
            null,
            null,
            template.Level),
         async (choices, finalQty) =>
         {
            // The commit writes the final quantity and choices into the shared template before
            // adding it. A later commit on the same entry overwrites these values.
            template.Qty = finalQty;
            template.Details.Clear();
            template.Details.AddRange(choices);

            await AddConfiguredProductAsync(template, product);
         },
         discard);
   }

   private PosSetDraftEntry ExistingFormulaEntry(SalesOrderDetail detail, Product product)
   {
      // info and retained are captured by the callbacks below and shared between them for the life
      // of this entry.
      AddSalesOrderDetailInfo? info = null;
      var retained = new List<AddSalesOrderDetailInfo>();

      return new PosSetDraftEntry(
         product,
         FormulaName(product),
         detail.Qty,
         true,
         detail.Status == ESalesStatus.NONE,
         () =>
         {
            // After a commit, reopening shows the last committed quantity and choices instead of
            // reading the line again.
            if(info is not null)
            {
               return new PosSalesOrderDetailSetOverlayViewModel(
                  ViewModelService,
                  PosContext,
                  PosAppearanceConfig,
                  product,
                  Guid.Empty,
                  info.Qty,
                  CurrentPriceType?.Id ?? 0,
                  true,
                  info.Details.ToList(),
                  null,
                  null,
                  info.Level);
            }

            // On the first opening, the choices are rebuilt from the order line through
            // CreateEditInfo.
            retained.Clear();
            retained.AddRange(CreateEditInfo(detail).Details);

            return new PosSalesOrderDetailSetOverlayViewModel(ViewModelService, PosContext, PosAppearanceConfig,
               product, Guid.Empty, detail.Qty, CurrentPriceType?.Id ?? 0, false, retained.ToList(), null, null, detail.Level);
         },
         async (choices, finalQty) =>
         {
            retained.Clear();
            retained.AddRange(choices);

            // The new info replaces the existing line through SalesOrderDetailIdToReplace. It
            // keeps the line's level and a masked copy of ItemsCount as the detail type, and it is
            // priced at the current price type.
            var freshInfo = new AddSalesOrderDetailInfo
            {
               ProductId = product.ProductId,
               PriceType = CurrentPriceType?.Id ?? 0,
               UnitPrice = product.GetUnitPrice(CurrentPriceType?.Id ?? 0),
               Level = detail.Level,
               DetailType = detail.ItemsCount & DetailTypeFlags.Mask,
               Qty = finalQty,
               SalesOrderDetailIdToReplace = detail.SalesOrderDetailId,
               Details = choices.ToList()
            };

            info = freshInfo;

            await ApplyLineChangeAsync(
               detail,
               () => ViewModelService.SalesOrderDetailService.AddProductsToSalesOrder([freshInfo], PosContext.OpSalesOrder, null, null));
         },
         null,
         () => EditProductSet(
            new AddSalesOrderDetailInfo
            {
               ProductId = product.ProductId,
               Level = detail.Level,
               DetailType = detail.ItemsCount & DetailTypeFlags.Mask,
               Qty = detail.Qty,
               SalesOrderDetailIdToReplace = detail.SalesOrderDetailId
            },
            product,
            false));
   }


   private async Task EditProductSet(AddSalesOrderDetailInfo addInfo, Product product, bool isNew)
   {
      // The session shows the edited formula first, followed by the entries returned for the
      // replaced line's id.
      var entries = new List<PosSetDraftEntry>
      {
         NewFormulaEntry(product, addInfo, addInfo.Qty)
      };
      entries.AddRange(ExistingFormulaEntries(addInfo.SalesOrderDetailIdToReplace));

      await ShowSetSessionAsync(entries);
   }

   /// <summary>
   /// Chooses the French or English label through Tr.
   /// </summary>
   private static string FreeLineTitle => Tr("LIGNE LIBRE", "FREE LINE");
}
