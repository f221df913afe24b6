/*
 * Adds POS order actions to the view model. A free-line command checks permissions and the
 * licence, then asks for a description, a price and a tax rate before adding a line built on the
 * default product. Other commands release the green tables, start gift card issuance and handle a
 * short keypad buffer that is parsed as quantity and price. Kitchen reprint tracking shares
 * _KitchenLineReprints, keyed by order id and detail id, where several keys can point to one
 * entry. ApplyLineChangeAsync records line ids before a mutation, so lines created by the change
 * can be offered for reprint afterwards.
 */
using System.Windows.Input;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Layouts;
using Microsoft.AspNetCore.Components;
using Brimera.Objects.Services.BusinessServices;

namespace SelvoLio.ViewModels;


public partial class PosOrderViewModel : BasePosPageViewModel
{
    /// <summary>
    /// Checks run in a fixed order: order permission, licence option, presence of the default
    /// product and of an open order, then the security workflow. Each prompt after that ends the
    /// command with no change when it is cancelled or invalid.
    /// </summary>
    [RelayCommand]
    private async Task FreeLine()
    {
        if (!IsUserCanOrder)
        {
            await SecurityCheckWorkflow.ShowAccessDeniedAsync(
                ViewModelService,
                PosAppearanceConfig?.General?.Palette);
            return;
        }

        if (!CurrentLicence.IsInvoiceSystemDeblocked)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Info,
                FreeLineTitle,
                Tr("LIGNE LIBRE : OPTION DE LICENCE FACTURATION NON ACTIVÉE", "FREE LINE: INVOICING LICENCE OPTION NOT ENABLED"),
                null, "OK");
            return;
        }

        // The line is added under the default product, and the typed description replaces its name
        // on the new detail.
        var divers = ViewModelService.ProductService.GetProduct(Product.DefaultProductId);
        var order = PosContext?.OpSalesOrder;
        if (order is null || divers is null)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error,
                FreeLineTitle,
                divers is null ? Tr("PRODUIT DIVERS ABSENT : LIGNE LIBRE IMPOSSIBLE", "MISCELLANEOUS PRODUCT MISSING: FREE LINE IMPOSSIBLE") : Tr("LIGNE LIBRE IMPOSSIBLE ICI", "FREE LINE IMPOSSIBLE HERE"),
                null, "OK");
            return;
        }

        if (!await SecurityCheckWorkflow.ForFreeLine(this, order.SalesOrder, IsAdmin).RunAsync())
        {
            return;
        }

        // A null result from FreeLineName, for example when the text prompt is cancelled, ends the
        // command.
        var freeName = AddSalesOrderDetailInfo.FreeLineName(await ViewModelService.AskTextAsync(
            Tr("LIGNE LIBRE : DÉSIGNATION", "FREE LINE: DESCRIPTION")));
        if (freeName is null)
        {
            return;
        }

        var priceResult = await ViewModelService.AskNumberAsync(Tr("LIGNE LIBRE : PRIX UNITAIRE TTC", "FREE LINE: UNIT PRICE INCL. TAX"), null, null);
        // Only a non-null price strictly above zero continues, so cancel, 0 and negative values
        // all stop silently.
        if (priceResult is not (> 0d and var price))
        {
            return;
        }

        // Only active taxes with a real id are offered, highest rate first. The "P" format
        // multiplies by 100, so a Value of 0.2 is shown as a percentage of about 20.
        var taxes = ViewModelService.TaxService.GetTaxes()
            .Where(tax => tax.IsActive && tax.TaxId != Guid.Empty)
            .OrderByDescending(tax => tax.Value)
            .ToList();
        var taxChoice = await ViewModelService.AskChoiceAsync(
            Tr("LIGNE LIBRE : TAUX DE TVA", "FREE LINE: TAX RATE"),
            null, null, new List<ChoiceItem>(taxes.Select(tax => new ChoiceItem
            {
                Name = tax.Name + " : " + tax.Value.ToString("P", System.Globalization.CultureInfo.CurrentCulture),
                Value = tax.TaxId.ToString()
            })),
            columnCount: 1);
        // Each choice carries the tax id as text, so a cancelled choice or one that does not parse
        // as a Guid stops here.
        if (taxChoice?.Value is not { } taxIdText || !Guid.TryParse(taxIdText, out var taxId))
        {
            return;
        }

        // The price is rounded to cents with midpoints going away from zero, so 12.345 becomes
        // 12.35. The level is computed only for level-sales orders and is otherwise 0.
        var info = new AddSalesOrderDetailInfo
        {
            ProductId = divers.ProductId,
            Name = freeName,
            Qty = 1d,
            UnitPrice = Math.Round((decimal)price, 2, MidpointRounding.AwayFromZero),
            TaxId = taxId,
            ForceNewSalesOrderDetail = true,
            PriceType = CurrentPriceType.Id,
            Level = order.SalesOrder.IsLevelSales
                ? Brimera.Objects.Services.BusinessServices.SalesOrderLevelRules.EntryLevel(
                    ViewModelService.SystemConfigurationStateService.GetBusinessConfigurationSystemConfiguration()
                        .Data.UseComputedLevel,
                    EntryLevel,
                    SelectedEntryLevel,
                    divers.AffectedLevel)
                : 0
        };
        try
        {
            // The first returned detail is taken as the added line, and an empty or null result is
            // reported as a failed add.
            var addResult = await ViewModelService.SalesOrderDetailService.AddProductToSalesOrder(info, order, null, null);
            var item = addResult.SalesOrderDetails?.FirstOrDefault();
            if (item is null)
            {
                await ViewModelService.ShowToastAsync(Tr("Erreur lors de l'ajout", "Error while adding"), 3000, "#323232", "White");
                return;
            }
            // The stock refresh is started without being awaited, while the line list is refreshed
            // at once.
            FireAndForget.Forget(RefreshStockProperties(), nameof(FreeLine));
            RefreshSalesOrderDetailModels();
        }
        catch (Exception ex)
        {
            // Any exception from the add is logged and shown as a toast; it is not rethrown to the
            // command.
            ViewModelService.Logger.LogError(ex, "Ligne libre");
            await ViewModelService.ShowToastAsync(Tr("Erreur lors de l'ajout", "Error while adding"), 3000, "#323232", "White");
        }
    }

    private static string FreeSalesLocationItemsTitle => Tr("LIBÉRER LES TABLES VERTES", "FREE THE GREEN TABLES");

    [RelayCommand]
    private async Task FreeSalesLocationItems()
    {
        var question = await ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Warning,
            FreeSalesLocationItemsTitle,
            Tr("LIBÉRER TOUTES LES TABLES VERTES ?", "FREE ALL THE GREEN TABLES?"),
            null,
            Tr("LIBÉRER", "FREE"),
            Tr("ANNULER", "CANCEL"));
        // Anything but an explicit confirmation stops the command, including a dismissed box that
        // returns null.
        if (question != true)
        {
            return;
        }

        var result = await ViewModelService.SalesOrderService.FreeSalesLocationItemsAsync();
        // Success needs both a successful call and a true payload. The result's own error message
        // is preferred over the default text.
        if (!result.IsSuccess || !result.Data)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error, FreeSalesLocationItemsTitle,
                result.ErrorMessage ?? Tr("Libération refusée par la caisse.", "Release refused by the till."), null, "OK");
            return;
        }
        await ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Info,
            FreeSalesLocationItemsTitle,
            Tr("TABLES LIBÉRÉES", "TABLES FREED"),
            null, "OK");
    }

    [RelayCommand]
    private async Task IssueGiftCard()
    {
        // No new gift card workflow starts while the view model is busy.
        if (IsBusy) return;
        await new GiftCardEmission(this).RunAsync();
    }

    public bool IsGuestCountVisible =>
        GuestCountRules.ShouldDisplay(SystemConfig.IsGuestCountVisible);

    [RelayCommand]
    private void TogglePavNumVisibility()
    {
        IsPavNumVisible = !IsPavNumVisible;
    }
    public bool NumberInEdition { get; set; }

    /// <summary>
    /// Parses the keypad buffer. "3x2.5" gives Qty 3 and Value 2.5, "2x3x4" gives Qty 2 and Value
    /// 12, and "5" gives Qty 5 with Value left null. Parts that do not parse are skipped, and
    /// invariant culture makes '.' the decimal separator.
    /// </summary>
    QtyValue GetValue(bool clearValue = true)
    {
        try
        {
            if (string.IsNullOrEmpty(Value)) return new QtyValue();
            //Pour la detection de la ligne à quantité négative
            if (Value == "-") return new QtyValue { Qty = -1 };

            var value = new QtyValue();

            var expressions = Value.Split('x', 'X');
            if (expressions.Length > 1)
            {
                if (double.TryParse(expressions[0], System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.InvariantCulture, out var qty))
                {
                    value.Qty = qty;
                }

                for (int i = 1; i < expressions.Length; i++)
                {
                    if (decimal.TryParse(expressions[i], System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.InvariantCulture, out var val))
                    {
                        if (value.Value == null)
                        {
                            value.Value = val;
                        }
                        else
                        {
                            value.Value = value.Value * val;
                        }
                    }
                }
            }
            else
            {
                if (double.TryParse(expressions[0], System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.InvariantCulture, out var val))
                {
                    value.Qty = val;
                }
            }

            return value;
        }
        finally
        {
            // This runs on every return path, so by default the buffer is always emptied and
            // NumberInEdition is set back to true.
            if (clearValue)
                ClearValue();
        }
    }
    [RelayCommand]
    private void QtyDigit(string digit)
    {
        string newValue = Value + digit;

        // The buffer holds at most four characters. Typing a fifth, as in "1234" followed by "5",
        // empties it, and so does reaching "0000".
        if (newValue.Length > 4 || newValue == "0000")
            Value = string.Empty;
        else
            Value = newValue;
    }
    private void ClearValue()
    {
        Value = string.Empty;
        NumberInEdition = true;
    }

    /// <summary>
    /// Evaluates the buffer as arithmetic after turning 'x' into '*', so "2x3" becomes "6". The
    /// result is written back with up to twelve decimals and no trailing zeros, and editing ends
    /// only on success.
    /// </summary>
    public async Task ValidateValueAsync()
    {
        if (string.IsNullOrEmpty(Value)) return;
        var value = Brimera.Blazor.Core.Numeric.NumericExpressionEvaluator.Evaluate(
            Value.Replace('x', '*'));
        if (value != null)
        {
            Value = value.Value.ToString("0.############", System.Globalization.CultureInfo.InvariantCulture);
            NumberInEdition = false;
        }
        else
        {
            // On an invalid expression the buffer is kept unchanged, so the user can correct it.
            await ViewModelService.ShowToastAsync(Tr("EXPRESSION NON VALIDE", "INVALID EXPRESSION"), 2000, "#323232", "White");
        }
    }

    /// <summary>
    /// Returns the detail and its sub-lines as a flat sequence, leaving out tax-part elements. The
    /// result is empty when the detail is not found in the order.
    /// </summary>
    private IEnumerable<SalesOrderDetail> KitchenLineDetails(OpSalesOrder order, Guid detailId)
    {
        var detail = ViewModelService.SalesOrderDetailService.FindSalesOrderDetail(order, detailId);
        return detail is null
            ? Array.Empty<SalesOrderDetail>()
            : SalesOrderDetailService.GetLinearSalesOrderDetails([detail])
                .Where(line => !line.HasTaxPartElementDetailFlag);
    }

    /// <summary>
    /// A line counts as sent when any non-cancelled line in its own subtree has SendStatus of 1 or
    /// more, or when any non-cancelled ancestor does.
    /// </summary>
    private bool WasKitchenLineSent(OpSalesOrder order, SalesOrderDetail detail)
    {
        if (KitchenLineDetails(order, detail.SalesOrderDetailId)
            .Any(line => !line.IsCancelled && line.SendStatus >= 1))
        {
            return true;
        }

        // The walk climbs parent by parent and stops at the root or at a parent id that cannot be
        // found.
        while (detail.ParentSalesOrderDetailId is { } parentId)
        {
            var parent = ViewModelService.SalesOrderDetailService.FindSalesOrderDetail(order, parentId);
            if (parent is null)
            {
                break;
            }

            if (!parent.IsCancelled && parent.SendStatus >= 1)
            {
                return true;
            }

            detail = parent;
        }

        return false;
    }

    /// <summary>
    /// True when any entry for the current order is marked pending; entries from other orders are
    /// ignored.
    /// </summary>
    public bool HasPendingKitchenReprints =>
        PosContext?.OpSalesOrder is { } order
        && _KitchenLineReprints.Any(pair =>
            pair.Key.OrderId == order.SalesOrder.SalesOrderId && pair.Value.IsPending);

    public bool CanReprintKitchenLine(PosSalesOrderDetailModel model)
    {
        var order = PosContext?.OpSalesOrder;
        // An existing entry allows a reprint even if the send check alone would now fail.
        return order is not null &&
               (_KitchenLineReprints.ContainsKey((order.SalesOrder.SalesOrderId, model.SalesOrderDetail.SalesOrderDetailId))
                || WasKitchenLineSent(order, model.SalesOrderDetail));
    }

    [RelayCommand]
    private async Task ReprintKitchenLine(PosSalesOrderDetailModel model)
    {
        var order = PosContext?.OpSalesOrder;
        if (order is null || !CanReprintKitchenLine(model))
        {
            return;
        }

        if (await ConfirmKitchenLineReprintAsync(model.TranslatedName) != true)
        {
            return;
        }

        var key = (order.SalesOrder.SalesOrderId, model.SalesOrderDetail.SalesOrderDetailId);
        // An entry is created only once per key, capturing the non-cancelled line ids of that
        // moment. Later reprints reuse those ids.
        if (!_KitchenLineReprints.TryGetValue(key, out var reprint))
        {
            var lineage = KitchenLineDetails(order, key.Item2)
                .Where(line => !line.IsCancelled)
                .Select(line => line.SalesOrderDetailId)
                .ToArray();
            reprint = new KitchenLineReprint(model.TranslatedName, lineage);
            _KitchenLineReprints[key] = reprint;
        }

        // The entry is marked pending and change notification is raised before sending, so bound
        // controls update first.
        reprint.IsPending = true;
        OnPropertyChanged(nameof(HasPendingKitchenReprints));
        await SendKitchenLineReprintAsync(order, reprint);
    }

    [RelayCommand]
    private async Task ReprintPendingKitchenLine()
    {
        var order = PosContext?.OpSalesOrder;
        if (order is null)
        {
            return;
        }

        var culture = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        // Several keys can share one entry, so Distinct collapses them and each line appears once
        // in the choice list.
        var choices = _KitchenLineReprints
            .Where(pair => pair.Key.OrderId == order.SalesOrder.SalesOrderId && pair.Value.IsPending)
            .Select(pair => pair.Value)
            .Distinct()
            .Select(reprint => new ChoiceItem { Name = reprint.Name, Tag = reprint })
            .ToList();
        if (choices.Count == 0)
        {
            return;
        }

        var selected = (await ViewModelService.AskChoiceAsync(
            culture ? "Ligne à renvoyer en cuisine" : "Line to resend to the kitchen",
            string.Empty, string.Empty, choices,
            columnCount: 1))?.Tag as KitchenLineReprint;
        if (selected is not null &&
            await ConfirmKitchenLineReprintAsync(selected.Name) == true)
        {
            await SendKitchenLineReprintAsync(order, selected);
        }
    }


    private async Task ApplyLineChangeAsync(
        SalesOrderDetail original,
        Func<Task> mutate,
        bool kitchenReprint = true)
    {
        var order = PosContext?.OpSalesOrder;
        if (order is null)
        {
            return;
        }

        var orderId = order.SalesOrder.SalesOrderId;
        _KitchenLineReprints.TryGetValue((orderId, original.SalesOrderDetailId), out var previous);
        // An existing entry is enough to treat the line as sent. Passing kitchenReprint false
        // skips reprint handling entirely but still refreshes.
        var wasSent = kitchenReprint && (previous is not null || WasKitchenLineSent(order, original));
        // Ids are recorded before the mutation so that lines created by it can be told apart
        // afterwards.
        var existingIds = order.GetLinearSalesOrderDetails().Select(line => line.SalesOrderDetailId).ToHashSet();
        await mutate();
        var currentLines = order.GetLinearSalesOrderDetails()
            .DistinctBy(line => line.SalesOrderDetailId)
            .ToArray();
        ViewModelService.SalesOrderService.RefreshPropertiesOffline(order);
        FireAndForget.Forget(RefreshStockProperties(), nameof(ApplyLineChangeAsync));
        RefreshSalesOrderDetailModels();
        if (!wasSent)
        {
            return;
        }

        // Targets are the lines the mutation created, or the original line's subtree when none
        // were created. Cancelled lines are dropped unless their quantity is negative. The ids of
        // a still-pending previous entry are added, and only ids still present under the same rule
        // are kept.
        var changed = currentLines.Where(line => !existingIds.Contains(line.SalesOrderDetailId)).ToArray();
        var targets = (changed.Length == 0 ? KitchenLineDetails(order, original.SalesOrderDetailId) : changed)
            .Where(line => (!line.IsCancelled || line.Qty < 0) && !line.HasTaxPartElementDetailFlag)
            .Select(line => line.SalesOrderDetailId)
            .Concat(previous is { IsPending: true } ? previous.DetailIds : [])
            .Distinct()
            .Where(id => currentLines.Any(line =>
                line.SalesOrderDetailId == id && (!line.IsCancelled || line.Qty < 0)))
            .ToArray();
        var entry = new KitchenLineReprint(original.Name ?? string.Empty, targets);
        if (previous is not null)
        {
            // Every key that pointed to the previous entry is moved to the new one, so no key
            // keeps the stale entry.
            foreach (var aliasKey in _KitchenLineReprints
                .Where(pair => ReferenceEquals(pair.Value, previous))
                .Select(pair => pair.Key)
                .ToArray())
            {
                _KitchenLineReprints[aliasKey] = entry;
            }
        }

        // The original line and each target line all map to the same new entry.
        _KitchenLineReprints[(orderId, original.SalesOrderDetailId)] = entry;
        foreach (var targetId in targets)
        {
            _KitchenLineReprints[(orderId, targetId)] = entry;
        }

        OnPropertyChanged(nameof(HasPendingKitchenReprints));
        // Declining keeps the entry registered, so the line can still be reprinted later from the
        // line itself.
        if (await ConfirmKitchenLineReprintAsync(original.Name ?? string.Empty, true) == true)
        {
            await SendKitchenLineReprintAsync(order, entry);
        }
    }

    /// <summary>
    /// Resolves to true only for the reprint button. The changed flag switches to wording for a
    /// line that was already sent and then modified.
    /// </summary>
    private Task<bool?> ConfirmKitchenLineReprintAsync(string name, bool changed = false)
    {
        var culture = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        return ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Confirm,
            culture ? "Réimpression cuisine" : "Kitchen reprint",
            changed
                ? (culture ? $"Ligne déjà envoyée modifiée : {name}.\nRéimprimer uniquement cette ligne en cuisine ?" : $"Previously sent line changed: {name}.\nReprint only this line in the kitchen?")
                : (culture ? $"Réimprimer uniquement {name} en cuisine ?" : $"Reprint only {name} in the kitchen?"),
            culture ? "Options et ajustements de quantité compris. Aucun autre article du niveau ne sera renvoyé." : "Includes options and quantity adjustments. No other item in the course will be resent.",
            culture ? "Réimprimer cette ligne" : "Reprint this line",
            culture ? "Plus tard" : "Later");
    }
}
