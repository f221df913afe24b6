/*
 * Prepares an open order for payment and handles product returns and quantity changes on it. For
 * payment, the order is saved with a request from CreateOpenOrderSaveRequest, and the server's
 * copy is applied through ApplyServerOrder. The register is then asked to open payment, and the
 * local payment list is put back. Formula offers are computed before payment, on the device or by
 * the register, and only when HasFormulaProduct finds a formula item in the order. The return flow
 * chains an edit check, a security workflow, product and variant pickers and a reason choice, and
 * it rechecks that PosContext still holds the same order before sending the gesture.
 * CheckChangeQtyAllowedAsync leaves the authorizer text in _LineAuthorizedBy, which
 * ChangeQtyWithReasonAsync reads afterwards, so the check has to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.CarreWebComponents;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.CarreWebComponents.KioskManager;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Promotions;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel : BasePosPageViewModel
{
    /// <summary>
    /// Demande d'enregistrement de la commande ouverte : copie de la commande,
    /// ni clôturée, ni envoyée en préparation, sans impression de note, avec le
    /// profil de préparation courant.
    /// </summary>
    internal SalesOrderMobileObject CreateOpenOrderSaveRequest(OpSalesOrder order)
    {
        // The request comes from serializing and deserializing the mobile object, so the fields
        // set below are written on the deserialized object; the null-forgiving operator means a
        // null result would fail at the first assignment.
        SalesOrderMobileObject? request = ObjectHelper.DeserializeObject<SalesOrderMobileObject>(
            ObjectHelper.SerializeObject(order.ToSalesOrderMobileObject(), false), false)!;

        request.UserLogin = ViewModelService!.UserService.GetCurrentUserLogin();
        request.PosMachineName = ViewModelService!.PosMachineService.GetCurrentPosMachineName();
        // These flags save the order as an edit while leaving it open, with nothing sent to
        // preparation and no note printed.
        request.CloseSalesOrder = false;
        request.EditSalesOrder = true;
        request.SendToPreparation = false;
        request.PrintNote = false;
        // order.SalesOrder is dereferenced without a check, so callers must pass an order whose
        // SalesOrder is set.
        request.ProfilId = ViewModelService!.PosMachineService.GetPreparationProfilId(order.SalesOrder!);

        return request;
    }

    /// <summary>
    /// Applique la commande renvoyée par le serveur : commande, lignes indexées par
    /// leur id et paiements remplacent ceux du local, et MergeMode passe à Replace.
    /// </summary>
    internal void ApplyServerOrder(OpSalesOrder order, SalesOrderMobileObject data)
    {
        order.SalesOrder = data.SalesOrder;
        // A null list from the server becomes an empty collection, and ToDictionary throws
        // ArgumentException if two details share a SalesOrderDetailId.
        order.SalesOrderDetails = (data.SalesOrderDetails ?? [])
            .ToDictionary(detail => detail.SalesOrderDetailId);
        order.SalesOrderPayments = (data.SalesOrderPayments ?? []).ToList();
        order.MergeMode = EMergeMode.Replace;

        // The given order becomes the view model's current order, even if another order was
        // current before the call.
        OpSalesOrder = order;

        OnPropertyChanged(nameof(SalesOrder));
        RefreshSalesOrderDetailModels();
    }

    /// <summary>
    /// Enregistre la commande sur la caisse, puis lui demande d'ouvrir le règlement.
    /// Les montants renvoyés remplacent la commande locale, dont les paiements sont
    /// conservés. Null en cas d'échec.
    /// </summary>
    private async Task<PrepareOrderPaymentResult?> PrepareCustomerOrderPaymentAsync(OpSalesOrder order)
    {
        // Any language other than French gets the English title and messages.
        bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        string title = french ? "SOLDE DE LA COMMANDE" : "ORDER BALANCE";
        SalesOrderMobileObject saveRequest = CreateOpenOrderSaveRequest(order);
        List<SalesOrderPayment> localPayments = order.SalesOrderPayments.ToList();

        SalesOrderMobileObject? data = await CallPaymentApiWithRetryAsync<SalesOrderMobileObject>(
            () => PostSalesOrderForPaymentAsync(saveRequest),
            title, french);

        // A null result from the retry helper ends the preparation with null, and no further
        // message is shown here.
        if (data == null) return null;

        // Only an offline result or a success that carries a SalesOrder is accepted; otherwise the
        // server's ErrorMessage is shown, or a default text when it is null.
        if ((SalesOrderMobileObject.EMobileResultType)data.Result is not (SalesOrderMobileObject.EMobileResultType.OfflineResult or SalesOrderMobileObject.EMobileResultType.Success)
            || data.SalesOrder == null)
        {
            await ViewModelService!.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error,
                title,
                data.ErrorMessage
                ?? (french
                    ? "La caisse n'a pas rendu la commande."
                    : "The register did not return the order."));
            return null;
        }

        // The saved order is applied before the second call, so PrepareOrderPaymentAsync receives
        // the order in its server state, together with the same save request.
        ApplyServerOrder(order, data);

        PrepareOrderPaymentResult? preparationResult = await CallPaymentApiWithRetryAsync<PrepareOrderPaymentResult>(
            () => PrepareOrderPaymentAsync(order, saveRequest),
            title, french);

        if (preparationResult == null) return null;

        if (preparationResult.SalesOrder == null ||
            preparationResult.SalesOrderDetails == null ||
            preparationResult.SalesOrderPayments == null)
        {
            await ViewModelService!.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error,
                title,
                french
                    ? "Réponse incomplète de la caisse : règlement non ouvert."
                    : "Incomplete register response: payment not opened.");
            return null;
        }

        // The preparation result is wrapped in a SalesOrderMobileObject so that ApplyServerOrder
        // can be reused for indexing, MergeMode and UI refresh.
        ApplyServerOrder(order, new SalesOrderMobileObject
        {
            SalesOrder = preparationResult.SalesOrder,
            SalesOrderDetails = preparationResult.SalesOrderDetails,
            SalesOrderPayments = preparationResult.SalesOrderPayments,
        });
        // For example, if the local order held one payment and the register returned two, the
        // order keeps the single local payment, while the returned result still carries the
        // register's two.
        order.SalesOrderPayments = localPayments.ToList();
        return preparationResult;
    }

    /// <summary>
    /// Calcul des formules avant le règlement, sur une commande ouverte sans
    /// paiement qui contient un produit de formule : sur le terminal quand l'option
    /// de formule optimale est active et que la version le permet, sinon par la caisse.
    /// </summary>
    private async Task ComputeOffersBeforePaymentAsync()
    {
        OpSalesOrder? order = OpSalesOrder;
        // Nothing is computed when there is no order, the order is closed, it already has a
        // payment, or no line can belong to a formula.
        if (order?.SalesOrder is not { HasClosedDate: false } sale
            || order.SalesOrderPayments.Count > 0
            || !HasFormulaProduct(order))
            return;

        ConfigObject config = ViewModelService!.ConfigDataStore.GetConfigObject();
        SalesTypeOptions? options = ViewModelService!.SystemConfigurationStateService
            .GetSalesTypeOptionsSystemConfiguration()?.SalesTypeOptions;
        // salesType stays null when SalesTypes is null or no type matches the order's code, and it
        // is passed to DevicePromoCalculator.Computes in that state.
        SalesType? salesType = config.SalesTypes?.FirstOrDefault(type => type.Code == sale.SalesTypeCode);

        // With the optimal formula option on, the device computes when it can; otherwise (version
        // or sales type) the register is asked, as without the option.
        if (options != null && options.IsSpecialOfferSetOptimal)
        {
            // Calcul sur le terminal, si sa version sait calculer ce type de vente.
            if (RenriLiaVersion.Supports(SystemConfig.RenriLiaVersion, "device-special-offers")
                && DevicePromoCalculator.Computes(options, salesType))
            {
                ComputeOffersOnDevice(order, config, options);
                return;
            }
        }

        // Reached when the options are missing, the optimal option is off, or the device cannot
        // compute this version or sales type.
        await ComputeOffersOnCashRegisterAsync(order);
    }

    /// <summary>
    /// Calcul sur le terminal, sans aller-retour avec le serveur. Le catalogue de
    /// promotions est reconstruit quand la configuration change.
    /// Un échec n'empêche pas l'encaissement.
    /// </summary>
    private void ComputeOffersOnDevice(
        OpSalesOrder order,
        ConfigObject config,
        SalesTypeOptions options)
    {
        try
        {
            // The catalog is rebuilt only when GetConfigObject returns a different instance than
            // the one it was built from, and both fields are updated together.
            if (!ReferenceEquals(_PromoCatalogConfig, config))
            {
                _PromoCatalog = new ConfigObjectPromoCatalog(config);
                _PromoCatalogConfig = config;
            }

            // A null user login or machine name is passed as an empty string.
            DevicePromoCalculator.Compute(
                order,
                _PromoCatalog!,
                options.SpecialOfferSetTaxProrata,
                ViewModelService!.UserService.GetCurrentUserLogin() ?? string.Empty,
                ViewModelService!.PosMachineService.GetCurrentPosMachineName() ?? string.Empty);

            OnPropertyChanged(nameof(SalesOrder));
            RefreshSalesOrderDetailModels();
        }
        catch (Exception ex)
        {
            // Any exception is logged as a warning and swallowed, so the caller goes on to
            // payment.
            ViewModelService!.Logger.LogWarning(
                ex,
                "Calcul des formules sur l'appareil impossible");
        }
    }

    /// <summary>
    /// L'addition seule : la caisse calcule les remises et renvoie les montants,
    /// sans rien enregistrer ni envoyer en préparation. Un échec n'empêche pas
    /// l'encaissement.
    /// </summary>
    private async Task ComputeOffersOnCashRegisterAsync(OpSalesOrder order)
    {
        // The call returns silently when the register's version lacks the offer computation
        // feature, or when no SalesOrderApiService is registered.
        if (!RenriLiaVersion.Supports(SystemConfig.RenriLiaVersion, ComputeOffersFeature))
            return;

        var service = ServiceProviderServiceExtensions.GetService<SalesOrderApiService>(ViewModelService!.ServiceProvider);
        if (service == null)
            return;

        // IsBusy is set before the try block so that the finally block clears it on success,
        // failure or exception.
        IsBusy = true;

        try
        {
            // Unlike the save request, this request is taken directly from
            // ToSalesOrderMobileObject, with no serialization round trip.
            SalesOrderMobileObject request = order.ToSalesOrderMobileObject();
            request.UserLogin = ViewModelService!.UserService.GetCurrentUserLogin();
            request.PosMachineName = ViewModelService!.PosMachineService.GetCurrentPosMachineName();
            // Calcul seul : aucun journal ni événement n'est joint à l'aperçu.
            request.EventLogs = [];
            request.PosMachineEvents = [];
            // ComputeSpecialOffers asks the check endpoint to apply the offers to the returned
            // amounts.
            request.ComputeSpecialOffers = true;

            ApiResult<SalesOrderMobileObject> result = await service.CheckSalesOrderMobileObjectApiAsync(request);

            // Changes are applied only on success with both a SalesOrder and details present;
            // payments and MergeMode are left untouched.
            if (result.IsSuccess
                && result.Data?.SalesOrder is { } sale
                && result.Data.SalesOrderDetails is { } details)
            {
                order.SalesOrder = sale;
                // Duplicate detail ids would throw here, and the catch block logs them like any
                // other failure.
                order.SalesOrderDetails = details.ToDictionary(detail => detail.SalesOrderDetailId);

                // Les montants suivent tout de suite : le client voit les remises.
                OnPropertyChanged(nameof(SalesOrder));
                RefreshSalesOrderDetailModels();
            }
        }
        catch (Exception ex)
        {
            ViewModelService!.Logger.LogWarning(ex, "Calcul des formules avant le règlement impossible");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Vrai si une ligne de la commande peut entrer dans une formule active du
    /// catalogue, ou si une formule propose un choix libre.
    /// </summary>
    private bool HasFormulaProduct(OpSalesOrder order)
    {
        ConfigObject config = ViewModelService!.ConfigDataStore.GetConfigObject();
        // If any of the four catalog tables is null or empty, the order is treated as having no
        // formula product.
        if (config.Products is not { Length: > 0 } products
            || config.ProductSets is not { Length: > 0 } sets
            || config.ProductSetPages is not { Length: > 0 } pages
            || config.ProductItemsFromSets is not { Length: > 0 } items)
            return false;

        // The chain narrows the catalog step by step, from active, non-deleted products of type
        // Set, to their sets of type Set, to the pages of those sets, to the items on those pages.
        HashSet<Guid> offerProducts = products
            .Where(product => product.ProductType == EProductType.Set
                              && product.IsActive == true
                              && product.ProductStatus != EProductStatus.Deleted)
            .Select(product => product.ProductId)
            .ToHashSet();

        if (offerProducts.Count == 0)
            return false;

        HashSet<Guid> offerSets = sets
            .Where(set => set.ProductSetType == ProductSet.Set && offerProducts.Contains(set.ProductId))
            .Select(set => set.ProductSetId)
            .ToHashSet();

        HashSet<Guid> offerPages = pages
            .Where(page => offerSets.Contains(page.ProductSetId))
            .Select(page => page.ProductPageId)
            .ToHashSet();

        List<ProductItem> offerItems = items
            .Where(item => offerPages.Contains(item.ProductPageId))
            .ToList();

        // An item without a ProductId counts as a free choice and returns true without looking at
        // the order, even when the order has no lines.
        if (offerItems.Any(item => !item.ProductId.HasValue))
            return true;

        HashSet<Guid> members = offerItems
            .Select(item => item.ProductId!.Value)
            .ToHashSet();

        // For example, if active set product P has set S, S has page G, and G holds an item for
        // product X, an order with a line for X returns true.
        return order.GetLinearSalesOrderDetails().Any(detail => members.Contains(detail.ProductId));
    }

    private static string ProductReturnTitle => Tr("RETOUR PRODUIT", "PRODUCT RETURN");

    /// <summary>
    /// Proposé seulement avec les gestes de table, sur une commande en ligne.
    /// </summary>
    public bool CanReturnProduct => AppHost.HasTableGestures && SalesOrder is { IsOffline: false };

    /// <summary>
    /// Retour d'un produit sur une commande ouverte : contrôle de sécurité, choix du
    /// produit et de sa déclinaison, raison, puis envoi du geste au serveur.
    /// </summary>
    [RelayCommand]
    private async Task ReturnProduct()
    {
        if (CanReturnProduct == false || PosContext?.OpSalesOrder is not { } order)
            return;

        // The edit check runs before the security workflow, so a refused edit never asks for a
        // code.
        if (await CanEditOrderAsync(order, ProductReturnTitle) == false)
            return;

        SecurityCheckWorkflow security = SecurityCheckWorkflow.ForProductReturn(this,
                                                                                order.SalesOrder,
                                                                                IsAdmin);

        // Each await can let the current order change, so the flow stops if PosContext no longer
        // holds the order captured at the start.
        if (await security.RunAsync() == false || PosContext?.OpSalesOrder != order)
            return;

        Product? product = await PickProductToReturnAsync();
        if (product is null) return;

        ProductConfiguration? configuration = null;
        // A variant is asked for only on configurable products; if that choice is cancelled, the
        // whole return stops.
        if (product.IsConfigurable
            && (configuration = await PickConfigurationToReturnAsync(product)) is null)
            return;

        // For example, a shirt in size M and color Blue is shown as "Shirt-M-Blue".
        string productName = configuration is null
            ? product.Name
            : $"{product.Name}-{configuration.ProductSizeName}-{configuration.ProductColorName}";

        var reason = await AskReturnReasonAsync(productName);
        // A null reason means the choice was cancelled, and the order is checked again after the
        // prompt.
        if (reason is null || PosContext?.OpSalesOrder != order)
            return;

        var request = new ReturnProductRequest
        {
            SalesOrderId = order.SalesOrder!.SalesOrderId,
            ProductId = product.ProductId,
            ProductConfigurationId = configuration?.ProductConfigurationId,
            Reason = reason,
            SecurityCode = security.EnteredCode,
            OperationId = Guid.NewGuid(),
            UserLogin = ViewModelService!.UserService.GetCurrentUserLogin(),
            PosMachineName = ViewModelService!.PosMachineService.GetCurrentPosMachineName()
        };

        // A null result from the gesture ends the flow, with no toast and no cleared value.
        if (await RunOrderGestureAsync(ProductReturnTitle,
                order,
                () => ViewModelService!.SalesOrderService.ReturnProductAsync(request),
                true) is null)
            return;

        // The entered value is cleared only after the server has accepted the return.
        ClearValue();

        await ViewModelService!.ShowToastAsync(
            Tr("RETOUR : " + productName, "RETURN: " + productName),
            3000,
            "#323232",
            "White");
    }

    private async Task<Product?> PickProductToReturnAsync()
    {
        string? value = await ViewModelService!.AskTextAsync(
            Tr("SELECTIONNER OU SCANNER UN PRODUIT", "SELECT OR SCAN A PRODUCT"));

        // Input that is null, empty or whitespace only cancels the selection.
        var keywords = value?.Trim();
        if (string.IsNullOrEmpty(keywords))
            return null;

        // Only the first 12 matches in name order are kept, so both the exact-code test and the
        // list work on those 12.
        var matches = ViewModelService!.ProductService
            .GetProducts(new ProductFilters { Keywords = keywords })
            .OrderBy(product => product.Name)
            .Take(12)
            .ToList();

        if (matches.Count == 0)
        {
            await ViewModelService!.ShowMessageBoxOverlayAsync(
                MessageBoxType.Info,
                ProductReturnTitle,
                Tr("AUCUN PRODUIT POUR « " + keywords + " »", "NO PRODUCT FOR “" + keywords + "”"));

            return null;
        }

        // Un code-barres ou un code interne exact désigne directement le produit.
        var exact = matches.Where(product =>
                string.Equals(product.BarCode, keywords, StringComparison.OrdinalIgnoreCase)
                || string.Equals(product.InternalCode, keywords, StringComparison.OrdinalIgnoreCase))
            .ToList();

        // An exact barcode or internal code wins only when exactly one product has it; two exact
        // matches fall through to the list.
        if (exact.Count == 1)
            return exact[0];

        if (matches.Count == 1)
            return matches[0];

        ChoiceItem? choice = await ViewModelService!.AskChoiceAsync(
            ProductReturnTitle,
            null,
            null,
            [.. matches.Select(product => new ChoiceItem
            {
                Name = product.Name,
                Value = product.ProductId.ToString()
            })]);

        // The chosen value is parsed back to a Guid, and a cancelled choice or a value that does
        // not parse yields null.
        return choice?.Value is { } productIdText
               && Guid.TryParse(productIdText, out Guid productId)
            ? matches.FirstOrDefault(product => product.ProductId == productId)
            : null;
    }

    private async Task<ProductConfiguration?> PickConfigurationToReturnAsync(Product product)
    {
        // Only created variants of this product with both a size and a color are offered, sorted
        // by size and then by color.
        List<ProductConfiguration> configurations = ViewModelService!.ProductService
            .GetProductConfigurations()
            .Where(it => it.ProductId == product.ProductId && it.IsCreated
                         && it.ProductSizeId != Guid.Empty
                         && it.ProductColorId != Guid.Empty)
            .OrderBy(it => it.ProductSizeName)
            .ThenBy(it => it.ProductColorName)
            .ToList();

        // When there are no variants, a message is shown and null is returned, which ends
        // ReturnProduct.
        if (configurations.Count == 0)
        {
            await ViewModelService!.ShowMessageBoxOverlayAsync(
                MessageBoxType.Info,
                ProductReturnTitle,
                Tr("AUCUNE DÉCLINAISON DISPONIBLE", "NO VARIANT AVAILABLE"));

            return null;
        }

        ChoiceItem? choice = await ViewModelService!.AskChoiceAsync(
            product.Name,
            null,
            null,
            [.. configurations.Select(it => new ChoiceItem
            {
                Name = $"{it.ProductSizeName} - {it.ProductColorName}",
                Description = it.StandardUnitSellPrice.ToString("N2"),
                Value = it.ProductConfigurationId.ToString()
            })]);

        return choice?.Value is { } configurationText
               && Guid.TryParse(configurationText, out Guid configurationId)
            ? configurations.FirstOrDefault(it => it.ProductConfigurationId == configurationId)
            : null;
    }

    private async Task<string?> AskReturnReasonAsync(string productName)
    {
        // Each reason is both the label and the value, so the chosen reason text is returned as
        // is, or null if cancelled.
        var choice = await ViewModelService!.AskChoiceAsync(
            Tr("CHOISIR LA RAISON RETOUR", "CHOOSE THE RETURN REASON") + "\n" + productName,
            null,
            null,
            [.. ReturnProductRequest.Reasons.Select(reason => new ChoiceItem
            {
                Name = reason,
                Value = reason
            })]);

        return choice?.Value;
    }

    private async Task<bool> CheckChangeQtyAllowedAsync(SalesOrderDetail salesOrderDetail, double newQty)
    {
        // Ligne de retour : une autre quantité que zéro suit les règles de
        // modification du retour ; la ramener à zéro annule le retour, sous
        // contrôle de sécurité.
        if (IsReturnLine(salesOrderDetail))
        {
            // A non-zero quantity on a return line follows that line's edit rules and needs no
            // security check here.
            if (newQty != 0)
                return await CheckReturnLineEditableAsync(salesOrderDetail);

            string title = BusinessContext.Current.CurrentLanguage == EAppLanguage.French
                ? "Annuler le retour" : "Cancel return";

            if (OpSalesOrder is not { } order || await CanEditOrderAsync(order, title) == false)
                return false;

            // Cancelling a return requires both the discount role and the price-change role under
            // the quantity-change lock, plus the cancel-return permission; this branch leaves
            // _LineAuthorizedBy unchanged.
            return await new SecurityCheckWorkflow(this, title, order.SalesOrder, new[]
            {
                new SecurityRequirement(ESalesTypeRoleFlag1.POSApplyDiscount, null),
                new SecurityRequirement(ESalesTypeRoleFlag1.POSApplyPriceChange,
                    FunctionSecurityLock.ChangeQty(ViewModelService!.SystemConfigurationStateService
                        .GetFunctionSecurityManager().Options))
            }, IsAdmin, false, UserPermission.CancelReturn, null).RunAsync();
        }

        // Ordinary lines go through the quantity-change workflow, which receives the requested
        // quantity.
        var security = SecurityCheckWorkflow.ForChangeQty(this,
            PosContext?.OpSalesOrder?.SalesOrder, salesOrderDetail, newQty, IsAdmin);

        bool authorized = await security.RunAsync();
        // The authorizer text is kept on success and cleared on refusal, so a later
        // ChangeQtyWithReasonAsync call never reads a stale value from this path.
        _LineAuthorizedBy = authorized ? security.AuthorizedByText : string.Empty;

        return authorized;
    }

    /// <summary>
    /// Applique une modification de quantité dont <see cref="CheckChangeQtyAllowedAsync"/>
    /// a autorisé la raison : recopiée sur les nouvelles lignes négatives issues de
    /// l'ajustement.
    /// </summary>
    private async Task ChangeQtyWithReasonAsync(SalesOrderDetail detail, double qty, string reason)
    {
        if (PosContext?.OpSalesOrder is not { } order)
            return;

        // The ids are recorded before the change, so the lines the change adds can be told apart
        // from those already there.
        var existingIds = order.GetLinearSalesOrderDetails()
            .Select(line => line.SalesOrderDetailId)
            .ToHashSet();

        // Total avant la modification, repris dans le journal du changement.
        decimal originalTotal = order.SalesOrder!.TotalDue;

        // originalTotal was read just before this call, so the journal keeps the total from before
        // the change.
        await ViewModelService!.SalesOrderDetailService
            .ChangeQtySalesOrderDetailAsync(order, detail, qty, true);

        // Only new lines with a negative quantity are treated as adjustments.
        var terminaisons = order.GetLinearSalesOrderDetails()
            .Where(line => existingIds.Contains(line.SalesOrderDetailId) == false && line.Qty < 0)
            .ToList();

        // When the change adds no negative line, nothing is written to the journal and no reason
        // is applied.
        if (terminaisons.Count == 0)
            return;

        // An empty reason leaves each new line's NegativeReason as it was.
        if (reason.Length > 0)
        {
            foreach (SalesOrderDetail terminaison in terminaisons)
                terminaison.NegativeReason = reason;
        }

        // With reason "BROKEN" and authorizer "AB", the text is "BROKEN AB"; with no authorizer it
        // is the reason alone. A quantity of 0 or less is logged as SUPPRESSION, and a quantity of
        // 2 as QUANTITE RAMENEE A 2.
        string authorization = _LineAuthorizedBy.Length == 0
            ? reason : (reason + " " + _LineAuthorizedBy).Trim();

        // Trace l'écart dans le journal, avec la raison et l'autorisation.
        RecordLinePriceChange(order, detail, EEventLogType.UnitPriceChanged,
            qty <= 0 ? "SUPPRESSION" : $"QUANTITE RAMENEE A {qty}", authorization, originalTotal);
    }
}
