/*
 * Adds a product to the open POS sales order after checks on role, quantity, configuration, weight
 * and price, and lets the user abandon the current order. AddProductCoreAsync takes its quantity
 * from the keypad, or from a scanned barcode resolution when one is passed. It may prompt for a
 * configuration, a variant, a weight or a free price, then applies quantity pricing and hands the
 * line to PosSalesOrderDetailAddWorkflow. Depending on the outcome it refreshes stock and cart
 * models, starts a follow-up editor, or shows a failure toast, and it always logs timings at the
 * end. AbandonOrderAsync asks for cancel authorization only when the cart has items, asks for
 * confirmation, traces the abandon, closes edit mode on a modified order and returns to the
 * actions screen.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Microsoft.Extensions.Logging;


namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel : BasePosPageViewModel
{
    /// <summary>
    /// Each early exit before the add workflow returns false: access denied, an invalid quantity, a
    /// cancelled chooser, a cancelled weight or price prompt, or a rejected forced price. A
    /// non-null scanned resolution replaces the keypad as the source of quantity and price, and the
    /// keypad is then neither read nor cleared.
    /// </summary>
    public async Task<bool> AddProductCoreAsync(Product product, decimal tilePrice, bool showSuccessToast = true, BarCodeResolution? scanned = null)
    {
        // Sécurité rôle
        if (!this.IsUserCanOrder)
        {
            await SecurityCheckWorkflow.ShowAccessDeniedAsync(ViewModelService, PosAppearanceConfig?.General?.Palette);
            return false;
        }
        // The start timestamp for every duration in the performance log at the end, so prompts
        // shown to the user count in the total.
        var opAddProductTs = Stopwatch.GetTimestamp();

        // When a scan is present, an empty QtyValue stands in, so keypad content cannot affect the
        // quantity or the required-price branch below.
        var qv = scanned == null ? GetValue(true) : new QtyValue();
        double? enteredQty = scanned == null ? qv.Qty : scanned.Qty;
        // Prix forcé par l'appelant : EAN prépayé ou re-passage d'une ligne existante
        // qui porte déjà son prix unitaire.
        decimal? forcedUnitPrice = scanned?.UnitPrice;

        // Caisse boutonnière : produit exigeant la saisie du prix (`IsPriceRequired`) — le montant
        // clavier tient lieu de prix ; à défaut, le total en tient lieu et la quantité est forcée à 1.
        if (product.IsPriceRequired && SelvoLio.Views.PosHost.AppHost.HasCustomerButton
            && qv.Qty.HasValue && qv.Value != 0m)
        {
            // A keypad value becomes the unit price directly. Without one, the keypad total
            // becomes the unit price and the quantity is dropped, so it later defaults to 1: a
            // total of 4.50 gives one unit at 4.50.
            if (qv.Value.HasValue)
                forcedUnitPrice = qv.Value;
            else
            {
                forcedUnitPrice = Convert.ToDecimal(qv.Total);
                enteredQty = null;
            }
        }

        // Under pad entry a zero quantity is ignored silently, before the invalid-quantity warning
        // below can show.
        if (SelvoLio.Views.PosHost.PadLayout.UsesPadEntry && enteredQty is 0) return false;

        // NaN, infinity, zero and negative values are refused; negative quantities belong to the
        // Return action.
        if (enteredQty is { } qty && (!double.IsFinite(qty) || qty <= 0))
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning,
                BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "Quantité" : "Quantity",
                BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "Quantité de vente invalide. Utiliser l'action Retour pour une quantité négative." : "Invalid sale quantity. Use the Return action for a negative quantity.");
            return false;
        }
        // A configuration id carried by the scan skips the size and color chooser.
        Guid? configId = scanned?.ProductConfigurationId;

        // Sélection de la configuration (taille × couleur) si aucune n'est déjà désignée.
        if (product.IsConfigurable && !configId.HasValue)
        {
            // Choices are sorted by size name, then color name, each labelled "size - color" with
            // its standard price.
            var configs = ViewModelService.ProductService.GetProductConfigurations()
                .Where(c => c.ProductId == product.ProductId)
                .OrderBy(c => c.ProductSizeName)
                .ThenBy(c => c.ProductColorName)
                .ToList();
            var items = configs.Select(it => new ChoiceItem
            {
                Value = it.ProductSizeName + " - " + it.ProductColorName,
                Name = it.ProductSizeName + " - " + it.ProductColorName,
                Description = SystemConfig.FormatAmount(it.StandardUnitSellPrice),
                Tag = it
            }).ToList();

            // The chosen configuration's standard price replaces the tile price; closing the
            // chooser adds nothing.
            if (await ChooseAsync(product.Name, items) is ProductConfiguration selected)
            {
                configId = selected.ProductConfigurationId;
                tilePrice = selected.StandardUnitSellPrice;
            }
            else
                return false; // annulation du sélecteur
        }
        // Sélection de la variante dans le groupe de configuration du produit.
        else if (product.IsConfigurationRequired && !string.IsNullOrWhiteSpace(product.ConfigurationGroupName))
        {
            // Variants share the product's configuration group name, exclude the product itself,
            // and show their price for the current price type.
            var variants = ViewModelService.ProductService.GetProducts(new ProductFilters())
                .Where(p => p.ConfigurationGroupName == product.ConfigurationGroupName && p.ProductId != product.ProductId)
                .OrderBy(p => p.Name)
                .Select(it => new ChoiceItem { Value = it.Name, Name = it.Name, Description = SystemConfig.FormatAmount(it.GetUnitPrice(CurrentPriceType.Id)), Tag = it })
                .ToList();

            if (await ChooseAsync(BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "CHOISIR UNE DÉCLINAISON" : "CHOOSE A VARIANT", variants) is Product variant)
            {
                // The chosen variant goes back through this whole method with its own flags,
                // keeping the same scan, quantity source and toast setting.
                return await AddProductCoreAsync(variant, variant.GetUnitPrice(CurrentPriceType.Id), showSuccessToast, scanned);
            }
            else
                return false; // annulation du sélecteur
        }
        // Produit à peser : quantité à saisir quand aucune n'est fournie.
        if (product.IsReadBalanceRequired && enteredQty is null)
        {
            // Weighed products with no quantity prompt for one; a cancelled, non-finite or
            // non-positive entry aborts.
            if (await ViewModelService.AskNumberAsync(BusinessContext.Current.CurrentLanguage == EAppLanguage.fr ? "ENTRER QUANTITE" : "ENTER QUANTITY", product.Name, String.Empty, true, false) is not { } numberQty || !double.IsFinite(numberQty) || numberQty <= 0)
            {
                return false;
            }

            enteredQty = numberQty;
        }

        // With no quantity from the keypad, the scan or the weight prompt, one unit is sold.
        var qtyToWrite = enteredQty ?? 1;

        // The keypad is cleared only here, so every earlier exit leaves the typed value in place
        // for another try.
        if (scanned == null && !string.IsNullOrEmpty(Value))
        {
            ClearValue();
        }

        // Price precedence is a free-price prompt, then a forced price, then the tile price;
        // quantity pricing is applied to whichever wins.
        var unitPrice = tilePrice;
        if (product.IsPriceRequired && SelvoLio.Views.PosHost.AppHost.HasFreePriceEntry)
        {
            // A cancelled free-price prompt aborts the add.
            if (await AskFreeUnitPriceAsync(product, forcedUnitPrice) is not { } freePrice) return false;
            unitPrice = freePrice;
        }
        else if (forcedUnitPrice is { } forcedPrice)
        {
            // When the check refuses the forced price, nothing is added.
            if (!await CheckUnitPriceAsync(product, forcedPrice)) return false;
            unitPrice = forcedPrice;
        }

        // Tarif par quantité (`PricingPerQty`).
        PricingPerQtyRule? qtyPricingRule = null;
        // Quantity pricing runs after every manual or scanned price, so a matching rule can
        // override them. The rule found comes back through the out argument so the toast can show
        // its range.
        unitPrice = QuantityPricing.Resolve(product, qtyToWrite, unitPrice, out qtyPricingRule);
        // The toast is not awaited, so it does not delay writing the line.
        if (qtyPricingRule is not null)
        {
            FireAndForget.Forget(ViewModelService.ShowToastAsync(
                BusinessContext.Current.CurrentLanguage == Brimera.ApplicationObjects.EAppLanguage.fr
                ? $"TARIFICATION PAR QTE ENTRE {qtyPricingRule.MinQty} ET {qtyPricingRule.MaxQty} = {SystemConfig.FormatAmount(qtyPricingRule.UnitPrice)}"
                : $"QUANTITY PRICING BETWEEN {qtyPricingRule.MinQty} AND {qtyPricingRule.MaxQty} = {SystemConfig.FormatAmount(qtyPricingRule.UnitPrice)}"), nameof(this.AddProductCoreAsync));
        }

        // The workflow receives the final quantity and unit price and performs the stock check and
        // the line write, whose durations it exposes for the log.
        var add = new PosSalesOrderDetailAddWorkflow(PosContext.OpSalesOrder!, product, CurrentPriceType.Id, qtyToWrite, unitPrice, this);

        // A configuration from the scan or the chooser is attached before the workflow runs.
        if (configId.HasValue)
            add.AddSalesOrderDetailInfo.ProductConfigurationId = configId.Value;

        // Point unique d'écriture de ligne.
        bool applied = await add.RunAsync() == true;
        // applyMs runs from the start timestamp, so it also includes time spent in the user
        // prompts above.
        var applyMs = Stopwatch.GetElapsedTime(opAddProductTs).TotalMilliseconds;
        var refreshMs = 0d;
        var lineAddedToastMs = 0d;
        // Named placeholders make the log entry structured; values are passed below as strings
        // with one decimal.
        var addPerf = "[ajout produit] {Product} {Total} ms : stock {Stock}, ligne {Line}, panier {Refresh}, toast {Toast}";
        if (applied)
        {
            // A returned detail means a line was written. Otherwise the product flags are tested
            // in this order and only the first match runs, using the prepared
            // AddSalesOrderDetailInfo.
            if (add.SalesOrderDetail != null)
            {
                FireAndForget.Forget(RefreshStockProperties(false), nameof(this.AddProductCoreAsync));
                RefreshSalesOrderDetailModels();
                VerifyStockAfterAddAsync(add.SalesOrderDetail, qtyToWrite);
                var lineAddedToastStopwatch = Stopwatch.GetTimestamp();
                // No "added" toast is shown while the pad host is mounted or when the caller
                // turned it off.
                if (showSuccessToast && !ViewModelService.IsPadHostMounted)
                {
                    await ViewModelService.ShowToastAsync("Produit ajouté", 2000);
                }
                lineAddedToastMs = Stopwatch.GetElapsedTime(lineAddedToastStopwatch).TotalMilliseconds;
                // refreshMs is the time from the start to the toast minus applyMs, which covers
                // the stock refresh and the model updates: with apply at 120 ms and the toast
                // starting at 150 ms, refresh is 30 ms.
                refreshMs = Stopwatch.GetElapsedTime(opAddProductTs, lineAddedToastStopwatch).TotalMilliseconds - applyMs;
            }
            else if (product.IsCompositionRequired)
                FireAndForget.Forget(EditProductSet(add.AddSalesOrderDetailInfo, product, true), nameof(this.AddProductCoreAsync));
            else if (product.IsModifierRequired)
                FireAndForget.Forget(EditProductModifier(add.AddSalesOrderDetailInfo, product, true), nameof(this.AddProductCoreAsync));
            else if (PosSaleSettings.EntryCount(ViewModelService, product, add.AddSalesOrderDetailInfo.Qty) is > 1 and { } entryCount)
                // Séparation articles unitaires
                await AddUnitByUnitAsync(add.AddSalesOrderDetailInfo, product, entryCount);
            else if (product.IsSetRequired) // if product is set but display is required product only
                FireAndForget.Forget(EditProductSet(add.AddSalesOrderDetailInfo, product, true), nameof(this.AddProductCoreAsync));
            else if (product.IsAdjectiveRequired || product.IsAdjective2Required || product.IsAdjective3Required) // set adjectives
                FireAndForget.Forget(EditProductAdjective(add.AddSalesOrderDetailInfo, product, true), nameof(this.AddProductCoreAsync));
            else if (product.IsSideDishRequired) // set sidesides
                await AddConfiguredProductAsync(add.AddSalesOrderDetailInfo, product);
        }
        else
        {
            // Message utilisateur selon la cause.
            var message = add.FailureReason switch
            {
                EPosSalesOrderDetailAddFailureReason.ProductUnavailable =>
                    PosAppearanceConfig?.Order?.UnavailableMessage?.Text
                    ?? PosAppearanceConfig?.Order?.UnavailableMessage?.TextFR
                    ?? "Produit indisponible",
                EPosSalesOrderDetailAddFailureReason.StockInsufficient => "Stock insuffisant",
                _ => "Erreur lors de l'ajout",
            };
            // For an unavailable product, the configured text is used first, then its French text,
            // then a fixed default.
            await ViewModelService.ShowToastAsync(message, 3000);
        }
        // The log is written on success and on failure; refresh and toast times stay 0 unless a
        // detail line was written.
        ViewModelService.Logger.LogInformation(
            addPerf,
            product.Name,
            Stopwatch.GetElapsedTime(opAddProductTs).TotalMilliseconds.ToString("F1"),
            add.StockCheckDuration.TotalMilliseconds.ToString("F1"),
            add.LineWriteDuration.TotalMilliseconds.ToString("F1"),
            refreshMs.ToString("F1"),
            lineAddedToastMs.ToString("F1"));
        return true;
    }

    /// <summary>
    /// The toolkit generates a command from this method that runs the abandon flow.
    /// </summary>
    [CommunityToolkit.Mvvm.Input.RelayCommand]
    private Task CancelOrder() => AbandonOrderAsync();

    public async Task AbandonOrderAsync()
    {
        // Whether the cart had items is captured once and decides both the security check and the
        // trace.
        var hadItems = CartDisplayItems.Count > 0;
        var cancelSecurity = hadItems
            ? SecurityCheckWorkflow.ForCancelSalesOrder(this, OpSalesOrder?.SalesOrder, IsAdmin)
            : null;
        // A refused or cancelled authorization leaves the order untouched.
        if (cancelSecurity != null && !await cancelSecurity.RunAsync())
            return;
        // Only an explicit Yes continues; No or a dismissed box returns. The body text depends on
        // whether items are in the cart.
        if (await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning,"ABANDONNER LA SAISIE ?"
            , CartDisplayItems.Count > 0 ? "LES ARTICLES SAISIS NE SERONT PAS ENVOYÉS" : "LA COMMANDE EN COURS SERA ABANDONNÉE",null
            ,AppRes.Yes, AppRes.No,PosAppearanceConfig.General.Palette,0,true) is not true) return;
        // The trace records who authorized the cancellation, or an empty string when no check ran.
        if (hadItems && OpSalesOrder is { } abandoned)
            await TraceAbandonAsync(abandoned, cancelSecurity?.AuthorizedByText ?? string.Empty);

        // Un bon existant en cours de modification doit d'abord sortir du mode édition.
        if (this.OpSalesOrder?.MergeMode is Brimera.Objects.EMergeMode.Modified)
            await ViewModelService.SalesOrderService.EndEditSalesOrderApiAsync(this.OpSalesOrder.SalesOrder!);

        // The actions screen is shown only after the abandon steps above have finished.
        await ShowActionsAsync();
    }
}
