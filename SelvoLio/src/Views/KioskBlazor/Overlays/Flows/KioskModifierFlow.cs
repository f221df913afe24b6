/*
 * Runs the modifier part of a kiosk sale: the pages of a composite product become steps in which
 * the customer picks options under min/max rules, priced extras and stock limits, and the result
 * is written back as the child details of the sales line. Create reads each kept modifier page,
 * builds its items, and seeds quantities and prices from the line being edited or from the page
 * defaults. Taps go through PlusQty and MinusQty, which always end in AfterQuantityChanged to
 * revalidate the current step, reprice the line, rebuild the summary text and start a stock
 * refresh. GoTo, Advance and ShowSummary move between steps and the summary while keeping the
 * IsCompleted flags in step with CurrentIndex. ValidAsync clears and refills the Details of the
 * shared _AddInfo and completes the flow with that same instance.
 */
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services;
using SelvoLio.Services.Kiosk;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.State;
using SelvoLio.Views.KioskBlazor.Theming;

namespace SelvoLio.Views.KioskBlazor.Overlays.Flows;

/// <summary>
/// Product-modifier flow of the kiosk restaurant sale-point: pages/options that
/// add or exclude products of a composite product, navigated step by step like
/// the set flow. Port of the modifier part of the legacy
/// <c>KioskProductDetailViewModel</c>.
/// </summary>
public sealed class KioskModifierFlow : KioskStepFlowBase<AddSalesOrderDetailInfo>
{
    /// <summary>
    /// The line being added or edited; its Qty scales child quantities in both directions, and
    /// RecomputeAddInfo rebuilds its Details list in place.
    /// </summary>
    private readonly AddSalesOrderDetailInfo _AddInfo;
    /// <summary>
    /// Added unchanged to TotalPrice; null counts as zero.
    /// </summary>
    private readonly decimal? _ParentFormulaTotal;
    /// <summary>
    /// Set by EditStep so that the next successful Advance goes back to the summary instead of the
    /// following step; ShowSummary clears it.
    /// </summary>
    private bool _ReturnToSummary;

    private KioskModifierFlow(KioskBlazorSession session, AddSalesOrderDetailInfo addInfo,
        Product product, decimal? parentFormulaTotal, List<KioskModifierStep> steps)
        : base(session, product)
    {
        _AddInfo = addInfo;
        _ParentFormulaTotal = parentFormulaTotal;
        Steps = steps;

        // Seedings made on a re-opened (edited) line could still satisfy a rule;
        // the next unvalidated step stays in front of the user then.
        foreach (KioskModifierStep step in steps)
            step.IsCompleted = IsStepCompleted(step);

        // Runs after the flags from the seeded quantities: steps before CurrentIndex are forced to
        // completed and steps after it to incomplete, so only the current step keeps the value
        // computed above.
        RefreshStepCompletionForCurrentIndex();
        RefreshTotalPrice();
        RefreshPreviousSelectionsText();
        // Not awaited; RefreshStocksAsync catches its own failures.
        _ = RefreshStocksAsync();
    }

    public IReadOnlyList<KioskModifierStep> Steps { get; }

    public override int StepCount => Steps.Count;

    /// <summary>True when the summary screen (all completed steps) is showing.</summary>
    public bool IsOnSummary { get; private set; }

    /// <summary>
    /// One-based and clamped to the step count: with 3 steps and CurrentIndex 5 this gives min(6,
    /// 3) = 3. With no steps the upper bound is 1.
    /// </summary>
    public int StepNumber => Math.Min(CurrentIndex + 1, Math.Max(1, Steps.Count));

    /// <summary>
    /// Null when CurrentIndex is outside the list, for example when there are no steps.
    /// </summary>
    public KioskModifierStep? CurrentStep => Steps.ElementAtOrDefault(CurrentIndex);

    /// <summary>
    /// Also true when there are no steps, because All holds on an empty sequence.
    /// </summary>
    public bool IsValidable => Steps.All(step => step.IsCompleted);

    #region Build

    /// <summary>
    /// Builds the flow from the composite product's modifiers (page/option pairs
    /// whose quantities are not both 0), pre-filling from the existing detail info.
    /// Port of <c>KioskProductDetailViewModel.LoadModifier</c>.
    /// </summary>
    public static KioskModifierFlow Create(KioskBlazorSession session, AddSalesOrderDetailInfo addInfo,
        Product product, decimal? parentFormulaTotal)
    {
        ViewModelService svcs = session.ViewModelService;
        // Stored child quantities are absolute, so they are divided by this to get per-unit
        // quantities; a quantity of zero or less counts as 1.
        double parentQty = addInfo.Qty > 0 ? addInfo.Qty : 1;
        System.Collections.Generic.ISet<string>? includedExtras =
            KioskBlazorIncludedExtras.Get(session, addInfo);

        List<KioskModifierStep> steps = [];
        foreach (ProductModifier pm in product.ProductModifiers)
        {
            // A page whose group or per-option maximum is 0 gets no step, so step indexes count
            // only the kept pages. A negative maximum means no limit.
            if (pm.GMaxSelCount == 0 || pm.IMaxSelCount == 0)
                continue; // no modifier (qty 0)

            // Position among kept steps. It matches existing details through LevelInSet here, and
            // RecomputeAddInfo writes it back as LevelInSet.
            int index = steps.Count;
            string pageId = pm.PageId.ToString();
            List<KioskModifierItem> items = [];
            // Only entries with a product id, ordered by OrderingIndex; when a product appears
            // more than once, only its first entry is kept.
            var productItems = svcs.ProductItemService.GetProductItemsById(pm.PageId)
                .Where(item => item.ProductId.HasValue)
                .OrderBy(item => item.OrderingIndex)
                .GroupBy(item => item.ProductId!.Value)
                .Select(group => group.First());
            foreach (ProductItem productItem in productItems)
            {
                // Products that cannot be loaded are skipped without an item.
                Product? itemProduct = svcs.ProductService.GetProduct(productItem.ProductId!.Value);
                if (itemProduct is null)
                    continue;

                // The extra unit price is added to the set price only when nothing is included
                // (IncludingQty 0). When some units are included, PlusQty charges the extra per
                // unit instead. For example, set price 1.00 and extra 0.50 with IncludingQty 0
                // give 1.50.
                KioskModifierItem item = new()
                {
                    Product = itemProduct,
                    Name = ProductTranslationService.GetTranslatedName(
                        itemProduct.ExternalRef ?? itemProduct.Name, itemProduct.Name ?? string.Empty),
                    ImageUrl = session.Theme.ProductImageUrl(itemProduct, EKioskImageSize.Thumbnail),
                    UnitPrice = pm.ExtraUnitPrice != decimal.Zero && pm.IncludingQty == 0
                        ? itemProduct.SetUnitSellPrice + pm.ExtraUnitPrice
                        : itemProduct.SetUnitSellPrice,
                    IsIncludedExtra = includedExtras?.Contains(itemProduct.ProductId.ToString()) == true
                };
                // Re-editing a modified line restores the quantity (relative to the
                // line qty) and the recorded unit price / discount.
                AddSalesOrderDetailInfo? existing = addInfo.Details.Count > 0
                    ? addInfo.Details.FirstOrDefault(detail => detail.LevelInSet == index
                        && detail.ProductId == itemProduct.ProductId)
                    : null;
                // An existing child detail at this level and product is restored. Quantity 6 on a
                // line of quantity 3 gives 2, rounded away from zero.
                if (existing is not null)
                {
                    item.Qty = Math.Round(existing.Qty / parentQty, 0, MidpointRounding.AwayFromZero);
                    item.UnitPrice = existing.UnitPrice;
                    item.DiscountValue = existing.DiscountValue;
                    item.AddInfo = existing;
                }
                else if (addInfo.Details.Count == 0)
                {
                    // Page defaults apply only to a line with no details at all. An edited line
                    // with no detail for this product keeps the item's initial quantity, and
                    // products not marked active start at 0.
                    item.Qty = itemProduct.IsActive == true ? pm.IDefQty : 0;
                }

                items.Add(item);
            }

            // A step is added even when none of its items could be built.
            steps.Add(new KioskModifierStep
            {
                Index = index,
                ProductModifier = pm,
                Title = ProductPageTranslationService.GetTranslatedName(pageId, pm.Title ?? string.Empty),
                PageName = ProductPageTranslationService.GetTranslatedName(pageId, pm.PageName ?? string.Empty),
                RuleDescription = BuildRuleDescription(pm),
                Items = items
            });
        }

        return new KioskModifierFlow(session, addInfo, product, parentFormulaTotal, steps);
    }

    /// <summary>Port of the selection-rule description in the legacy <c>KioskModifierPageView</c>.</summary>
    private static string BuildRuleDescription(ProductModifier pm)
    {
        // Maximum -1 means no limit. Examples: min 1 and max 3 give the between text, min 2 and
        // max 2 give the exactly text, and min 0 with max -1 gives free selection. Combinations
        // that match no case, such as min above max, give an empty text.
        int min = pm.GMinSelCount;
        int max = pm.GMaxSelCount;
        string description;
        if (max == 1 && min == 1)
            description = KioskTranslation.Get("ModifierRequiredChoice");
        else if (max == 1 && min == 0)
            description = KioskTranslation.Get("ModifierOptionalAtMostOne");
        else if (min > 0 && max == min)
            description = KioskTranslation.Get("ModifierChooseExactlyN", max);
        else if (min == 0 && max == -1)
            description = KioskTranslation.Get("ModifierFreeSelection");
        else if (min == 0 && max > 1)
            description = KioskTranslation.Get("ModifierAtMostNChoices", max);
        else if (min >= 1 && max == -1)
            description = KioskTranslation.Get("ModifierAtLeastNChoices", min);
        else if (min >= 1 && max > min)
            description = KioskTranslation.Get("ModifierBetweenNAndMChoices", min, max);
        else
            description = string.Empty;

        // The per-option limit and the price text are appended to the base rule with " · ", or
        // stand alone when the base text is empty.
        if (pm.IMaxSelCount > 1)
        {
            string maxPerOption = KioskTranslation.Get("ModifierMaxTimesPerOption", pm.IMaxSelCount);
            description = description.Length == 0 ? maxPerOption : $"{description} · {maxPerOption}";
        }

        // The admin can both include some products free (IncludingQty) and
        // charge an extra unit price beyond them.
        if (pm.ExtraUnitPrice > decimal.Zero)
        {
            // Included units plus an extra price get one text; a bare extra price gets the other.
            // Both format the amount through SystemConfig.FormatAmount.
            string extra = pm.IncludingQty > 0
                ? KioskTranslation.Get("ModifierIncludedPlusExtra", pm.IncludingQty,
                    Brimera.ApplicationObjects.SystemConfig.FormatAmount(pm.ExtraUnitPrice))
                : KioskTranslation.Get("ModifierExtraBeyond",
                    Brimera.ApplicationObjects.SystemConfig.FormatAmount(pm.ExtraUnitPrice));
            description = description.Length == 0 ? extra : $"{description} · {extra}";
        }

        return description;
    }

    #endregion

    #region Navigation

    /// <summary>
    /// A tap on a step card is ignored unless CanReachStep allows it, given the last completed step
    /// and the current index. GoTo then resets the flags of the steps after the target.
    /// </summary>
    public void SelectStep(KioskModifierStep step)
    {
        Session.ResetInactivityTimer();
        if (!CanReachStep(step.Index, LastCompletedIndex(Steps.Select(s => s.IsCompleted)), CurrentIndex))
            return;
        GoTo(step.Index);
    }

    /// <summary>
    /// Leaves the summary and clears the message. Unless keepLaterSteps is set, steps before the
    /// target become completed and steps after it become incomplete.
    /// </summary>
    private void GoTo(int index, bool keepLaterSteps = false)
    {
        CurrentIndex = index;
        IsOnSummary = false;
        ValidationMessage = string.Empty;

        if (!keepLaterSteps)
            RefreshStepCompletionForCurrentIndex();

        RefreshPreviousSelectionsText();
        NotifyChanged();
        _ = RefreshStocksAsync();
    }

    /// <summary>
    /// While returning to the summary after an edit, or from the last step, the summary is shown
    /// instead of moving forward.
    /// </summary>
    private void Advance()
    {
        if (_ReturnToSummary || IsLastStep)
        {
            ShowSummary();
            return;
        }

        GoTo(CurrentIndex + 1);
    }

    private void ShowSummary()
    {
        _ReturnToSummary = false;
        IsOnSummary = true;
        NotifyChanged();
    }

    /// <summary>
    /// The step is reopened without resetting later flags.
    /// </summary>
    public void EditStep(KioskModifierStep step)
    {
        Session.ResetInactivityTimer();
        // Later steps keep their (possibly validated) seedings and the flow
        // returns to the summary once the edit is confirmed with «Next».
        _ReturnToSummary = true;
        GoTo(step.Index, keepLaterSteps: true);
    }

    /// <summary>
    /// The current step's flag is left untouched; the current step is checked by
    /// CheckCurrentStepCompleted or, in the constructor, by IsStepCompleted.
    /// </summary>
    private void RefreshStepCompletionForCurrentIndex()
    {
        for (int index = 0; index < Steps.Count; index++)
        {
            if (index < CurrentIndex)
                Steps[index].IsCompleted = true;
            else if (index > CurrentIndex)
                Steps[index].IsCompleted = false;
        }
    }

    #endregion

    #region Controller API

    /// <summary>
    /// The current step is revalidated first. If it fails, the validation message stays visible,
    /// the screen shakes and the flow does not move.
    /// </summary>
    public Task NextStepAsync()
    {
        Session.ResetInactivityTimer();
        if (!CheckCurrentStepCompleted())
        {
            TriggerShake();
            return Task.CompletedTask;
        }

        Advance();
        return Task.CompletedTask;
    }

    /// <summary>
    /// From the summary this goes to the last step and keeps all flags. On the first step it does
    /// nothing.
    /// </summary>
    public void PreviousStep()
    {
        Session.ResetInactivityTimer();
        if (IsOnSummary)
        {
            // Back to the last step — validated seedings are kept.
            GoTo(Steps.Count - 1, keepLaterSteps: true);
            return;
        }

        if (CurrentIndex > 0)
            GoTo(CurrentIndex - 1);
    }

    /// <summary>
    /// If any step is incomplete, the flow jumps to the first one, which resets the flags after it,
    /// fills in that step's message and shakes. Otherwise the rebuilt line completes the flow.
    /// </summary>
    public Task ValidAsync()
    {
        KioskModifierStep? firstIncomplete = Steps.FirstOrDefault(step => !step.IsCompleted);
        if (firstIncomplete is not null)
        {
            GoTo(firstIncomplete.Index);
            CheckCurrentStepCompleted();
            TriggerShake();
            return Task.CompletedTask;
        }

        Complete(RecomputeAddInfo());
        return Task.CompletedTask;
    }

    /// <summary>
    /// Cancels only after the user confirms. Cancel below completes with null without asking.
    /// </summary>
    public async Task CancelAsync()
    {
        if (await Session.ConfirmAsync(EConfirmationScenario.CancelInput) == true)
            Complete(null);
    }

    public override void Cancel() => Complete(null);

    public Task ShowItemInfoAsync(KioskModifierItem item) => Session.ShowProductDescriptionAsync(item.Product, false);

    /// <summary>
    /// Item tap: a selected item goes back to unselected; otherwise it is
    /// selected or, when the product has adjectives, the adjective popup opens.
    /// </summary>
    public async Task ItemClickAsync(KioskModifierItem item)
    {
        Session.ResetInactivityTimer();
        // A tap on an item that has a quantity removes one unit, so an item at 2 needs two taps to
        // clear.
        if (item.Qty > 0)
        {
            MinusQty(item);
            return;
        }

        if (item.HasAdjectives)
            await OpenAdjectivesAsync(item);
        else
            PlusQty(item);
    }

    /// <summary>
    /// Blocks a unit only when all of these hold: the user does not ignore out-of-stock, the
    /// product is stock-bound, the remaining quantity is known, one more unit times the line
    /// quantity would go below zero, and the action is NoSold. For example, remaining 5, item
    /// quantity 2 and line quantity 2 give 5 − 3×2 = −1, so the unit is blocked.
    /// </summary>
    private bool IsStockExhausted(KioskModifierItem item)
    {
        bool ignoreStock = Session.ViewModelService.UserService.GetCurrentUser()?.IgnoreOutOfStockAction == true;
        decimal unitFactor = _AddInfo.Qty > 0 ? (decimal)_AddInfo.Qty : decimal.One;
        return !ignoreStock
            && item.Product.IsStockBinding
            && item.RemainingQty is { } remaining
            && remaining - (decimal)((item.Qty + 1) * (double)unitFactor) < decimal.Zero
            && item.OutOfStockAction == OutOfStockActionObject.NoSold.Code;
    }

    /// <summary>
    /// Port of the «chekAdjective_Tap» branch of the legacy
    /// <c>KioskModifierPageView.lv_ClickedItem</c>: the adjective popup only
    /// happens on this tap, not when +/- is used later.
    /// </summary>
    private async Task OpenAdjectivesAsync(KioskModifierItem item)
    {
        if (IsStockExhausted(item))
        {
            Session.ShowToast(EKioskToastType.StockInsufficient);
            return;
        }

        // Reuses the item's earlier adjective info. Otherwise a new info is built with quantity 1
        // and the item's unit price.
        AddSalesOrderDetailInfo adjectiveInfo = item.AddInfo ?? new AddSalesOrderDetailInfo
        {
            ProductId = item.Product.ProductId,
            Qty = 1,
            UnitPrice = item.UnitPrice,
            ForceNewSalesOrderDetail = true
        };
        AddSalesOrderDetailInfo? edited = await Session.RunAdjectiveFlowAsync(adjectiveInfo, item.Product, false);
        // A cancelled popup leaves the item unchanged.
        if (edited is null)
            return;

        // Stored on the item so that RecomputeAddInfo copies the adjectives, IsFree and
        // SendStatus. It is kept even if PlusQty then refuses the unit.
        item.AddInfo = edited;
        // Adjectives select the item under the same step rules as «+».
        PlusQty(item);
    }

    public void PlusQty(KioskModifierItem item)
    {
        Session.ResetInactivityTimer();
        KioskModifierStep? step = CurrentStep;
        // Nothing happens when CurrentIndex is outside the steps.
        if (step is null)
            return;

        ValidationMessage = string.Empty;
        if (IsStockExhausted(item))
        {
            Session.ShowToast(EKioskToastType.StockInsufficient);
            return;
        }

        ProductModifier pm = step.ProductModifier;
        // Radio steps clear every item, including this one, before the increment, so the tapped
        // item ends at 1. The per-option and group maximum checks below are skipped here.
        if (step.IsRadio)
        {
            // Radio group (GMaxSelCount = 1): one item at a time.
            foreach (KioskModifierItem other in step.Items)
            {
                other.Qty = 0;
                other.DiscountValue = decimal.Zero;
            }

            item.Qty++;
            if (pm.ExtraUnitPrice != decimal.Zero && pm.IncludingQty != 0 && step.TotalQty > pm.IncludingQty)
                item.UnitPrice = pm.ExtraUnitPrice;
        }
        else if (pm.IMaxSelCount >= 0 && item.Qty >= pm.IMaxSelCount)
        {
            ValidationMessage = KioskTranslation.Get("MaxPerProductReached");
        }
        else if (pm.GMaxSelCount >= 0 && step.TotalQty >= pm.GMaxSelCount)
        {
            ValidationMessage = KioskTranslation.Get("MaxSelectionReached");
        }
        else
        {
            item.Qty++;
            // Once the step total exceeds the included count, each further unit adds the extra
            // price to this item's DiscountValue. With IncludingQty 2 and extra 0.50, the third
            // unit adds 0.50.
            if (pm.ExtraUnitPrice != decimal.Zero && pm.IncludingQty != 0 && step.TotalQty > pm.IncludingQty)
                item.DiscountValue += pm.ExtraUnitPrice;
        }

        AfterQuantityChanged();
    }

    public void MinusQty(KioskModifierItem item)
    {
        Session.ResetInactivityTimer();
        ValidationMessage = string.Empty;
        bool hadQty = item.Qty > 0;
        item.Qty = Math.Max(0, item.Qty - 1);

        ProductModifier? pm = CurrentStep?.ProductModifier;
        // Every removed unit under an included-plus-extra rule takes one extra off this item. If
        // that pushes its DiscountValue past zero, the removed unit was an included one: the
        // charge moves off another item still carrying a full extra, and this item's discount is
        // reset to 0. Example: included 2, extra 0.50, A has 2 units and discount 0, B has 1 unit
        // and discount 0.50. Removing one unit of A brings A to −0.50, so B drops to 0 and A is
        // reset to 0.
        if (hadQty && pm is not null && pm.ExtraUnitPrice != decimal.Zero && pm.IncludingQty != 0)
        {
            item.DiscountValue -= pm.ExtraUnitPrice;
            // Moving a charged unit away from this product hands the extra over to
            // another product of the step still carrying it.
            if (pm.ExtraUnitPrice > decimal.Zero ? item.DiscountValue < decimal.Zero : item.DiscountValue > decimal.Zero)
            {
                KioskModifierItem? other = CurrentStep!.Items.FirstOrDefault(other =>
                    pm.ExtraUnitPrice > decimal.Zero
                        ? other.DiscountValue >= pm.ExtraUnitPrice
                        : other.DiscountValue <= pm.ExtraUnitPrice);
                if (other is not null)
                    other.DiscountValue -= pm.ExtraUnitPrice;
                item.DiscountValue = decimal.Zero;
            }
        }

        AfterQuantityChanged();
    }

    /// <summary>
    /// Every quantity change ends here, so the validation state, price, summary and stock figures
    /// stay consistent with the items.
    /// </summary>
    private void AfterQuantityChanged()
    {
        // Port of modifModel_LivrePropertyChanged: check the current step.
        CheckCurrentStepCompleted();

        RefreshTotalPrice();
        RefreshPreviousSelectionsText();
        NotifyChanged();
        _ = RefreshStocksAsync();
    }

    #endregion

    #region Recomputation

    /// <summary>
    /// Flag-only form of the check used by the constructor. A non-zero extra price lifts the group
    /// maximum, and a maximum of zero or less imposes none.
    /// </summary>
    private static bool IsStepCompleted(KioskModifierStep step)
    {
        ProductModifier pm = step.ProductModifier;
        int total = step.TotalQty;
        return total >= pm.GMinSelCount && (pm.GMaxSelCount <= 0 || total <= pm.GMaxSelCount || pm.ExtraUnitPrice != decimal.Zero);
    }

    /// <summary>
    /// Sets both the message and the current step's IsCompleted flag. No current step counts as
    /// completed.
    /// </summary>
    private bool CheckCurrentStepCompleted()
    {
        KioskModifierStep? step = CurrentStep;
        if (step is null)
            return true;

        ProductModifier pm = step.ProductModifier;
        int total = step.TotalQty;
        ValidationMessage = string.Empty;

        if (total >= pm.GMinSelCount)
        {
            if (pm.GMaxSelCount > 0 && total > pm.GMaxSelCount && pm.ExtraUnitPrice == decimal.Zero)
                ValidationMessage = KioskTranslation.Get("ChooseAtMostNProducts", pm.GMaxSelCount);
        }
        else
        {
            // Port of KioskModifierPageView.SetErrorSelectionMsg.
            ValidationMessage = pm.GMaxSelCount switch
            {
                > 1 => KioskTranslation.Get("ChooseBetweenNAndMProducts", pm.GMinSelCount, pm.GMaxSelCount),
                1 => KioskTranslation.Get("ChooseNProducts", pm.GMinSelCount),
                _ => KioskTranslation.Get("ChooseAtLeastNProducts", pm.GMinSelCount)
            };
        }

        step.IsCompleted = ValidationMessage.Length == 0;
        return step.IsCompleted;
    }

    /// <summary>
    /// Total of the line with its selected options, with the parent formula
    /// total added.
    /// </summary>
    private void RefreshTotalPrice()
    {
        // A free line counts its own unit price as zero. Example: quantity 2, unit price 3.00 and
        // step totals of 1.50 give 2 × 4.50 = 9.00, rounded to cents, plus the line discount, plus
        // the parent formula total.
        decimal unitPrice = _AddInfo.IsFree == true ? decimal.Zero : _AddInfo.UnitPrice;
        decimal total = Math.Round((decimal)_AddInfo.Qty * (unitPrice + Steps.Sum(step => step.TotalPrice)), 2,
                            MidpointRounding.AwayFromZero)
                        + _AddInfo.DiscountValue;
        TotalPrice = (_ParentFormulaTotal ?? decimal.Zero) + total;
    }

    /// <summary>
    /// Summary of the previous questions (steps up to the one being answered).
    /// </summary>
    private void RefreshPreviousSelectionsText()
    {
        // Covers steps up to and including the current one and skips steps with nothing chosen.
        // Each kept step gives one line such as "✓ Page: A (adj), B".
        List<string> previousSelections = [];
        for (int index = 0; index <= CurrentIndex && index < Steps.Count; index++)
        {
            KioskModifierStep step = Steps[index];
            if (step.TotalQty <= 0)
                continue;

            IEnumerable<string> selectedItems = step.Items.Where(item => item.Qty > 0)
                .Select(item =>
                {
                    // The summary shows the chosen adjectives next to each
                    // chosen product.
                    string adjectives = string.Join(", ", new[]
                    {
                        item.AddInfo?.Adjective1, item.AddInfo?.Adjective2, item.AddInfo?.Adjective3
                    }.Where(value => !string.IsNullOrWhiteSpace(value)));
                    return adjectives.Length == 0 ? item.Name : $"{item.Name} ({adjectives})";
                });
            previousSelections.Add($"✓ {step.PageName}: {string.Join(", ", selectedItems)}");
        }

        PreviousSelectionsText = string.Join(Environment.NewLine, previousSelections);
    }

    /// <summary>
    /// Rebuilds the child details of the edited line from the step selections,
    /// attached to the detail to replace.
    /// </summary>
    private AddSalesOrderDetailInfo RecomputeAddInfo()
    {
        // Details are cleared and rebuilt from items with a non-zero quantity. Quantities and
        // discounts are scaled back up by the line quantity, so item quantity 1 on a line of
        // quantity 3 gives a child quantity of 3.
        _AddInfo.Details.Clear();
        foreach (KioskModifierStep step in Steps)
        foreach (KioskModifierItem item in step.Items.Where(item => item.Qty != 0))
            _AddInfo.Details.Add(new AddSalesOrderDetailInfo
            {
                ForceNewSalesOrderDetail = true,
                Qty = Math.Round(item.Qty * _AddInfo.Qty, 0, MidpointRounding.AwayFromZero),
                ProductId = item.Product.ProductId,
                UnitPrice = item.UnitPrice,
                DiscountValue = Math.Round(item.DiscountValue * (decimal)_AddInfo.Qty, 2,
                    MidpointRounding.AwayFromZero),
                LevelInSet = step.Index,
                ParentSalesOrderDetailId = _AddInfo.SalesOrderDetailIdToReplace,
                DetailType = 12288,
                IsFree = item.AddInfo?.IsFree,
                Adjective1 = item.AddInfo?.Adjective1,
                Adjective2 = item.AddInfo?.Adjective2,
                Adjective3 = item.AddInfo?.Adjective3,
                SendStatus = item.AddInfo?.SendStatus
            });
        return _AddInfo;
    }

    /// <summary>
    /// Only the items of the step that is current when the call starts are updated; the product
    /// items are read on a pool thread. The pending figure adds the quantities chosen for the same
    /// product in every step, times the line quantity. Example: 3 pending and 7 remaining show
    /// "3/7" when ordered stock is shown and the stock is known; otherwise only the remaining
    /// quantity is shown. Any exception is swallowed and leaves the display as it was.
    /// </summary>
    private async Task RefreshStocksAsync()
    {
        KioskModifierStep? step = CurrentStep;
        if (step is null)
            return;

        try
        {
            ViewModelService svcs = Session.ViewModelService;
            List<ProductItem> productItems = await Task<List<ProductItem>>.Run(()
                => svcs.ProductItemService.GetProductItemsById(step.ProductModifier.PageId).ToList());
            // When ordered stock is shown, the pending count is displayed next to
            // the remaining quantity.
            bool computePending = svcs.SystemConfigurationStateService
                .GetProductPageSystemConfiguration().ProductPageOptions.ShowStockOrderedProduct;
            double parentQty = _AddInfo.Qty;
            foreach (ProductItem productItem in productItems.Where(item => item.ProductId.HasValue))
            {
                KioskModifierItem? item = step.Items.FirstOrDefault(candidate =>
                    candidate.Product.ProductId == productItem.ProductId);
                if (item is null || !item.Product.IsStockBinding)
                    continue;

                double pending = Steps.Sum(s => s.Items
                    .Where(i => i.Product.ProductId == productItem.ProductId)
                    .Sum(i => i.Qty * parentQty));
                item.PendingOrdersQty = (productItem.PendingOrdersQty ?? decimal.Zero) + (decimal)pending;
                item.QtyInStock = productItem.QtyInStock;
                item.OutOfStockAction = productItem.OutOfStockAction;
                item.StockText = item.PendingOrdersQty != decimal.Zero && computePending && item.QtyInStock != null
                        ? $"{item.PendingOrdersQty:0}/{item.RemainingQty:0}"
                        : item.RemainingQty?.ToString("0");
            }

            NotifyChanged();
        }
        catch
        {
            // Stock display is informational only.
        }
    }

    #endregion
}
