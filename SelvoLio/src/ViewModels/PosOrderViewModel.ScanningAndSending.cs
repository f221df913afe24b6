/*
 * Handles the POS order screen's input gestures and sends. Codes from the camera overlay, the
 * terminal reader or the keypad PLU are resolved to a product, a loyalty customer, a reward or a
 * payment code, then routed to the matching add, link or pay step. Seller and owner changes first
 * ask the till for the right, then let the operator pick an active user and submit the change.
 * Sending can add a next-level request, then asks for the after-send note choice and runs the sync
 * workflow. Dialog callbacks are turned into awaits through TaskCompletionSource, and most
 * gestures start from the current order behind an edit guard.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.Infrastructure;
using Brimera.Objects;
using Brimera.Objects.Extensions;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using Brimera.CarreWebComponents.Agent;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Storage;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.CarreWebComponents;
using Brimera.CarreWebComponents.KioskManager;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Plugin.Maui.Audio;

namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel : BasePosPageViewModel
{
    /// <summary>
    /// Moves every line of the order to a sales type after the info-edit guard and a yes/no
    /// confirmation. The request carries the current user, machine and price type and runs through
    /// RunOrderGestureAsync. On success, the order binding, the current sales type and the cart
    /// line models are refreshed so that new prices, VAT and categories show.
    /// </summary>
    async Task TransformSalesOrderOnRegisterAsync(OpSalesOrder order)
    {
        var title = Tr("TRANSFORMER LE TICKET", "TRANSFORM THE TICKET");
        if (!await CanEditOrderInfoAsync(order, title))
            return;

        // The confirm dialog answers through a callback. This source turns it into an awaitable
        // bool, and anything but an explicit true counts as no.
        var confirmed = new TaskCompletionSource<bool>();
        // The message names the order's own sales type, while the request below sends
        // CurrentPriceType.Id as the price type.
        var targetType = order.SalesOrder.SalesTypeName;
        await ViewModelService.ShowConfirmDialog(title,
            Tr($"TOUTES SES LIGNES PASSENT AU TYPE « {targetType} » (PRIX, TVA, CATÉGORIE).",
               $"ALL ITS LINES MOVE TO TYPE « {targetType} » (PRICE, VAT, CATEGORY)."),
            null,
            Tr("NON", "NO"), Tr("OUI", "YES"),
            result => confirmed.TrySetResult(result == true));
        if (!await confirmed.Task)
            return;

        var request = new TransformSalesOrderRequest
        {
            SalesOrderId = order.SalesOrder.SalesOrderId,
            UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
            PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName(),
            PriceType = CurrentPriceType.Id
        };
        var result = await RunOrderGestureAsync(title, order, () =>
            ViewModelService.SalesOrderService.TransformSalesOrderAsync(request));
        if (result == null)
            return; // refus ou erreur déjà affichée

        // All three refreshes are needed after a transform: the order header, the sales type
        // selector and each cart line can change.
        OnPropertyChanged(nameof(OpSalesOrder));
        RefreshCurrentSalesType();
        RefreshSalesOrderDetailModels();
    }

    /// <summary>Scan camera/douchette : même rendu que le bouton SCANNER.</summary>
    private static string ScanTitle => Tr("SCANNER", "SCAN");

    /// <summary>Recherche par code interne saisi au pavé.</summary>
    private static string PluTitle => Tr("PLU", "PLU");

    /// <summary>
    /// Scan camera : le code est lu dans l'overlay de saisie de code barre, puis
    /// traité comme un code lu par la douchette.
    /// </summary>
    [RelayCommand]
    async Task ScanProduct()
    {
        var order = PosContext?.OpSalesOrder;
        if (order == null || !await CanEditOrderAsync(order, ScanTitle))
            return;

        // RunContinuationsAsynchronously keeps the rest of this method from running inline inside
        // the overlay's callback. A refused overlay resolves to null, so nothing is added.
        var reading = new TaskCompletionSource<string?>(TaskCreationOptions.RunContinuationsAsynchronously);
        await ViewModelService.ShowBarCodeInputOverlayAsync(Tr("SCANNER UN PRODUIT", "SCAN A PRODUCT"), null,
            (accepted, value) => reading.TrySetResult(accepted == true ? value : null));
        var code = await reading.Task;
        if (code != null)
            await AddScannedCodeAsync(code);
    }

    /// <summary>Code lu par la douchette physique du poste.</summary>
    public async Task AddReaderCodeAsync(string code)
    {
        // Exceptions are logged and not rethrown, so a failed reader code ends here instead of
        // reaching the caller.
        try
        {
            var order = PosContext?.OpSalesOrder;
            if (order == null || !await CanEditOrderAsync(order, ScanTitle))
                return;

            await AddScannedCodeAsync(code);
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogError(ex, "Lecture de la douchette");
        }
    }

    /// <summary>Lecture sur le pavé numérique : code interne du produit (PLU).</summary>
    [RelayCommand]
    async Task AddByPlu()
    {
        var order = PosContext?.OpSalesOrder;
        if (order == null || !await CanEditOrderAsync(order, PluTitle))
            return;

        // The keypad buffer is trimmed and cleared before any check, so an empty or unknown entry
        // still leaves the keypad blank; for example, " 42 " is looked up as "42".
        var code = Value.Trim();
        ClearValue();
        if (code.Length == 0)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, PluTitle,
                Tr("SAISIR LE CODE DU PRODUIT AU PAVÉ", "ENTER THE PRODUCT CODE ON THE KEYPAD"));
            return;
        }

        // Only the internal code is tried here, against the full product list fetched with empty
        // filters. Scanned codes go through BarCodeResolver.Resolve instead.
        var products = ViewModelService.ProductService.GetProducts(new ProductFilters());
        var product = BarCodeResolver.FindByInternalCode(products, code);
        if (product is null)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, PluTitle,
                Tr($"PRODUIT INCONNU : {code}", $"UNKNOWN PRODUCT: {code}"));
            return;
        }

        // The unit price is taken for the current price type at the moment of adding.
        await AddProductCoreAsync(product, product.GetUnitPrice(CurrentPriceType.Id));
    }

    /// <summary>
    /// Code d'une carte de fidélité scanné : le client est lié à la commande
    /// courante, comme si on l'avait choisi depuis le bouton client.
    /// </summary>
    private async Task LinkScannedCustomerAsync(string code)
    {
        // Uses the info-edit guard, the same one used for other order-level changes, rather than
        // the line-edit guard used for adding products.
        var title = Tr("CLIENT", "CUSTOMER");
        var order = PosContext?.OpSalesOrder;
        if (order == null || !await CanEditOrderInfoAsync(order, title))
            return;

        Customer? customer = null;
        string? error = null;
        // The success and failure callbacks only capture values. On failure customer stays null
        // and error holds the message to show.
        await CallApiAsync(() => _CustomerService.GetCustomerByAccountNumberAsync(code),
            "LinkScannedCustomerAsync",
            data => customer = data,
            (message, _) => error = message);

        // A missing customer and a customer with a blank login are both treated as unknown. A
        // server message is preferred over the generic one.
        if (customer == null || string.IsNullOrWhiteSpace(customer.Login))
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
                error ?? Tr($"CLIENT INCONNU : {code}", $"UNKNOWN CUSTOMER: {code}"));
            return;
        }

        // L'opérateur peut changer de page pendant l'appel : on ne lie pas un
        // client à une autre vente que celle d'où vient le scan.
        if (PosContext?.OpSalesOrder != order)
            return;

        // A refused link ends the method before the toast and the rewards offer.
        if (!await LinkCustomerAsync(order, customer))
            return;

        await ViewModelService.ShowToastAsync(
            Tr($"CLIENT {customer.Login}", $"CUSTOMER {customer.Login}"), 2000);
        // The rewards offer is started without being awaited, so this method returns without
        // waiting for it.
        ProposeRewardsAsync(order);
    }

    /// <summary>
    /// Traitement d'un code d'article ou de code barre lu par la douchette ou
    /// la caméra : la même logique que le champ de recherche du menu (EAN,
    /// code interne, code alternatif, référence fournisseur).
    /// </summary>
    private async Task AddScannedCodeAsync(string code)
    {
        try
        {
            // Reader options come from the first barcode reader configuration. Product
            // configurations are passed to the resolver only when the business configuration
            // enables them, otherwise null.
            var options = ViewModelService.SystemConfigurationStateService
                .GetBarCodeReader1SystemConfiguration().Options;

            IEnumerable<ProductConfiguration>? barCodeReaderProductConfigurations =
                ViewModelService.SystemConfigurationStateService.GetBusinessConfigurationSystemConfiguration().Data.IsProductConfigurationEnabled
                    ? ViewModelService.ProductService.GetProductConfigurations()
                    : null;
            var products = ViewModelService.ProductService.GetProducts(new ProductFilters());

            // The resolver gets the trimmed code, and the customer, reward and payment branches
            // also pass the trimmed code. The fallback message below shows the code as received.
            var resolution = BarCodeResolver.Resolve(code.Trim(), options, products, barCodeReaderProductConfigurations);

            // Each handled case returns. A case that breaks out falls through to the
            // unknown-barcode message: ProductFound with a null product, a NonProduct kind other
            // than customer or reward, or Unknown without IsUnknownCode. NoResolution returns with
            // no message.
            switch (resolution.Kind)
            {
                case EBarCodeResolutionKind.NoResolution:
                    return;

                case EBarCodeResolutionKind.ProductFound:
                    var product = resolution.Product;
                    if (product != null)
                    {
                        // The resolution is handed on as the scanned argument along with the price
                        // for the current price type.
                        await AddProductCoreAsync(product, product.GetUnitPrice(CurrentPriceType.Id), scanned: resolution);
                        return;
                    }
                    break;

                case EBarCodeResolutionKind.NonProduct:
                    switch (resolution.NonProductKind)
                    {
                        case EBarCodeNonProductKind.Customer:
                            await LinkScannedCustomerAsync(code.Trim());
                            return;
                        case EBarCodeNonProductKind.Reward:
                            // Reward codes are only used on hosts that have a customer button.
                            // Other hosts get an information message instead.
                            if (AppHost.HasCustomerButton)
                                await UseScannedRewardAsync(code.Trim());
                            else
                                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                                    ScanTitle, Tr("RÉCOMPENSE : NON DISPONIBLE SUR CE POSTE", "REWARD: NOT AVAILABLE ON THIS TERMINAL"));
                            return;
                    }
                    break;

                case EBarCodeResolutionKind.Unknown:
                    // OfferUnknownCodeAsync runs only when the payment attempt returns false.
                    if (resolution.IsUnknownCode)
                    {
                        // Code banque / chèque cadeau : règlement partiel sur cette commande.
                        if (!await OpenPaymentWithScannedCodeAsync(code.Trim()))
                            await OfferUnknownCodeAsync(code.Trim());
                        return;
                    }
                    break;
            }

            // The resolver's own message is preferred. Otherwise the raw code is shown as unknown.
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, ScanTitle,
                resolution.Message ?? Tr($"CODE BARRE {code} INCONNU", $"UNKNOWN BARCODE {code}"));
        }
        catch (Exception ex)
        {
            // Any failure in resolution or adding is logged and shown as a short toast, and the
            // exception does not leave this method.
            ViewModelService.Logger.LogError(ex, "Scan produit");
            await ViewModelService.ShowToastAsync(
                Tr("Erreur lors de l'ajout", "Error while adding"), 3000);
        }
    }

    /// <summary>
    /// Lance l'encaissement avec le code de règlement scanné ; vrai dès que le
    /// code est pris en charge (message affiché compris).
    /// </summary>
    private async Task<bool> OpenPaymentWithScannedCodeAsync(string code)
    {
        // Every path returns true, meaning the code was handled. An empty cart or a payment
        // already running shows a message instead of starting payment.
        if (CartItems.Count == 0)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                ScanTitle,
                Tr("RÈGLEMENT PAR CODE : AJOUTER D'ABORD DES ARTICLES AU TICKET",
                   "PAYMENT BY CODE: ADD ITEMS TO THE TICKET FIRST"));
            return true;
        }
        // Checking IsRunning and IsBusy keeps a scanned code from starting a second payment while
        // one is under way.
        if (PayCommand.IsRunning || IsBusy)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                ScanTitle,
                Tr("ENCAISSEMENT EN COURS : PRÉSENTER LE CODE À L'ENCAISSEMENT",
                   "PAYMENT IN PROGRESS: PRESENT THE CODE AT PAYMENT"));
            return true;
        }

        // The code is stored in a field just before PayCommand runs.
        _ScannedPaymentCode = code;
        await PayCommand.ExecuteAsync(null);
        return true;
    }
    // ---- Changer le vendeur d'une commande (droit personnel) ----
    private static string SellerTitle => Tr("CHANGER VENDEUR", "CHANGE SELLER");
    private static string OwnerTitle => Tr("CHANGER PROPRIÉTAIRE", "CHANGE OWNER");

    /// <summary>
    /// Choix d'un utilisateur actif dans une liste (nom + image, tri par nom).
    /// Null = annulation.
    /// </summary>
    private async Task<string?> AskUserLoginAsync(string title, string current)
    {
        // Active, non-system users are listed with their login as both value and name and sorted
        // by it; for example, "zoe" and "anna" are shown as anna, then zoe.
        var items = ViewModelService.UserService.GetUsers(true)
            .Where(user => user.IsActive && !user.IsSystem)
            .Select(user => new ChoiceItem
            {
                Value = user.Login,
                Name = user.Login,
                ImageSource = PadAvatars.Url(user.ImageSource)
            })
            .OrderBy(item => item.Name)
            .ToList();
        var choice = await ViewModelService.AskChoiceAsync(title, current, null, items, 1);
        // A cancelled choice gives a null choice, so the method returns null.
        return choice?.Value;
    }

    /// <summary>
    /// Vrai si le poste peut changer le propriétaire d'une commande ; sinon
    /// le refus de la caisse est affiché.
    /// </summary>
    private async Task<bool> IsChangeUserAllowedAsync(string title)
    {
        // The right is checked with the till on each call. A failure shows the till's message, or
        // a default text when it gives none.
        var allowed = await ViewModelService.SalesOrderService.CheckChangeSalesOrderUserRightApiAsync();
        if (allowed.IsSuccess)
            return true;

        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
            allowed.ErrorMessage ?? Tr("Droit non confirmé par la caisse.", "Right not confirmed by the till."));
        return false;
    }

    /// <summary>
    /// RelayCommand generates ChangeSellerCommand for the view.
    /// </summary>
    [RelayCommand]
    async Task ChangeSeller()
    {
        var order = OpSalesOrder;
        // The guards short-circuit: the till is only asked for the right once the order exists and
        // passes the info-edit guard.
        if (order == null || !await CanEditOrderInfoAsync(order, SellerTitle)
            || !await IsChangeUserAllowedAsync(SellerTitle))
            return;

        var current = order.SalesOrder.EditUserLogin ?? string.Empty;
        var login = await AskUserLoginAsync(Tr("CHOISIR LE VENDEUR", "CHOOSE THE SELLER"), current);
        // Cancelling, or picking the login already set, ends here without any API call.
        if (login == null || login == current)
            return;

        var result = await ViewModelService.SalesOrderService.ChangeEditUserApiAsync(order, login);
        // The pattern only matches a non-null failed result. A null result falls through like a
        // success and raises the change notification.
        if (result is { IsSuccess: false })
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, SellerTitle,
                result.ErrorMessage ?? Tr("Changement de vendeur refusé par la caisse.", "Seller change refused by the till."));
            return;
        }
        // Raises SalesOrder change so that bindings on the seller login re-read it.
        OnPropertyChanged(nameof(SalesOrder));
    }

    [RelayCommand]
    async Task ChangeOwner()
    {
        // Same flow as ChangeSeller, but it reads and changes the creating user login instead of
        // the editing one.
        var order = OpSalesOrder;
        if (order == null || !await CanEditOrderInfoAsync(order, OwnerTitle)
            || !await IsChangeUserAllowedAsync(OwnerTitle))
            return;

        var current = order.SalesOrder.CreateUserLogin ?? string.Empty;
        var login = await AskUserLoginAsync(Tr("CHOISIR LE PROPRIÉTAIRE DE LA COMMANDE", "CHOOSE THE ORDER OWNER"), current);
        if (login == null || login == current)
            return;

        // The till may refuse the owner change; only an explicit failure is reported.
        var result = await ViewModelService.SalesOrderService.ChangeCreateUserApiAsync(order, login);
        if (result is { IsSuccess: false })
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, OwnerTitle,
                result.ErrorMessage ?? Tr("Changement de propriétaire refusé par la caisse.", "Owner change refused by the till."));
            return;
        }
        OnPropertyChanged(nameof(SalesOrder));
    }

    /// <summary>
    /// Send and SendAndExit share SendCoreAsync. Send ignores its boolean result.
    /// </summary>
    [RelayCommand]
    private Task Send() => SendCoreAsync();

    [RelayCommand]
    private async Task SendAndExit()
    {
        // The order is captured before sending, so the end-edit call targets the order that was
        // current when the send began.
        var order = PosContext?.OpSalesOrder;
        // Editing is ended and the actions screen shown only when the send succeeded and an order
        // was present.
        if (!await SendCoreAsync() || order == null)
            return;

        await ViewModelService.SalesOrderService.EndEditSalesOrderApiAsync(order.SalesOrder);
        await ShowActionsAsync();
    }

    /// <summary>Envoi cuisine + offre du niveau suivant ; retourne vrai si envoyé.</summary>
    private async Task<bool> SendCoreAsync()
    {
        // Returns false with no order, when the after-send menu is abandoned, when the workflow
        // does not confirm, or when the sync failed.
        var opSalesOrder = PosContext?.OpSalesOrder;
        if (opSalesOrder == null)
            return false;

        var salesOrder = opSalesOrder.SalesOrder;
        var salesOrderDetails = opSalesOrder.GetLinearSalesOrderDetails();

        var nextLevelToSend = salesOrder.NextLevelToSend;
        // The next level to request is computed from the flattened detail list.
        var nextLevelToRequest = ViewModelService.SalesOrderDetailService.GetNextLevelToRequest(salesOrderDetails, true);

        // The extra request is offered only for a non-null, non-zero level and only when the order
        // has something to send.
        if (nextLevelToRequest is not null and not 0 && salesOrder.HasItemToSend)
        {
            // Only an explicit true keeps the request. A no or a dismissed dialog (null) clears
            // nextLevelToRequest.
            var tcsConfirm = new TaskCompletionSource<bool?>();
            await ViewModelService.ShowConfirmDialog(
                "Confirmation",
                $"Voulez-vous aussi réclamer {SalesOrderDetailLevel.GetLevelDisplayName(nextLevelToRequest.Value, true)} ?",
                null,
                "Non",
                "Oui",
                result => tcsConfirm.TrySetResult(result));

            var confirmResult = await tcsConfirm.Task;

            if (confirmResult == true)
            {
                // On yes, lines outside the requested level are checked. If any of them is not yet
                // sent, nextLevelToSend is cleared; otherwise it becomes the requested level. For
                // example, requesting level 2 with a level 1 line still pending gives null. With
                // no other lines, notAllSent is false and the send level equals the request.
                var details = salesOrderDetails.Where(d => d.ComputedLevel != nextLevelToRequest.Value).ToList();
                var notAllSent = details.Count > 0 && SalesOrderDetail.GetOverallPreparationSendStatusForList(details).IsLessThan(ESendStatus.Sent);
                nextLevelToSend = notAllSent ? null : nextLevelToRequest;
            }
            else
                nextLevelToRequest = null;
        }

        // La note demandée au sauvegarder : imprimée avec l'envoi qui suit.
        var afterSend = await AskNoteAfterSendAsync(salesOrder);
        if (afterSend is null)
            return false; // menu fermé sans imprimer
        var (autoPrintNote, afterSendPrinter) = afterSend.Value;

        var tcsSend = new TaskCompletionSource<bool?>();
        // The workflow gets the order, its merge mode, the chosen send and request levels, the
        // note choice and printer, and this view model.
        var vm = new SendSyncSalesOrderToServerWorkflow(opSalesOrder,
            opSalesOrder.MergeMode,
            true,
            nextLevelToSend,
            nextLevelToRequest,
            autoPrintNote,
            afterSendPrinter,
            this);
        // The workflow answers through a callback, which this source bridges to an await.
        vm.Run(result => tcsSend.TrySetResult(result));
        var result2 = await tcsSend.Task;
        // L'envoi au serveur peut échouer après la confirmation : SyncFailed l'expose.
        var result3 = result2 == true && !vm.SyncFailed;

        // Cart line models are refreshed whatever the outcome, since a partial send may still have
        // changed line statuses.
        RefreshSalesOrderDetailModels();
        return result3;
    }

    /// <summary>
    /// Menu « après envoi » à la sauvegarde : avec l'option Note et une imprimante
    /// partagée choisie, imprimer la note de commande avec l'envoi. Ne rien imprimer
    /// hors poste Pad. Choix ou imprimante abandonnés : null, l'envoi s'annule.
    /// </summary>
    private async Task<(bool PrintNote, string? PrinterId)?> AskNoteAfterSendAsync(SalesOrder salesOrder)
    {
        // Outside a Pad terminal nothing is printed and the send goes ahead.
        if (!PosReceiptDestination.IsPad)
            return (false, null);

        // A sales type that cannot be found is treated as Nothing.
        var option = ViewModelService.SalesTypeService.GetSalesType(salesOrder.SalesTypeName)?.AfterSendOptionEnum
                     ?? EAfterSendOption.Nothing;

        if (option == EAfterSendOption.Choice)
        {
            // The choice dialog offers Nothing or Note, and its value is parsed back by enum name.
            // A cancelled dialog or a value that does not parse yields null.
            var tcs = new TaskCompletionSource<EAfterSendOption?>();
            await ViewModelService.ShowChoiceDialog(
                    EnumResources.EAfterSendOption_Prompt,
                    string.Empty,
                    null,
                [
                    new ChoiceItem { Value = nameof(EAfterSendOption.Nothing), Name = EnumResources.EAfterSendOption_Nothing },
                    new ChoiceItem { Value = nameof(EAfterSendOption.Note), Name = EnumResources.EAfterSendOption_Note }
                ],
                    1,
                    (result, choice) =>
                        tcs.TrySetResult(result == true && Enum.TryParse(choice?.Value, out EAfterSendOption o) ? o : null));
            var chosen = await tcs.Task;
            if (chosen is null)
                return null; // menu fermé sans imprimer : l'envoi s'annule
            option = chosen.Value;
        }

        // Only Note goes on to printer selection. Nothing returns a go-ahead without printing.
        if (option != EAfterSendOption.Note)
            return (false, null);

        var printerId = await PosReceiptDestination.ChooseSharedPrinterAsync(this);
        // Abandoning printer selection returns null, which cancels the send.
        return printerId is null ? null : (true, printerId);
    }

    /// <summary>
    /// Imprime la note de la commande en cours sans quitter l'écran. Refusée
    /// sur commande vide ou droit sans impression : le message dit pourquoi.
    /// </summary>
    [RelayCommand]
    private async Task PrintNote()
    {
        var opSalesOrder = PosContext?.OpSalesOrder;
        if (opSalesOrder == null)
            return;

        // An empty cart is refused with a message in the current application language.
        if (CartItems.Count == 0)
        {
            var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error,
                "NOTE", french
                    ? "La commande est vide : il n'y a pas de note à imprimer."
                    : "The order is empty: there is no note to print.");
            return;
        }

        // The note prints only if the security check for this order passes. IsAdmin is passed to
        // it.
        if (!await SecurityCheckWorkflow.ForPrintNote(this, opSalesOrder.SalesOrder, IsAdmin).RunAsync())
            return;

        // The workflow's result is awaited only for completion and then ignored.
        var tcs = new TaskCompletionSource<bool?>();
        var printVm = new PrintNoteSalesOrderWorkflow(opSalesOrder, this);
        printVm.Run(result => tcs.TrySetResult(result));
        await tcs.Task;
    }

    /// <summary>
    /// Note de commande (customer_comment) saisie au clavier tactile : pour le
    /// traiteur (inscriptions du gâteau à imprimer sur la note) ou un commentaire
    /// client.
    /// </summary>
    [RelayCommand]
    private async Task OrderComment()
    {
        var order = PosContext?.OpSalesOrder;
        if (order == null)
            return;

        var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        // The editor starts from the current comment, with empty text when it has none.
        await ViewModelService.ShowEditorInputDialog(
            french ? "Note de commande" : "Order note",
            null,
            order.SalesOrder.CustomerComment ?? string.Empty,
            ESystemKeyboardType.Text,
            (result, value) =>
            {
                // Only an explicit accept saves. A null value is stored as an empty string, and
                // the order's properties are then refreshed offline.
                if (result != true)
                    return;
                order.SalesOrder.CustomerComment = value ?? string.Empty;
                ViewModelService.SalesOrderService.RefreshPropertiesOffline(order);
            });
    }

    /// <summary>
    /// Sépare le ticket en cours : sous-ensemble de lignes déplacé dans une
    /// nouvelle commande. Refusé sur commande vide ou hors ligne, et soumis
    /// au contrôle de droit.
    /// </summary>
    [RelayCommand]
    private async Task SplitOrder()
    {
        var title = Tr("SEPARER LA COMMANDE", "SPLIT THE ORDER");
        var order = OpSalesOrder;
        var salesOrder = order?.SalesOrder;
        // Offline orders and empty carts are refused with the same "order is empty" message.
        if (order == null || salesOrder == null || salesOrder.IsOffline || CartItems.Count == 0)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
                Tr("LA COMMANDE EST VIDE", "THE ORDER IS EMPTY"),
                colorPalette: PosAppearanceConfig?.General?.Palette);
            return;
        }

        // The split overlay opens only after the split security check passes.
        if (!await SecurityCheckWorkflow.ForSplitSalesOrder(this, salesOrder).RunAsync())
            return;

        // Cart line models are rebuilt after the overlay, since lines may have moved to the new
        // order.
        await ViewModelService.ShowPosOrderSplitOverlayAsync(order, PosContext, PosAppearanceConfig);
        RefreshSalesOrderDetailModels();
    }

    /// <summary>Découpage sur ligne (bouton titre du panier en mode Menu).</summary>
    public async Task OfferSplitLineAsync(SalesOrderDetail detail)
    {
        // The cart row is matched by detail id. When no row matches, nothing happens.
        var row = CartItems.FirstOrDefault(item => item.SalesOrderDetail.SalesOrderDetailId == detail.SalesOrderDetailId);
        if (row != null)
            await SplitLine(row);
    }

    /// <summary>disponibilite stock des resultats de recherche.</summary>
    public Task ApplySearchStockAvailabilityAsync(IReadOnlyList<PosProductItemModel> results)
        => ApplyStockAvailabilityAsync(results, fresh: false);

    private void UpdateProductAvailability(PosProductItemModel pim, Product product)
    {
        pim.IsUnavailable = false;
    }

    /// <summary>
    /// The total quantity notification is posted to the main thread without waiting. The
    /// availability pass then runs over ProductItemModels with the given fresh flag.
    /// </summary>
    internal virtual async Task RefreshStockProperties(bool fresh = false)
    {
        MainThread.BeginInvokeOnMainThread(() => NotifyPropertyChangedFor(nameof(TotalQuantity)));
        await ApplyStockAvailabilityAsync(ProductItemModels, fresh);
    }
}
