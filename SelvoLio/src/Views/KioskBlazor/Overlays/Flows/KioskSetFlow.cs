/*
 * Runs the step-by-step kiosk choice of a product set's or composition's components. CreateAsync
 * builds one step per configured set page, pricing each offered product and marking it unavailable
 * from product lines and stock, then restores earlier choices when an existing line is edited.
 * Touching items changes their quantity, rechecks the current step's minimum and maximum,
 * recomputes TotalPrice and may auto-advance; after the last step, or after editing a step from
 * the summary, the summary is shown. ValidAsync turns the selections into component order lines
 * scaled by the main quantity, while cancelling completes the flow with null.
 */
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using SelvoLio.Models;
using SelvoLio.Services.Kiosk;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.State;

namespace SelvoLio.Views.KioskBlazor.Overlays.Flows;

public sealed class KioskSetFlow : KioskStepFlowBase<List<AddSalesOrderDetailInfo>>
{
    private readonly Guid _ParentSalesOrderDetailId;
    private readonly double _MainQty;
    private readonly int _PriceIndex;
    private readonly bool _IsNew;
    /// <summary>
    /// Set by EditStep so that the next Advance returns to the summary instead of moving on;
    /// ShowSummary clears it.
    /// </summary>
    private bool _ReturnToSummary;

    /// <summary>
    /// Private, so flows are built through CreateAsync, which loads the steps and prepares
    /// selections, price and validation.
    /// </summary>
    private KioskSetFlow(KioskBlazorSession session, Product product, Guid parentSalesOrderDetailId, double mainQty, int priceIndex, bool isNew, List<KioskSetStep> steps)
        : base(session, product)
    {
        _ParentSalesOrderDetailId = parentSalesOrderDetailId;
        _MainQty = mainQty;
        _PriceIndex = priceIndex;
        _IsNew = isNew;
        Steps = steps;
    }

    public IReadOnlyList<KioskSetStep> Steps { get; }
    public bool IsOnSummary { get; private set; }

    public override int StepCount => Steps.Count;
    public int DisplayStepCount => Steps.Count;
    /// <summary>
    /// Clamped to stay between 1 and the step count: with no steps it is 1, and with 3 steps and
    /// CurrentIndex 3 it is 3.
    /// </summary>
    public int StepNumber => Math.Min(CurrentIndex + 1, Math.Max(1, Steps.Count));
    public KioskSetStep CurrentStep => Steps.ElementAtOrDefault(CurrentIndex);
    /// <summary>
    /// True when there are no steps, since All holds on an empty list.
    /// </summary>
    public bool IsValidable => Steps.All(step => step.IsCompleted);
    public int ProductColumns => Config?.ProductSet?.ProductColumns ?? Config?.General?.ProductColumns ?? 3;

    protected override bool IsAutoAdvanceEnabled => Config?.ProductSet?.IsAutoAdvanceEnabled ?? true;
    protected override int AutoAdvanceDelayMs => Config?.ProductSet?.AutoAdvanceDelayMs ?? 300;

    public static async Task<KioskSetFlow> CreateAsync(KioskBlazorSession session, Product product, Guid parentSalesOrderDetailId, double mainQty, int priceIndex, bool isNew, List<AddSalesOrderDetailInfo> initialDetails)
    {
        var services = session.ViewModelService;
        var steps = new List<KioskSetStep>();
        var config = services.ConfigDataStore.GetConfigObject();
        // With no set for this product or no set pages, the flow has no steps.
        var productSet = config.ProductSets?.FirstOrDefault(set => set.ProductId == product.ProductId);
        if (productSet is not null && config.ProductSetPages is not null)
        {
            var productLinesResult = await services.SalesOrderService.GetProductLinesAsync(false);
            // Keeps the first product line per product; stays null when the service returns no
            // result or no lines.
            var productLines = productLinesResult?.ProductLines?.GroupBy(line => line.ProductId).ToDictionary(group => group.Key, group => group.First());
            // Included extras are only looked up for an existing parent line with a kiosk context;
            // otherwise no item is flagged.
            var includedExtras = parentSalesOrderDetailId != Guid.Empty && session.KioskContext is not null ? KioskLittleBillRules.GetIncludedExtraProductIds(session.KioskContext.OpSalesOrder, session.KioskContext, parentSalesOrderDetailId) : null;
            var unavailableText = session.KioskAppearanceConfig?.Order?.UnavailableProductText?.Text;
            // Out-of-stock items fall back to the general unavailable text when no specific text
            // is configured.
            var outOfStockText = session.KioskAppearanceConfig?.Order?.OutOfStockProductText?.Text ?? unavailableText;
            // Steps follow the pages' Index order, and each step keeps that Index, which restored
            // details and created lines use as LevelInSet.
            foreach (var setPage in config.ProductSetPages.Where(page => page.ProductSetId == productSet.ProductSetId).OrderBy(page => page.Index))
            {
                // A set page whose product page is missing is skipped, so a step's list position
                // can differ from its Index.
                var page = config.ProductPagesFromSets?.FirstOrDefault(page => page.ProductPageId == setPage.ProductPageId);
                if (page is null)
                {
                    continue;
                }

                var maximum = setPage.MaxSelectionCount;
                // The minimum is computed from the maximum for compositions and from the page name
                // for other set types.
                var minimum = productSet.ProductSetType == ProductSet.Composition
                    ? ProductSetPage.GetMinSelectionCountForComposition(null, maximum)
                    : ProductSetPage.GetMinSelectionCountForSet(null, page.Name);
                // Grouping after ordering keeps each product once at its first position; products
                // the product service cannot find are dropped.
                var items = services.ProductItemService
                    .GetProductItemsById(setPage.ProductPageId)
                    .Where(item => item.ProductId.HasValue)
                    .OrderBy(item => item.OrderingIndex)
                    .GroupBy(item => item.ProductId!.Value)
                    .Select(group => services.ProductService.GetProduct(group.Key))
                    .Where(itemProduct => itemProduct is not null)
                    .Select(itemProduct =>
                    {
                        ProductLine? lineDescription = null;
                        productLines?.TryGetValue(itemProduct!.ProductId, out lineDescription);
                        // Out of stock only for an active, stock-binding line with a known
                        // quantity at or below zero; a null quantity never counts.
                        var isOutOfStock = lineDescription is { IsActive: true, IsStockBinding: true } && lineDescription.QtyInStock is not null && lineDescription.QtyInStock <= 0;
                        // Unavailable when the product is not active (including a null flag), its
                        // line is explicitly inactive, or it is out of stock.
                        var isUnavailable = itemProduct!.IsActive != true || lineDescription?.IsActive == false || isOutOfStock;

                        // Available items get no message; unavailable ones get the out-of-stock
                        // text if out of stock, else the unavailable text.
                        return new KioskSetItem
                        {
                            Product = itemProduct!,
                            Name = Brimera.Objects.Services.ProductTranslationService.GetTranslatedName(itemProduct.ExternalRef ?? itemProduct.Name, itemProduct.Name ?? string.Empty),
                            ImageUrl = session.Theme.ProductImageUrl(itemProduct!, Theming.EKioskImageSize.Thumbnail),
                            UnitPrice = itemProduct.GetUnitPrice(priceIndex),
                            IsUnavailable = isUnavailable,
                            UnavailableMessage = isUnavailable ? isOutOfStock ? outOfStockText : unavailableText : null,
                            IsIncludedExtra = includedExtras?.Contains(itemProduct.ProductId.ToString()) ?? false
                        };
                    })
                    .ToList();

                // Every step is built at Level 0, which ValidAsync copies onto the created lines.
                steps.Add(new KioskSetStep
                {
                    Index = setPage.Index,
                    Level = 0,
                    Name = Brimera.Objects.Services.ProductPageTranslationService.GetTranslatedName(page.ProductPageId.ToString(), page.Name),
                    GMinSelCount = minimum,
                    GMaxSelCount = maximum,
                    Items = items
                });
            }
        }

        var flow = new KioskSetFlow(session, product, parentSalesOrderDetailId, mainQty, priceIndex, isNew, steps);
        // When editing, earlier choices are restored, then every step after the first is marked
        // incomplete so they cannot be skipped past.
        if (!isNew && initialDetails.Count > 0)
        {
            flow.RestoreInitialSelections(initialDetails);
            for (var index = 1; index < steps.Count; index++)
            {
                steps[index].IsCompleted = false;
            }
        }
        // Price and the current step's validation are set up front so the first render already
        // shows them.
        flow.RefreshTotalPrice();
        flow.CheckCurrentStepCompleted();
        return flow;
    }

    private void RestoreInitialSelections(List<AddSalesOrderDetailInfo> initialDetails)
    {
        foreach (var detail in initialDetails)
        {
            // Details are matched to steps by LevelInSet and to items by product; details with no
            // match are ignored.
            var step = Steps.FirstOrDefault(step => step.Index == detail.LevelInSet);
            var item = step?.Items.FirstOrDefault(item => item.Product.ProductId == detail.ProductId);
            if (item is not null)
            {
                // Stored quantities cover all main units, so they are divided back per unit: 4
                // with main quantity 2 gives 2, and 3 with 2 gives 1.5, rounded away from zero to
                // 2.
                item.Qty = _MainQty > 0 ? (int)Math.Round(detail.Qty / _MainQty, 0, MidpointRounding.AwayFromZero) : 1;
            }
        }
        foreach (var step in Steps)
        {
            // A maximum of zero or less means no upper bound; with minimum 1, maximum 2 and a
            // total of 3 the step stays incomplete.
            step.IsCompleted = step.TotalQty >= step.GMinSelCount && (step.GMaxSelCount <= 0 || step.TotalQty <= step.GMaxSelCount);
        }
    }

    public void SelectStep(KioskSetStep step)
    {
        Session.ResetInactivityTimer();
        // IndexOf compares references and gives -1 for a step not in the list; reachability uses
        // the last completed index from the current flags.
        var targetIndex = Steps.ToList().IndexOf(step);
        if (!CanReachStep(targetIndex, LastCompletedIndex(Steps.Select(step => step.IsCompleted)), targetIndex))
        {
            return;
        }
        // Jumping to a step clears completion of every later step.
        GoTo(targetIndex, keepLaterSteps: false);
    }

    private void GoTo(int index, bool keepLaterSteps = false)
    {
        CurrentIndex = index;
        IsOnSummary = false;
        // Clearing later steps forces them to be confirmed again after an earlier choice changes.
        if (!keepLaterSteps)
        {
            for (var stepIndex = index + 1; stepIndex < Steps.Count; stepIndex++)
            {
                Steps[stepIndex].IsCompleted = false;
            }
        }
        CheckCurrentStepCompleted();
        NotifyChanged();
    }

    private void Advance()
    {
        // A step edited from the summary, or the last step, leads back to the summary rather than
        // further on.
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

    public void EditStep(KioskSetStep step)
    {
        Session.ResetInactivityTimer();
        _ReturnToSummary = true;
        // Later steps keep their completion so that, once this step is done, the summary is valid
        // again without revisiting them.
        GoTo(Steps.ToList().IndexOf(step), keepLaterSteps: true);
    }

    public Task NextStepAsync()
    {
        Session.ResetInactivityTimer();
        // Validation runs first; an incomplete step shakes and stays put.
        if (!CheckCurrentStepCompleted())
        {
            TriggerShake();
            return Task.CompletedTask;
        }
        Advance();
        return Task.CompletedTask;
    }

    public void PreviousStep()
    {
        Session.ResetInactivityTimer();
        if (IsOnSummary)
        {
            // Leaving the summary goes to the last step without clearing any completions.
            GoTo(Steps.Count - 1, keepLaterSteps: true);
            return;
        }
        if (CurrentIndex > 0)
        {
            // Nothing happens on the first step; stepping back clears completion of all later
            // steps.
            GoTo(CurrentIndex - 1);
        }
    }

    public Task ValidAsync()
    {
        // When all steps are complete, the default tuple has a null step and validation proceeds.
        var incompleteStep = Steps.Select((step, position) => (step, position)).FirstOrDefault(entry => !entry.step.IsCompleted);
        if (incompleteStep.step is not null)
        {
            // Jumps to the first incomplete step, which also clears later steps, and shakes.
            GoTo(incompleteStep.position);
            TriggerShake();
            return Task.CompletedTask;
        }

        var configuredComponents = new List<AddSalesOrderDetailInfo>();
        foreach (var step in Steps)
        {
            foreach (var item in step.Items.Where(item => item.Qty > 0))
            {
                // Quantities are per main unit, so they are multiplied back: item quantity 1 with
                // main quantity 3 gives 3.
                var component = new AddSalesOrderDetailInfo
                {
                    ForceNewSalesOrderDetail = true,
                    ProductId = item.Product.ProductId,
                    Qty = Math.Round(item.Qty * _MainQty, 0, MidpointRounding.AwayFromZero),
                    UnitPrice = item.SetUnitSellPrice,
                    LevelInSet = step.Index,
                    Level = step.Level,
                    ParentSalesOrderDetailId = _ParentSalesOrderDetailId,
                    DetailType = 8192,
                    Adjective1 = item.Adjective1,
                    Adjective2 = item.Adjective2,
                    Adjective3 = item.Adjective3
                };
                // Details from a modifier result are carried over as sub-details of the component
                // line.
                foreach (var configuredComponent in item.ConfiguredDetails)
                {
                    component.Details.AddRange(configuredComponent.Details);
                }
                configuredComponents.Add(component);
            }
        }

        // The list may be empty when the flow has no steps or no item is selected.
        Complete(configuredComponents);
        return Task.CompletedTask;
    }

    public async Task CancelAsync()
    {
        // Only an explicit true confirms; false or null leaves the flow open.
        if (await Session.ConfirmAsync(EConfirmationScenario.CancelInput) == true)
        {
            Complete(null);
        }
    }

    /// <summary>
    /// Completes with null without asking for confirmation.
    /// </summary>
    public override void Cancel() => Complete(null);

    public async Task ItemTouchAsync(KioskSetItem item)
    {
        Session.ResetInactivityTimer();
        var step = CurrentStep;
        if (step is null)
        {
            return;
        }
        if (item.IsUnavailable)
        {
            Session.ShowToast(EKioskToastType.ProductUnavailable, null);
            return;
        }
        if (item.IsSelected)
        {
            // Deselecting is refused when it would drop the step below its minimum: with minimum 1
            // and one item selected, the touch does nothing.
            if (step.GMinSelCount == 0 || step.TotalQty > step.GMinSelCount)
            {
                item.Reset();
                AfterSelectionChanged();
            }
            return;
        }
        // At the maximum, checkbox steps only show a message, while radio steps clear all items so
        // the touched one replaces the old choice.
        if (step.GMaxSelCount > 0 && step.TotalQty >= step.GMaxSelCount)
        {
            if (!step.IsRadio)
            {
                ValidationMessage = $"{KioskTranslation.Get("MaxSelectionReached")} ({step.GMaxSelCount})";
                NotifyChanged();
                return;
            }
            foreach (var selectedItem in step.Items)
            {
                selectedItem.Reset();
            }
        }
        if (item.HasModifiers)
        {
            // Earlier modifier choices are passed back in so the modifier flow reopens with them.
            var selection = new AddSalesOrderDetailInfo { ProductId = item.Product.ProductId, Qty = 1, UnitPrice = item.SetUnitSellPrice, ForceNewSalesOrderDetail = true };
            if (item.ConfiguredDetails.Count > 0)
            {
                selection.Details.AddRange(item.ConfiguredDetails[0].Details);
            }
            // The modifier flow receives TotalPrice less this item's set price and its modifier
            // total.
            var remainingSetModifiersPrice = TotalPrice - (item.SetUnitSellPrice + item.ModifiersTotal);
            var modifierResult = await Session.RunModifierFlowAsync(selection, item.Product, remainingSetModifiersPrice);
            // On cancel the item stays unselected, but the step is still rechecked because a radio
            // reset may already have cleared it.
            if (modifierResult is null)
            {
                AfterSelectionChanged();
                return;
            }
            // Only the latest modifier result is kept for the item.
            item.ConfiguredDetails = new List<AddSalesOrderDetailInfo>(1) { modifierResult };
        }
        else if (item.HasAdjectives)
        {
            var adjectiveResult = await Session.RunAdjectiveFlowAsync(new AddSalesOrderDetailInfo { ProductId = item.Product.ProductId, Qty = 1, UnitPrice = item.UnitPrice, ForceNewSalesOrderDetail = true }, item.Product);
            if (adjectiveResult is null)
            {
                AfterSelectionChanged();
                return;
            }
            item.Adjective1 = adjectiveResult.Adjective1;
            item.Adjective2 = adjectiveResult.Adjective2;
            item.Adjective3 = adjectiveResult.Adjective3;
        }
        // The quantity is set only after any modifier or adjective flow has succeeded.
        item.Qty = 1;
        var completed = AfterSelectionChanged();
        if (completed)
        {
            // A completed step hands off to the base auto-advance with ShowSummary and Advance as
            // its two actions.
            await AutoAdvanceAsync(() => { ShowSummary(); return Task.CompletedTask; }, Advance);
        }
    }

    public async Task ShowProductInfoAsync(KioskSetItem item)
    {
        Session.ResetInactivityTimer();
        // The add button is hidden for unavailable or already selected items; confirming runs the
        // same logic as a touch.
        var confirmed = await Session.ShowProductDescriptionAsync(item.Product, showAddButton: !item.IsUnavailable && !item.IsSelected);
        if (confirmed)
        {
            await ItemTouchAsync(item);
        }
    }

    /// <summary>
    /// Validation runs before the price refresh, and the view is notified once both are done.
    /// </summary>
    private bool AfterSelectionChanged()
    {
        var completed = CheckCurrentStepCompleted();
        RefreshTotalPrice();
        NotifyChanged();
        return completed;
    }

    private bool CheckCurrentStepCompleted()
    {
        var step = CurrentStep;
        // Clearing first means an empty message marks the step as complete; a max-selection notice
        // from a touch is cleared here too.
        ValidationMessage = string.Empty;
        if (step is null)
        {
            return false;
        }
        var totalQuantity = step.TotalQty;
        if (totalQuantity < step.GMinSelCount)
        {
            if (step.GMinSelCount > 0)
            {
                // The singular wording is used when either bound is 1.
                ValidationMessage = step.GMaxSelCount == 1 || step.GMinSelCount == 1
                    ? KioskTranslation.Get("ChooseNProducts", step.GMinSelCount)
                    : KioskTranslation.Get("ChooseAtLeastNProducts", step.GMinSelCount);
            }
        }
        else if (step.GMaxSelCount > 0 && totalQuantity > step.GMaxSelCount)
        {
            ValidationMessage = KioskTranslation.Get("ChooseAtMostNProducts", step.GMaxSelCount);
        }
        step.IsCompleted = ValidationMessage.Length == 0;
        return step.IsCompleted;
    }

    private void RefreshTotalPrice()
    {
        var baseUnitPrice = Product.GetUnitPrice(_PriceIndex);
        // Each item adds its quantity times its set price plus modifiers, so unselected items with
        // quantity 0 add nothing.
        var selectionsTotal = Steps.Sum(step => step.Items.Sum(item => item.Qty * (item.SetUnitSellPrice + item.ModifiersTotal)));
        // Base price and selections are per unit and both scale with the main quantity, as the
        // order lines take each component quantity times the main quantity; with base 5, main
        // qty 2 and selections of 3 the total is 16.
        TotalPrice = (baseUnitPrice + selectionsTotal) * (decimal)_MainQty;
    }
}
