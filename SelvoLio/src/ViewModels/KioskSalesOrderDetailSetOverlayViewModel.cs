/*
 * Runs a kiosk overlay where the customer builds a set or composition product one step at a time,
 * picking component products on each step. The full constructor stores the caller's context and
 * calls InitializeState, which builds the steps from configuration (BuildSetSteps,
 * FillSetStepItems, FillSetStepVisuals), wires the commands and opens the first step. Each item
 * touch changes quantities, sometimes through the modifier or adjective sub-overlays, then re-runs
 * CheckCurrentStepCompleted, RefreshTotalPrice and the summary of earlier picks. Auto-advance can
 * then move on after a delay. Valid hands one order line per picked component to the callback,
 * while cancel or close report failure or deletion.
 */
using System.Collections.ObjectModel;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Models;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class KioskSalesOrderDetailSetOverlayViewModel : StepFlowOverlayBaseViewModel
{
    /// <summary>
    /// When the configuration has no product-set section, auto-advance defaults to on with a 300 ms
    /// delay.
    /// </summary>
    private bool IsProductSetAutoAdvanceEnabled => KioskAppearanceConfig?.ProductSet?.IsAutoAdvanceEnabled ?? true;
    private int ProductSetAutoAdvanceDelayMs => KioskAppearanceConfig?.ProductSet?.AutoAdvanceDelayMs ?? 300;

    /// <summary>
    /// These base-class hooks are read by ItemTouch after a pick completes the current step.
    /// </summary>
    protected override bool GetAutoAdvanceEnabled() => IsProductSetAutoAdvanceEnabled;
    protected override int GetAutoAdvanceDelayMs() => ProductSetAutoAdvanceDelayMs;

    // ── Sub-overlays ──────────────────────────────────────────────────────────

    [ObservableProperty]
    private KioskDetailModifierOverlayViewModel _DetailModifierOverlayViewModel;

    [ObservableProperty]
    private KioskToastOverlayViewModel? _ToastOverlayViewModel;

    [ObservableProperty]
    private KioskDetailAdjectiveOverlayViewModel _DetailAdjectiveOverlayViewModel;

    // ── Steps & current step ──────────────────────────────────────────────────

    [ObservableProperty]
    private ObservableCollection<KioskSetStepModel> _Steps = [];

    /// <summary>
    /// Assigning this runs the generated OnSelectedStepChanged, which rebuilds the visible items
    /// for the new step.
    /// </summary>
    [ObservableProperty]
    private KioskSetStepModel? _SelectedStep;

    /// <summary>
    /// Holds a copy of the selected step's Items, which RefreshStepItems clears and refills on
    /// every step change.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<KioskSetProductItemModel> _CurrentStepItems = [];

    // ── Progress ──────────────────────────────────────────────────────────────

    [ObservableProperty]
    private decimal _TotalPrice;

    [ObservableProperty]
    private string _ProductImage = string.Empty;

    // ── Working state (set at construction) ─────────────────────────────────

    private Guid _ParentSalesOrderDetailId;
    /// <summary>
    /// Bundle quantity: Valid multiplies component quantities by it, RefreshTotalPrice multiplies
    /// prices by it, and RestoreInitialSelections divides by it.
    /// </summary>
    private double _MainQty;
    private int _PriceIndex;
    /// <summary>
    /// Called with true and the built lines from Valid, or with false and null from Close, or from
    /// Cancel when the set is new.
    /// </summary>
    private Action<bool, List<AddSalesOrderDetailInfo>?>? _Callback;
    /// <summary>
    /// Picks the cancel path: new sets report false through _Callback, while existing ones call
    /// _DeleteCallback.
    /// </summary>
    private bool _IsNew;
    private Action? _DeleteCallback;
    /// <summary>
    /// Only read in edit mode (_IsNew false) to pre-select components from an earlier validation.
    /// </summary>
    private List<AddSalesOrderDetailInfo>? _InitialDetails;
    private Product? _SetProduct;

    // ── Constructors ──────────────────────────────────────────────────────────

    public KioskSalesOrderDetailSetOverlayViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
        // Both detail sub-overlay view models are created here, so they are non-null even when
        // only this shorter constructor runs.
        _DetailModifierOverlayViewModel = new KioskDetailModifierOverlayViewModel(viewModelService);
        _DetailAdjectiveOverlayViewModel = new KioskDetailAdjectiveOverlayViewModel(viewModelService);
        _ToastOverlayViewModel = null;
    }

    /// <summary>
    /// All fields are assigned before InitializeState because building and restoring steps read
    /// _SetProduct, _PriceIndex, _IsNew, _InitialDetails and _MainQty.
    /// </summary>
    public KioskSalesOrderDetailSetOverlayViewModel(
        ViewModelService viewModelService,
        KioskContext kioskContext,
        KioskAppearanceConfig kioskAppearanceConfig,
        Product setProduct,
        Guid parentSalesOrderDetailId,
        double mainQty,
        int priceIndex,
        bool isNew,
        List<AddSalesOrderDetailInfo>? initialDetails,
        Action<bool, List<AddSalesOrderDetailInfo>?> callback,
        Action? deleteCallback)
        : this(viewModelService)
    {
        KioskContext = kioskContext;
        KioskAppearanceConfig = kioskAppearanceConfig;
        _SetProduct = setProduct;
        _ParentSalesOrderDetailId = parentSalesOrderDetailId;
        _MainQty = mainQty;
        _PriceIndex = priceIndex;
        _Callback = callback;
        _IsNew = isNew;
        _DeleteCallback = deleteCallback;
        _InitialDetails = initialDetails;

        InitializeState();
    }

    // ── Initialisation ────────────────────────────────────────────────────────

    private void InitializeState()
    {
        // Without a set product, Steps stays empty and no step is ever selected.
        if (_SetProduct == null) return;

        var productExternalRef = _SetProduct.Name ?? string.Empty;
        // The translation lookup uses ExternalRef when present and otherwise the name; the name is
        // also passed as the second argument.
        ProductName = ProductTraductionService.GetTranslatedName(_SetProduct.ExternalRef ?? productExternalRef, productExternalRef);
        ProductImage = Product.GetImageName(_SetProduct) ?? string.Empty;

        Steps.Clear();
        foreach (var step in BuildSetSteps(_SetProduct))
        {
            // Commands are attached to each step and item model so that taps in the view come back
            // into this view model.
            step.SelectStepCommand = SelectStepCommand;
            foreach (var item in step.Items)
            {
                item.TouchCommand = ItemTouchCommand;
                item.InfoCommand = ShowProductInfoCommand;
            }
            Steps.Add(step);
        }

        if (Steps.Count > 0)
        {
            // IsLast is set here for the initial layout; RefreshStepItems sets it again on every
            // step change.
            for (int i = 0; i < Steps.Count; i++)
                Steps[i].IsLast = (i == Steps.Count - 1);

            TotalSteps = Steps.Count;

            // Force SelectedStep to fire OnSelectedStepChanged even for the initial step
            SelectedStep = null;
            // The assignment raises OnSelectedStepChanged. ApplySelectedStep is then also called
            // directly, so the first step's items are applied in either case.
            SelectedStep = Steps[0];
            ApplySelectedStep(Steps[0]);
            // Edit-mode selections are restored after step 0 is applied because RefreshStepItems
            // clears IsCompleted on every later step. In the other order, the restored completion
            // flags would be wiped.
            RefreshTotalPrice();

            // Mode édition : re-sélectionner les composants grisés
            if (!_IsNew && _InitialDetails?.Count > 0)
                RestoreInitialSelections(_InitialDetails);
        }
    }

    // ── Step selection ────────────────────────────────────────────────────────

    partial void OnSelectedStepChanged(KioskSetStepModel? value)
    {
        // Ignores the null assignment made during initialisation.
        if (value == null) return;
        ApplySelectedStep(value);
    }

    [RelayCommand]
    private void SelectStep(KioskSetStepModel step)
    {
        if (step == null) return;
        // Finds the end of the unbroken run of completed steps from the start. For example, if
        // steps 0 and 1 are completed and step 2 is not, lastCompletedIndex is 1. The base
        // CanReachStep then decides whether the target may be opened; if it returns false, the
        // selection stays unchanged.
        int lastCompletedIndex = -1;
        for (int i = 0; i < Steps.Count; i++)
        {
            if (!Steps[i].IsCompleted) break;
            lastCompletedIndex = i;
        }
        int targetIndex = Steps.IndexOf(step);
        if (!CanReachStep(targetIndex, lastCompletedIndex, targetIndex)) return;
        SelectedStep = step;
    }

    private void ApplySelectedStep(KioskSetStepModel step)
    {
        RefreshStepItems(step);
    }

    /// <summary>
    /// Marks only the given step as selected and clears IsCompleted on every step after it. For
    /// example, going back to index 1 from index 3 makes steps 2 and 3 incomplete again. It then
    /// copies the items, sets the 1-based CurrentStep and re-checks completion and the summary.
    /// </summary>
    private void RefreshStepItems(KioskSetStepModel step)
    {
        int selectedIndex = Steps.IndexOf(step);

        for (int i = 0; i < Steps.Count; i++)
        {
            var s = Steps[i];
            s.IsSelected = s == step;
            s.IsLast = i == Steps.Count - 1;
            if (i > selectedIndex)
                s.IsCompleted = false;

            UpdateStepVisualState(s);
        }

        CurrentStepItems.Clear();
        foreach (var item in step.Items)
            CurrentStepItems.Add(item);

        CurrentStep = selectedIndex + 1;
        CheckCurrentStepCompleted();
        RefreshPreviousSelectionsText();
    }

    private void UpdateStepVisualState(KioskSetStepModel step)
    {
        // A step counts as highlighted when it is selected or completed. Indicator colors from the
        // configuration are passed together with palette colors to the base helper, which sets the
        // three step colors through the callback. Nothing changes without a palette.
        if (KioskAppearanceConfig?.General?.Palette == null) return;
        var palette = KioskAppearanceConfig.General.Palette;
        var indicator = KioskAppearanceConfig.ProductSet?.StepIndicator;

        ApplyStepIndicatorVisualState(
            step.IsSelected || step.IsCompleted,
            (bg, border, text) =>
            {
                step.BackgroundColor = bg;
                step.BorderColor     = border;
                step.TextColor       = text;
            },
            indicator?.Border?.BackColor,
            indicator?.Border?.BorderColor,
            indicator?.Text?.ForeColor,
            palette.Primary,
            palette.OnPrimary,
            palette.OnSurface);
    }

    // ── Item touch ────────────────────────────────────────────────────────────

    [RelayCommand]
    private async Task ItemTouch(KioskSetProductItemModel item)
    {
        // An already selected item is toggled off. A new pick is checked against the step maximum,
        // then goes through the modifier overlay, the adjective overlay or a direct quantity of 1.
        if (SelectedStep == null) return;

        // Item already selected → toggle off
        if (item.IsSelected)
        {
            // Deselecting is allowed only when the step has no minimum or the total is above it.
            // For example, with a minimum of 1, a total of 2 allows the removal, while a total of
            // 1 leaves the item selected and does nothing.
            if (SelectedStep.GMinSelCount == 0 || SelectedStep.TotalQty > SelectedStep.GMinSelCount)
            {
                item.Qty = 0;
                item.ConfiguredDetails = [];
                item.Adjective1 = null;
                item.Adjective2 = null;
                item.Adjective3 = null;
                UpdateItemVisualState(item);
                CheckCurrentStepCompleted();
                RefreshTotalPrice();
                RefreshPreviousSelectionsText();
            }
            return;
        }

        // Max reached
        if (SelectedStep.GMaxSelCount > 0 && SelectedStep.TotalQty >= SelectedStep.GMaxSelCount)
        {
            // On a radio step at its maximum, every item is cleared, so the new touch replaces the
            // earlier choice. On other steps the touch is refused with a message.
            if (SelectedStep.IsRadio)
            {
                foreach (var it in SelectedStep.Items)
                {
                    it.Qty = 0;
                    it.ConfiguredDetails = [];
                    it.Adjective1 = null;
                    it.Adjective2 = null;
                    it.Adjective3 = null;
                    UpdateItemVisualState(it);
                }
            }
            else
            {
                ValidationMessage = $"MAX SÉLECTION ATTEINT ({SelectedStep.GMaxSelCount})";
                CheckCurrentStepCompleted();
                return;
            }
        }

        // Product with modifiers
        if (item.HasModifiers)
        {
            // If the modifier overlay is confirmed, the item keeps exactly one configured detail,
            // the overlay's result, and its quantity becomes 1.
            ShowProductModifier(item, finalAddInfo =>
            {
                // A cancel still refreshes the step and total, as a full radio step was cleared above.
                if (finalAddInfo == null)
                {
                    CheckCurrentStepCompleted();
                    RefreshTotalPrice();
                    return;
                }
                item.ConfiguredDetails.Clear();
                item.ConfiguredDetails.Add(finalAddInfo);
                item.Qty = 1;
                UpdateItemVisualState(item);
                bool stepCompleted = CheckCurrentStepCompleted();
                RefreshTotalPrice();
                RefreshPreviousSelectionsText();

                // The advance runs after the configured delay and is posted to the main thread, so
                // step and property changes happen on the UI thread.
                if (SelectedStep != null && stepCompleted && GetAutoAdvanceEnabled())
                    _ = Task.Delay(GetAutoAdvanceDelayMs()).ContinueWith(_ =>
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            // On the last step the whole set is validated. Otherwise NextStep
                            // runs, and it checks completion again before moving.
                            if (IsLastStep) _ = Valid();
                            else NextStep();
                        }));
            });
            return;
        }

        // Product with adjectives
        if (item.HasAdjectives)
        {
            // The adjective path copies only the three adjectives from the overlay result. The
            // item's ConfiguredDetails are left as they are.
            ShowProductAdjective(item, finalAddInfo =>
            {
                if (finalAddInfo == null)
                {
                    CheckCurrentStepCompleted();
                    RefreshTotalPrice();
                    return;
                }
                item.Adjective1 = finalAddInfo.Adjective1;
                item.Adjective2 = finalAddInfo.Adjective2;
                item.Adjective3 = finalAddInfo.Adjective3;
                item.Qty = 1;
                UpdateItemVisualState(item);
                bool stepCompleted = CheckCurrentStepCompleted();
                RefreshTotalPrice();
                RefreshPreviousSelectionsText();

                if (SelectedStep != null && stepCompleted && GetAutoAdvanceEnabled())
                    _ = Task.Delay(GetAutoAdvanceDelayMs()).ContinueWith(_ =>
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            if (IsLastStep) _ = Valid();
                            else NextStep();
                        }));
            });
            return;
        }

        // Simple product — toggle qty on
        item.Qty = 1;
        UpdateItemVisualState(item);
        bool completed = CheckCurrentStepCompleted();
        RefreshTotalPrice();
        RefreshPreviousSelectionsText();

        // This path is already inside the async command, so it awaits the delay directly instead
        // of scheduling a continuation.
        if (GetAutoAdvanceEnabled() && completed)
        {
            await Task.Delay(GetAutoAdvanceDelayMs());
            if (IsLastStep) await Valid();
            else NextStep();
        }
    }

    /// <summary>
    /// The border always uses the primary color. Selected items take primary and on-primary for
    /// background and text, others take surface and on-surface. A missing palette entry keeps the
    /// current color.
    /// </summary>
    private void UpdateItemVisualState(KioskSetProductItemModel item)
    {
        if (KioskAppearanceConfig?.General?.Palette == null) return;
        var palette = KioskAppearanceConfig.General.Palette;

        if (item.IsSelected)
        {
            item.BorderColor = palette.Primary ?? item.BorderColor;
            item.BackColor   = palette.Primary ?? item.BackColor;
            item.TextColor   = palette.OnPrimary ?? item.TextColor;
        }
        else
        {
            item.BorderColor = palette.Primary ?? item.BorderColor;
            item.BackColor   = palette.Surface ?? item.BackColor;
            item.TextColor   = palette.OnSurface ?? item.TextColor;
        }
    }

    // ── Navigation ────────────────────────────────────────────────────────────

    [RelayCommand]
    private void NextStep()
    {
        if (SelectedStep == null) return;

        // Moves forward only when the current step passes its completion check. On the last step,
        // passing the check validates the set instead.
        int selIndex = Steps.IndexOf(SelectedStep);
        if (selIndex < Steps.Count - 1)
        {
            if (CheckCurrentStepCompleted())
                SelectedStep = Steps[selIndex + 1];
        }
        else
        {
            if (CheckCurrentStepCompleted())
                Valid();
        }
    }

    [RelayCommand]
    private void PreviousStep()
    {
        if (SelectedStep == null) return;

        int selIndex = Steps.IndexOf(SelectedStep);
        // Going back needs no check. The step change then clears completion on every step after
        // the new one.
        if (selIndex > 0) SelectedStep = Steps[selIndex - 1];
    }

    // ── Validation / cancel ───────────────────────────────────────────────────

    [RelayCommand]
    private async Task Valid()
    {
        // Builds one line for each item with a quantity above zero, across all steps. Qty is the
        // item quantity times _MainQty, rounded away from zero; for example, 2 × 3 = 6, and 1 ×
        // 1.5 = 1.5 rounds to 2. LevelInSet stores the step Index, which RestoreInitialSelections
        // uses later to find the step again.
        var validateAddInfo = new List<AddSalesOrderDetailInfo>();

        foreach (var currentStepModel in Steps)
        {
            foreach (var currentTouch in currentStepModel.Items)
            {
                if (currentTouch.Qty > 0)
                {
                    var validateAddInfoCurrent = new AddSalesOrderDetailInfo
                    {
                        ForceNewSalesOrderDetail = true,
                        ProductId               = currentTouch.Product.ProductId,
                        Qty                     = Math.Round(currentTouch.Qty * _MainQty, 0, MidpointRounding.AwayFromZero),
                        UnitPrice               = currentTouch.SetUnitSellPrice,
                        LevelInSet              = currentStepModel.Index,
                        Level                   = currentStepModel.Level,
                        ParentSalesOrderDetailId= _ParentSalesOrderDetailId,
                        DetailType              = 8192
                    };
                    validateAddInfoCurrent.Adjective1 = currentTouch.Adjective1;
                    validateAddInfoCurrent.Adjective2 = currentTouch.Adjective2;
                    validateAddInfoCurrent.Adjective3 = currentTouch.Adjective3;
                    // The modifier results kept on the item become the nested details of its line.
                    validateAddInfoCurrent.Details.AddRange(currentTouch.ConfiguredDetails);
                    validateAddInfo.Add(validateAddInfoCurrent);
                }
            }
        }

        _Callback?.Invoke(true, validateAddInfo);
    }

    [RelayCommand]
    private async Task Cancel()
    {
        // Only an explicit true from the confirmation overlay cancels. False or null leave the
        // overlay open.
        bool? confirmed = await ViewModelService.ShowKioskCancelConfirmationOverlayAsync(KioskContext!, KioskAppearanceConfig!, EConfirmationScenario.SetProductStep);
        if (confirmed == true)
            PerformCancelAsync();
    }

    private async Task PerformCancelAsync()
    {
        if (_IsNew)
            _Callback?.Invoke(false, null);
        else
            _DeleteCallback?.Invoke();
    }

    [RelayCommand]
    private async Task ShowProductInfo(KioskSetProductItemModel productItemModel)
    {
        // Confirming the description overlay behaves like touching the item, so an item that is
        // already selected is toggled off by the same rules.
        var answerOk = await ViewModelService.ShowKioskProductDescriptionOverlayAsync(
            KioskContext!, KioskAppearanceConfig!, productItemModel.Product, _PriceIndex);
        if (answerOk)
            ItemTouch(productItemModel);
    }

    [RelayCommand]
    private async Task Close()
    {
        // Reports false whether or not the set is new, unlike Cancel, which calls the delete
        // callback for existing sets.
        _Callback?.Invoke(false, null);
    }

    // ── Step completed check ──────────────────────────────────────────────────

    protected override bool CheckCurrentStepCompleted()
    {
        // Clears the message and lets the base class refresh first/last flags. It then judges only
        // the selected step. For example, with a minimum of 1 and a maximum of 2: a total of 0
        // fails with a message, 1 or 2 completes the step, and 3 fails with the maximum message.
        // IsValidable becomes true only when every step is completed.
        ValidationMessage = string.Empty;
        RefreshFirstLastFlags();

        if (SelectedStep == null)
        {
            IsValidable = false;
            return false;
        }

        int totalQty = SelectedStep.TotalQty;

        if (totalQty >= SelectedStep.GMinSelCount)
        {
            if (SelectedStep.GMaxSelCount > 0 && totalQty > SelectedStep.GMaxSelCount)
            {
                ValidationMessage = $"IL FAUT CHOISIR MAXIMUM {SelectedStep.GMaxSelCount} PRODUIT(S)";
                SelectedStep.IsCompleted = false;
                UpdateStepVisualState(SelectedStep);
                IsValidable = false;
                return false;
            }

            SelectedStep.IsCompleted = true;
            UpdateStepVisualState(SelectedStep);
            IsValidable = IsAllCompleted();
            return true;
        }

        // The message is chosen by the first matching rule: minimum of 1, then maximum of 1, then
        // any positive minimum.
        if (SelectedStep.GMinSelCount == 1)
            ValidationMessage = $"IL FAUT CHOISIR {SelectedStep.GMinSelCount} PRODUIT";
        else if (SelectedStep.GMaxSelCount == 1)
            ValidationMessage = $"IL FAUT CHOISIR {SelectedStep.GMinSelCount} PRODUIT(S)";
        else if (SelectedStep.GMinSelCount > 0)
            ValidationMessage = $"IL FAUT CHOISIR MINIMUM {SelectedStep.GMinSelCount} PRODUIT(S)";

        SelectedStep.IsCompleted = false;
        UpdateStepVisualState(SelectedStep);
        IsValidable = false;
        return false;
    }

    /// <summary>
    /// Returns true for an empty step list.
    /// </summary>
    private bool IsAllCompleted()
    {
        foreach (var step in Steps)
        {
            if (!step.IsCompleted)
                return false;
        }
        return true;
    }

    // ── Helpers ───────────────────────────────────────────────────────────────

    private void RefreshTotalPrice()
    {
        // The total is the set's own price times the bundle quantity, plus each picked component's
        // set price times its quantity. For example, 10 × 2 + (1 × 1.50 + 2 × 0.50) × 2 = 25.00.
        // Component prices are multiplied by the bundle quantity, as on the validated lines.
        decimal mainPrice = _SetProduct?.GetUnitPrice(_PriceIndex) ?? decimal.Zero;
        decimal quantityToConsider = (decimal)_MainQty;
        // SetUnitSellPrice is the component's price inside the set, and it is the same value Valid
        // writes as UnitPrice.
        decimal sum = Steps.Sum(s => s.Items.Sum(i => i.Qty * i.SetUnitSellPrice));
        TotalPrice = (mainPrice * quantityToConsider) + (sum * quantityToConsider);
    }

    /// <summary>
    /// Summarises every step up to and including the selected one that has picks. For example, it
    /// produces "✓ Drinks : Cola, Water ×2", and the lines are joined with newlines.
    /// </summary>
    private void RefreshPreviousSelectionsText()
    {
        if (SelectedStep == null)
            return;

        int selIndex = Steps.IndexOf(SelectedStep);
        var lines = new List<string>();

        for (int i = 0; i <= selIndex; i++)
        {
            var step = Steps[i];
            if (step.TotalQty > 0)
            {
                var itemsList = step.Items
                    .Where(it => it.Qty > 0)
                    .Select(it => it.Qty > 1 ? $"{it.Name} ×{it.Qty}" : it.Name);
                lines.Add($"✓ {step.Name} : {string.Join(", ", itemsList)}");
            }
        }

        PreviousSelectionsText = string.Join(Environment.NewLine, lines);
        HasPreviousSelections = lines.Count > 0;
    }

    private void RestoreInitialSelections(List<AddSalesOrderDetailInfo> initialDetails)
    {
        // Each saved line is matched to a step by Index equal to LevelInSet, then to an item by
        // product id; lines that do not match are skipped. The quantity is turned back into a
        // per-bundle value, for example 6 / 3 = 2, or 1 when _MainQty is zero or less.
        foreach (var detail in initialDetails)
        {
            var step = Steps.FirstOrDefault(s => s.Index == detail.LevelInSet);
            if (step == null) continue;
            var item = step.Items.FirstOrDefault(i => i.Product.ProductId == detail.ProductId);
            if (item == null) continue;
            item.Qty = _MainQty > 0 ? (int)Math.Round(detail.Qty / _MainQty, 0, MidpointRounding.AwayFromZero) : 1;
            item.Adjective1 = detail.Adjective1;
            item.Adjective2 = detail.Adjective2;
            item.Adjective3 = detail.Adjective3;
            item.ConfiguredDetails.Clear();
            foreach (var configured in detail.Details)
                item.ConfiguredDetails.Add(configured);
            UpdateItemVisualState(item);
        }
        // Completion is recomputed for every step with the same min/max rule as
        // CheckCurrentStepCompleted, because that method only judges the selected step.
        foreach (var step in Steps)
        {
            int qty = step.TotalQty;
            step.IsCompleted = qty >= step.GMinSelCount && (step.GMaxSelCount <= 0 || qty <= step.GMaxSelCount);
            UpdateStepVisualState(step);
        }
        RefreshTotalPrice();
        if (SelectedStep != null)
            RefreshPreviousSelectionsText();
    }

    /// <summary>
    /// Runs as async void, so the caller gets the result only through the callback. The overlay
    /// starts from one unit at the item's UnitPrice, and the callback receives null when the
    /// overlay is not confirmed or returns no info.
    /// </summary>
    private async void ShowProductModifier(
        KioskSetProductItemModel productItemModel,
        Action<AddSalesOrderDetailInfo?> callback)
    {
        var initialAddInfo = new AddSalesOrderDetailInfo
        {
            ProductId               = productItemModel.Product.ProductId,
            Qty                     = 1,
            UnitPrice               = productItemModel.UnitPrice,
            ForceNewSalesOrderDetail = true
        };

        var modAnswer = await ViewModelService.ShowKioskDetailModifierOverlayAsync(
            KioskContext!, KioskAppearanceConfig!, initialAddInfo, productItemModel.Product);
        bool valid = modAnswer.Item1;
        var modAddInfo = modAnswer.Item2;

        if (valid && modAddInfo != null)
            callback(modAddInfo);
        else
            callback(null);
    }

    private async void ShowProductAdjective(
        KioskSetProductItemModel productItemModel,
        Action<AddSalesOrderDetailInfo?> callback)
    {
        var initialAddInfo = new AddSalesOrderDetailInfo
        {
            ProductId               = productItemModel.Product.ProductId,
            Qty                     = 1,
            UnitPrice               = productItemModel.UnitPrice,
            ForceNewSalesOrderDetail = true
        };

        var adjAnswer = await ViewModelService.ShowKioskDetailAdjectiveOverlayAsync(
            KioskContext!, KioskAppearanceConfig!, initialAddInfo, productItemModel.Product);
        bool valid = adjAnswer.Item1;
        var adjAddInfo = adjAnswer.Item2;

        // A confirmed overlay with no info also reaches the callback as null, which ItemTouch
        // treats like a cancel.
        callback(valid ? adjAddInfo : null);
    }

    // ── Build steps from product ──────────────────────────────────────────────

    private IEnumerable<KioskSetStepModel> BuildSetSteps(Product product)
    {
        // Finds the product set by product id and walks its pages in Index order, resolving each
        // page to a product page and skipping pages it cannot resolve. With no matching set or no
        // set pages, an empty list is returned.
        var steps = new List<KioskSetStepModel>();
        var configObject = ViewModelService.ConfigDataStore.GetConfigObject();

        var productSet = configObject.ProductSets?.FirstOrDefault(ps => ps.ProductId == product.ProductId);
        if (productSet == null || configObject.ProductSetPages == null)
            return steps;

        foreach (var psp in configObject.ProductSetPages
            .Where(psp => psp.ProductSetId == productSet.ProductSetId)
            .OrderBy(psp => psp.Index).ToList())
        {
            var productPage = configObject.ProductPagesFromSets?.FirstOrDefault(pp => pp.ProductPageId == psp.ProductPageId);
            if (productPage == null) continue;

            int maxSelection = psp.MaxSelectionCount;
            // The minimum for a composition comes from the page's maximum. Other set types get it
            // from the page name.
            int minSelection = productSet.ProductSetType == ProductSet.Composition
                ? ProductSetPage.GetMinSelectionCountForComposition(null, maxSelection)
                : ProductSetPage.GetMinSelectionCountForSet(null, productPage.Name);

            // The step is keyed by the product page id as a string and labelled with the page
            // name.
            var step = new KioskSetStepModel(psp.Index, productPage.ProductPageId.ToString(), productPage.Name, minSelection, maxSelection);
            FillSetStepItems(step, psp);
            FillSetStepVisuals(step);
            steps.Add(step);
        }

        return steps;
    }

    private void FillSetStepItems(KioskSetStepModel step, ProductSetPage psp)
    {
        // Keeps only entries with a product id, ordered by OrderingIndex, and keeps the first
        // entry per product, so a product listed twice appears once.
        var productItems = ViewModelService.ProductItemService.GetProductItemsById(psp.ProductPageId)
            .Where(pi => pi.ProductId.HasValue)
            .OrderBy(pi => pi.OrderingIndex)
            .GroupBy(pi => pi.ProductId!.Value)
            .Select(g => g.First())
            .ToDictionary(pi => pi.ProductId!.Value);

        var buttonConfig = KioskAppearanceConfig?.ProductSet?.ProductItemButton;

        foreach (var pi in productItems.Values)
        {
            var p = ViewModelService.ProductService.GetProduct(pi.ProductId!.Value);
            // Products that are missing or whose IsActive is not true, including null, are left
            // out.
            if (p == null || p.IsActive != true) continue;

            var item = new KioskSetProductItemModel(p, _PriceIndex)
            {
                ProductImageName = Product.GetImageName(p) ?? string.Empty
            };
            // Button heights from the configuration are applied here. FillSetStepVisuals applies
            // the same button settings again afterwards.
            if (buttonConfig?.Border?.Height.HasValue == true)
                item.HeightWithLabelAndImage = buttonConfig.Border.Height.Value;
            if (buttonConfig?.Image?.Height.HasValue == true)
                item.ImageHeight             = buttonConfig.Image.Height.Value;
            step.Items.Add(item);
        }
    }

    private void FillSetStepVisuals(KioskSetStepModel step)
    {
        // Without a palette, steps and items keep their model defaults.
        if (KioskAppearanceConfig?.General?.Palette == null)
            return;

        step.KioskAppearanceConfig = KioskAppearanceConfig;

        var palette = KioskAppearanceConfig.General.Palette;
        // Steps start with the unselected look (surface background, on-surface text, primary
        // border). UpdateStepVisualState replaces these colors once a step is selected or
        // completed.
        step.PrimaryColor   = palette.Primary   ?? string.Empty;
        step.OnPrimaryColor = palette.OnPrimary ?? string.Empty;
        step.OnSurfaceColor = palette.OnSurface ?? string.Empty;
        step.BackgroundColor = palette.Surface  ?? string.Empty;
        step.TextColor       = palette.OnSurface ?? string.Empty;
        step.BorderColor     = palette.Primary   ?? string.Empty;

        var indicator = KioskAppearanceConfig.ProductSet?.StepIndicator;
        if (indicator?.Border != null)
        {
            var border = indicator.Border;
            if (border.BorderWidth.HasValue)  step.BorderWidth  = border.BorderWidth.Value;
            if (!string.IsNullOrEmpty(border.CornerRadius)) step.CornerRadius = border.CornerRadius;
            if (border.Width.HasValue)        step.Width        = border.Width.Value;
            if (border.Height.HasValue)       step.Height       = border.Height.Value;
        }
        if (indicator?.Text?.FontSize.HasValue == true)
            step.FontSize = indicator.Text.FontSize.Value;
        if (KioskAppearanceConfig.ProductSet?.StepIndicatorLabel?.FontSize.HasValue == true)
            step.TitleFontSize = KioskAppearanceConfig.ProductSet.StepIndicatorLabel.FontSize.Value;

        var defaultItemButton = KioskAppearanceConfig.ProductSet?.ProductItemButton;
        // Every item starts with the unselected colors used by UpdateItemVisualState, then takes
        // any border, image and text sizes from the button configuration.
        foreach (var item in step.Items)
        {
            item.BorderColor = palette.Primary   ?? string.Empty;
            item.BackColor   = palette.Surface   ?? string.Empty;
            item.TextColor   = palette.OnSurface  ?? string.Empty;

            if (defaultItemButton != null)
            {
                var btnBorder = defaultItemButton.Border;
                if (btnBorder != null)
                {
                    if (btnBorder.BorderWidth.HasValue) item.BorderWidth  = btnBorder.BorderWidth.Value;
                    if (!string.IsNullOrEmpty(btnBorder.CornerRadius)) item.CornerRadius = btnBorder.CornerRadius;
                    if (btnBorder.Height.HasValue)      item.HeightWithLabelAndImage = btnBorder.Height.Value;
                }
                var btnImage = defaultItemButton.Image;
                if (btnImage != null)
                {
                    if (btnImage.Height.HasValue) item.ImageHeight = btnImage.Height.Value;
                }
                var btnText = defaultItemButton.Text;
                if (btnText != null)
                {
                    if (btnText.FontSize.HasValue) item.FontSize = btnText.FontSize.Value;
                }
            }
        }
    }
}
