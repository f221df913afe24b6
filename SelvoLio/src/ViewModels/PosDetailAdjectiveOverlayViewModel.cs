/*
 * Runs a step-by-step overlay where the user picks adjectives for a product that is being added to
 * a sales order. The constructor turns the product's up to three adjective category fields into a
 * flat list of steps. It pre-selects items whose names already appear in the order detail. Picking
 * an item completes its step and can advance automatically, and the Back and Next commands move
 * between steps. Valid writes the chosen names back into the three adjective fields and reports
 * true through the callback, while Close and Cancel report false with null.
 */
using System.Collections.ObjectModel;
using SelvoLio.Models;
using SelvoLio.Views;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class PosDetailAdjectiveOverlayViewModel : StepFlowOverlayBaseViewModel
{
    [ObservableProperty]
    private PosAdjectiveStepModel? _SelectedStep;

    [ObservableProperty]
    private ObservableCollection<PosAdjectiveStepModel> _AdjectiveSteps = new();

    [ObservableProperty]
    private ObservableCollection<PosAdjectiveItemModel> _CurrentAdjectiveItems = new();

    private AddSalesOrderDetailInfo? _AddInfo;
    /// <summary>
    /// Runs parallel to AdjectiveSteps by index and holds the adjective field (0, 1 or 2) each step
    /// writes back to. For example, categories "Size, Sauce" in the first field and "Cook" in the
    /// second give [0, 0, 1].
    /// </summary>
    private readonly List<int> _AdjectiveSlots = new();
    /// <summary>
    /// Runs parallel to AdjectiveSteps by index. An optional step counts as complete with nothing
    /// selected, and its selected item can be tapped again to clear it.
    /// </summary>
    private readonly List<bool> _RequiredSteps = new();
    /// <summary>
    /// Holds existing adjective names that match no item in any step; Valid appends them to
    /// Adjective3 so they are kept.
    /// </summary>
    private string[] _PreservedComments = Array.Empty<string>();

    public override UIImageButtonConfig CloseButtonConfig => PosAppearanceConfig?.General?.CloseButton;

    /// <summary>
    /// ShowManualNextButton is computed from IsLastStep, so its change must be raised here for
    /// bindings to update.
    /// </summary>
    protected override void OnIsLastStepChangedCore(bool value)
    {
        OnPropertyChanged(nameof(ShowManualNextButton));
    }

    public bool ShowManualNextButton => !IsLastStep;

    private Action<bool, AddSalesOrderDetailInfo?>? Callback { get; set; }

    public PosDetailAdjectiveOverlayViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
    }

    public PosDetailAdjectiveOverlayViewModel(ViewModelService viewModelService, PosContext posContext, PosAppearanceConfig posAppearanceConfig, AddSalesOrderDetailInfo addInfo, Product product, Action<bool, AddSalesOrderDetailInfo> callback = null, bool includeOptional = false) : base(viewModelService)
    {
        PosContext = posContext;
        PosAppearanceConfig = posAppearanceConfig;
        _AddInfo = addInfo;
        Callback = callback;

        var name = product.Name ?? string.Empty;
        ProductName = Brimera.Objects.Services.ProductTranslationService.GetTranslatedName(product.ExternalRef ?? name, name);

        AdjectiveSteps.Clear();

        // Flattens all three existing fields into one name list, splitting multi-line values, so
        // pre-selection matches by name in any step regardless of slot. For example, "Large\nNo
        // ice" gives two names.
        var selectedNames = new[]
            {
                addInfo.Adjective1,
                addInfo.Adjective2,
                addInfo.Adjective3
            }
            .Where(name => !string.IsNullOrWhiteSpace(name))
            .SelectMany(name => name.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            .ToArray();

        var steps = new List<(string Category, string Preselected)>();

        UsedStep(product.AdjectiveCategory, addInfo.Adjective1, 0, product.IsAdjectiveRequired);
        UsedStep(product.AdjectiveCategory2, addInfo.Adjective2, 1, product.IsAdjective2Required);
        UsedStep(product.AdjectiveCategory3, addInfo.Adjective3, 2, product.IsAdjective3Required);

        // Skips categories that are blank, or optional when includeOptional is false; otherwise it
        // records a slot and required flag for every step the category adds, keeping the parallel
        // lists aligned.
        void UsedStep(string category, string selected, int slot, bool required)
        {
            if ((!includeOptional && !required) || string.IsNullOrWhiteSpace(category)) return;
            var countBefore = steps.Count;
            AddCategories(steps, category, selected);
            for (int i = countBefore; i < steps.Count; i++)
            {
                _AdjectiveSlots.Add(slot);
                _RequiredSteps.Add(required);
            }
        }

        // With no steps, the callback reports success with the detail unchanged, during
        // construction, and the overlay stays empty.
        if (steps.Count == 0)
        {
            Callback?.Invoke(true, _AddInfo);
            return;
        }

        for (int stepIndex = 0; stepIndex < steps.Count; stepIndex++)
        {
            var categoryInfo = steps[stepIndex];
            var categoryName = categoryInfo.Category;
            // Items are shown in configured Index order, with Name breaking ties.
            var items = ViewModelService.ProductAdjectiveService.GetProductAdjectives(categoryName).OrderBy(a => a.Index).ThenBy(a => a.Name).ToList();
            var capturedStep = new PosAdjectiveStepModel
            {
                Index = stepIndex,
                CategoryName = categoryName,
                PosAppearanceConfig = PosAppearanceConfig
            };

            foreach (var item in items)
            {
                var capturedItem = new PosAdjectiveItemModel
                {
                    Adjective = item,
                    IsSelected = selectedNames.Contains(item.Name),
                    PosAppearanceConfig = PosAppearanceConfig
                };

                // The command captures this step and item; the async selection runs without being
                // awaited.
                capturedItem.SelectCommand = new Command(() => FireAndForget.Forget(SelectItemAsync(capturedStep, capturedItem)));
                capturedStep.Items.Add(capturedItem);
            }

            // A required step starts complete only if a pre-selected item was found; an optional
            // step always starts complete.
            capturedStep.IsCompleted = !_RequiredSteps[stepIndex] || capturedStep.Items.Any(item => item.IsSelected);
            var capturedStepForCommand = capturedStep;
            capturedStep.SelectCommand = new Command(() => SelectStep(capturedStepForCommand));
            AdjectiveSteps.Add(capturedStep);
        }

        // Names are gathered across every step, so a name counts as known even if it was stored in
        // a different slot.
        var knownNames = AdjectiveSteps
            .SelectMany(step => step.Items)
            .Select(item => item.Adjective.Name)
            .ToHashSet();

        _PreservedComments = selectedNames
            .Where(name => !knownNames.Contains(name))
            .ToArray();

        TotalSteps = AdjectiveSteps.Count;

        if (AdjectiveSteps.Count > 0)
        {
            SelectedStep = null;
            // Assigning the first step runs ApplySelectedStep through OnSelectedStepChanged, and
            // it is then applied again explicitly.
            SelectedStep = AdjectiveSteps[0];
            ApplySelectedStep(AdjectiveSteps[0]);
        }
    }

    /// <summary>
    /// Adds one step per category in the raw value; only the first category receives the
    /// preselected value.
    /// </summary>
    private static void AddCategories(List<(string Category, string Preselected)> steps, string rawCategory, string preselected)
    {
        var categories = SplitCategories(rawCategory).ToList();

        for (int index = 0; index < categories.Count; index++)
        {
            steps.Add((categories[index], index == 0 ? preselected : null));
        }
    }

    /// <summary>
    /// Splits on commas, trims, normalizes and drops blank parts. For example, "Size, Sauce;, "
    /// first splits to "Size" and "Sauce;", then normalizes to "Size" and "Sauce".
    /// </summary>
    internal static IEnumerable<string> SplitCategories(string rawCategory)
    {
        foreach (var categoryPart in rawCategory.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var category = NormalizeCategoryPart(categoryPart);
            if (!string.IsNullOrWhiteSpace(category)) yield return category;
        }
    }

    /// <summary>
    /// Strips trailing spaces, commas, semicolons and quotes, and drops a trailing ")" only when
    /// the part has no "(". So "Sauce)" becomes "Sauce", while "Sauce (hot)" is kept.
    /// </summary>
    private static string NormalizeCategoryPart(string value)
    {
        var category = value.Trim();
        category = category.TrimEnd(' ', ',', ';', '"', '\'');

        if (category.EndsWith(")", StringComparison.Ordinal) && !category.Contains('('))
        {
            category = category[..^1].TrimEnd();
        }

        return category;
    }

    /// <summary>
    /// Finds the end of the unbroken run of completed steps from the start (-1 if the first is
    /// incomplete) and the current index (0 as fallback), and lets the base CanReachStep decide
    /// whether the tapped step may open.
    /// </summary>
    private void SelectStep(PosAdjectiveStepModel step)
    {
        var highestCompletedIndex = -1;
        for (var index = 0; index < AdjectiveSteps.Count; index++)
        {
            if (!AdjectiveSteps[index].IsCompleted) break;
            highestCompletedIndex = index;
        }

        var currentIndex = SelectedStep != null ? AdjectiveSteps.IndexOf(SelectedStep) : 0;
        if (currentIndex < 0) currentIndex = 0;

        if (!CanReachStep(step.Index, highestCompletedIndex, currentIndex)) return;

        SelectedStep = step;
    }

    /// <summary>
    /// A null value is ignored so clearing the selection leaves the current display untouched.
    /// </summary>
    partial void OnSelectedStepChanged(PosAdjectiveStepModel? value)
    {
        if (value == null) return;
        ApplySelectedStep(value);
    }

    /// <summary>
    /// Marks only the given step as selected and recomputes completion and colours for all steps.
    /// It then sets the 1-based CurrentStep and replaces the visible items with this step's items.
    /// </summary>
    private void ApplySelectedStep(PosAdjectiveStepModel step)
    {
        var selectedIndex = AdjectiveSteps.IndexOf(step);
        if (selectedIndex < 0) selectedIndex = step.Index;

        for (var i = 0; i < AdjectiveSteps.Count; i++)
        {
            var item = AdjectiveSteps[i];
            item.IsSelected = i == selectedIndex;
            item.IsCompleted = !_RequiredSteps[i] || item.Items.Any(adj => adj.IsSelected);
            UpdateStepVisualState(item);
        }

        CurrentStep = AdjectiveSteps.IndexOf(step) + 1;
        RefreshFirstLastFlags();

        CurrentAdjectiveItems.Clear();
        foreach (var item in step.Items)
        {
            UpdateItemVisualState(item);
            CurrentAdjectiveItems.Add(item);
        }
    }

    /// <summary>
    /// Keeps at most one selected item per step. Tapping the selected item of an optional step
    /// clears the step, while in a required step the tapped item stays selected. Either way the
    /// step is marked complete.
    /// </summary>
    private async Task SelectItemAsync(PosAdjectiveStepModel step, PosAdjectiveItemModel item)
    {
        var deselect = item.IsSelected && !_RequiredSteps[step.Index];
        foreach (var adjective in step.Items)
        {
            adjective.IsSelected = !deselect && adjective == item;
            UpdateItemVisualState(adjective);
        }

        step.IsCompleted = true;
        UpdateStepVisualState(step);

        if (!GetAutoAdvanceEnabled()) return;

        await Task.Delay(GetAutoAdvanceDelayMs());

        // IsLastStep is read after the delay, so it reflects whichever step is selected then, not
        // necessarily the step that was tapped.
        if (IsLastStep)
        {
            Valid();
        }
        else
        {
            var stepIndex = AdjectiveSteps.IndexOf(step);
            if (stepIndex < AdjectiveSteps.Count - 1)
            {
                SelectedStep = AdjectiveSteps[stepIndex + 1];
            }
        }
    }

    /// <summary>
    /// A step is highlighted when it is selected or completed; the indicator colours come from
    /// config, with palette colours passed as fallbacks.
    /// </summary>
    private void UpdateStepVisualState(PosAdjectiveStepModel step)
    {
        if (PosAppearanceConfig == null) return;

        var palette = PosAppearanceConfig.General.Palette;
        var stepIndicatorConfig = PosAppearanceConfig.ProductAdjective.StepIndicator;

        ApplyStepIndicatorVisualState(step.IsSelected || step.IsCompleted,
            (background, border, text) => { step.BackgroundColor = background; step.BorderColor = border; step.TextColor = text; },
            stepIndicatorConfig?.Border?.BackColor, stepIndicatorConfig?.Border?.BorderColor, stepIndicatorConfig?.Text?.ForeColor,
            palette.Primary, palette.OnPrimary, palette.OnSurface);
    }

    /// <summary>
    /// Selected items use the palette's primary colours, and unselected items use the button
    /// config, each with fixed hex fallbacks. Font size, corner radius, margin and height are set
    /// only when configured, otherwise earlier values stay.
    /// </summary>
    private void UpdateItemVisualState(PosAdjectiveItemModel item)
    {
        if (PosAppearanceConfig == null) return;

        var palette = PosAppearanceConfig.General.Palette;
        var buttonConfig = PosAppearanceConfig.ProductAdjective.ProductItemButton;

        if (item.IsSelected)
        {
            item.BackgroundColor = palette.Primary ?? "#007AFF";
            item.TextColor = palette.OnPrimary ?? "#FFFFFF";
            item.BorderColor = palette.Primary ?? "#007AFF";
            item.BorderWidth = buttonConfig.Border.BorderWidth ?? 2;
        }
        else
        {
            item.BackgroundColor = buttonConfig.Border.BackColor ?? "#FFFFFF";
            item.TextColor = buttonConfig.Text.ForeColor ?? "#1A1A1A";
            item.BorderColor = buttonConfig.Border.BorderColor ?? "#CCCCCC";
            item.BorderWidth = buttonConfig.Border.BorderWidth ?? 1;
        }

        // Apply text font from config
        if (buttonConfig.Text.FontSize.HasValue)
        {
            item.FontSize = buttonConfig.Text.FontSize.Value;
        }

        // Apply border corner radius from config
        if (!string.IsNullOrEmpty(buttonConfig.Border.CornerRadius))
        {
            item.CornerRadius = buttonConfig.Border.CornerRadius;
        }

        // Apply border margin from config
        if (!string.IsNullOrEmpty(buttonConfig.Border.Margin))
        {
            item.Margin = buttonConfig.Border.Margin;
        }

        // Apply item height from config
        if (buttonConfig.Border.Height.HasValue)
        {
            item.ItemHeightRequest = buttonConfig.Border.Height.Value;
        }
    }

    /// <summary>
    /// Next and the base flow use this check, so a step with no selection, or no step at all,
    /// counts as incomplete.
    /// </summary>
    protected override bool CheckCurrentStepCompleted() => SelectedStep?.IsCompleted ?? false;

    [RelayCommand]
    private void Close()
    {
        IsVisible = false;
        Callback?.Invoke(false, null);
    }

    [RelayCommand]
    private void Cancel()
    {
        IsVisible = false;
        Callback?.Invoke(false, null);
    }

    /// <summary>
    /// On the first step, going back cancels the whole overlay.
    /// </summary>
    [RelayCommand]
    private void Back()
    {
        if (SelectedStep == null) return;

        var index = AdjectiveSteps.IndexOf(SelectedStep);
        if (index > 0)
        {
            SelectedStep = AdjectiveSteps[index - 1];
        }
        else
        {
            Cancel();
        }
    }

    [RelayCommand]
    private void Next()
    {
        if (SelectedStep == null) return;
        if (!SelectedStep.IsCompleted) return;

        var index = AdjectiveSteps.IndexOf(SelectedStep);
        if (index < 0) return;

        if (index < AdjectiveSteps.Count - 1)
        {
            SelectedStep = AdjectiveSteps[index + 1];
        }
        else
        {
            Valid();
        }
    }

    [RelayCommand]
    private void Valid()
    {
        if (_AddInfo == null) return;

        if (AdjectiveSteps.Any(step => !step.IsCompleted))
        {
            return;
        }

        _AddInfo.Adjective1 = null;
        _AddInfo.Adjective2 = null;
        _AddInfo.Adjective3 = null;

        foreach (var stepGroup in AdjectiveSteps.GroupBy(step => _AdjectiveSlots[step.Index]))
        {
            var adjectives = string.Join("\n", stepGroup
                .SelectMany(step => step.Items)
                .Where(item => item.IsSelected)
                .Select(item => item.Adjective.Name));

            switch (stepGroup.Key)
            {
                case 0:
                    _AddInfo.Adjective1 = adjectives;
                    break;
                case 1:
                    _AddInfo.Adjective2 = adjectives;
                    break;
                case 2:
                    _AddInfo.Adjective3 = adjectives;
                    break;
            }
        }

        // Unmatched earlier names are appended to Adjective3, skipping blanks. For example,
        // Adjective3 "" with preserved ["extra hot"] becomes "extra hot".
        if (_PreservedComments.Length > 0)
        {
            var comment = string.Join("\n", new[] { _AddInfo.Adjective3 }.Concat(_PreservedComments)
                .Where(name => !string.IsNullOrWhiteSpace(name)));
            _AddInfo.Adjective3 = comment;
        }

        IsVisible = false;
        Callback?.Invoke(true, _AddInfo);
    }
}
