/*
 * Drives a step-by-step overlay in which a kiosk customer picks one adjective per category before
 * a product line is added to an order. The constructor turns up to three adjective category fields
 * of the product into steps, and a field holding a comma-separated list yields one step per
 * category. _StepFields stays index-aligned with AdjectiveSteps and records which field each step
 * came from, so Valid can write the choices back into AddSalesOrderDetailInfo. Picking an item
 * completes its step and, with auto-advance on, moves forward after a delay or validates on the
 * last step. The callback receives true with the updated info on validation, and false with null
 * on close or cancel.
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

namespace SelvoLio.ViewModels
{
    public partial class KioskDetailAdjectiveOverlayViewModel : StepFlowOverlayBaseViewModel
    {
        /// <summary>
        /// Assigning this raises OnSelectedStepChanged, which re-applies the step and item visual
        /// states and refills CurrentAdjectiveItems.
        /// </summary>
        [ObservableProperty]
        private KioskAdjectiveStepModel? _SelectedStep;

        [ObservableProperty]
        private string _ProductImage = string.Empty;

        /// <summary>
        /// The order line being edited; Valid mutates it in place and hands the same object back
        /// through the callback.
        /// </summary>
        private AddSalesOrderDetailInfo _AddInfo;

        /// <summary>
        /// Holds one entry per step, in AdjectiveSteps order, with the field number 1, 2 or 3; e.g.
        /// field 1 "Sauce, Size" plus field 2 "Cooking" gives [1, 1, 2], and Valid reads only the
        /// first step of each field.
        /// </summary>
        private readonly List<int> _StepFields = new();

        /// <summary>
        /// Set once the overlay closes or validates; checked after the auto-advance delay and at
        /// the top of Valid so a pending advance cannot act afterwards.
        /// </summary>
        private bool _IsFinished;

        /// <summary>
        /// ShowManualNextButton is computed from IsLastStep, so it must be re-announced whenever
        /// IsLastStep changes.
        /// </summary>
        protected override void OnIsLastStepChangedCore(bool value)
        {
            OnPropertyChanged(nameof(ShowManualNextButton));
        }

        public bool ShowManualNextButton => !IsLastStep;

        /// <summary>
        /// Falls back to true when the configuration or its ProductAdjective section is missing.
        /// </summary>
        private bool IsProductAdjectiveAutoAdvanceEnabled
            => KioskAppearanceConfig?.ProductAdjective?.IsAutoAdvanceEnabled ?? true;

        protected override bool GetAutoAdvanceEnabled()
        {
            return IsProductAdjectiveAutoAdvanceEnabled;
        }

        /// <summary>
        /// The first argument is true when the selection is accepted; on close or cancel it is
        /// false and the info is null.
        /// </summary>
        private Action<bool, AddSalesOrderDetailInfo> Callback { get; set; }

        [ObservableProperty]
        private ObservableCollection<KioskAdjectiveStepModel> _AdjectiveSteps = new();

        [ObservableProperty]
        private ObservableCollection<KioskAdjectiveItemModel> _CurrentAdjectiveItems = new();

#pragma warning disable CS8603
        /// <summary>
        /// Builds no steps and leaves _AddInfo and Callback unassigned, so Valid returns at its
        /// guard and Close or Cancel invoke nothing.
        /// </summary>
        public KioskDetailAdjectiveOverlayViewModel(ViewModelService viewModelService) : base(viewModelService) { }
#pragma warning restore CS8603

        public KioskDetailAdjectiveOverlayViewModel(
            ViewModelService viewModelService,
            KioskContext kioskContext,
            KioskAppearanceConfig kioskAppearanceConfig,
            AddSalesOrderDetailInfo addInfo,
            Product product,
            Action<bool, AddSalesOrderDetailInfo>? callback = null
        ) : base(viewModelService)
        {
            KioskContext = kioskContext;
            KioskAppearanceConfig = kioskAppearanceConfig;

            _AddInfo = addInfo;
            Callback = callback;

            // Initialiser le produit avec traduction
            var productName = product.Name ?? string.Empty;
            // The translation is looked up by ExternalRef, falling back to the product name as the
            // key when no external reference exists.
            ProductName = ProductTraductionService.GetTranslatedName(product.ExternalRef ?? productName, productName);
            ProductImage = Product.GetImageName(product) ?? string.Empty;

            // Construire les étapes d'adjectifs
            AdjectiveSteps.Clear();

            // Each tuple is a category name and the value to preselect; only the first category of
            // each field receives the line's existing adjective.
            var steps = new List<(string category, string? preselected)>();

            if (product.IsAdjectiveRequired && !string.IsNullOrWhiteSpace(product.AdjectiveCategory))
            {
                // The field number ties these steps to Adjective1, Adjective2 or Adjective3 when
                // Valid writes the choices back.
                AddCategories(steps, product.AdjectiveCategory, addInfo.Adjective1, 1);
            }

            if (product.IsAdjective2Required && !string.IsNullOrWhiteSpace(product.AdjectiveCategory2))
            {
                AddCategories(steps, product.AdjectiveCategory2, addInfo.Adjective2, 2);
            }

            if (product.IsAdjective3Required && !string.IsNullOrWhiteSpace(product.AdjectiveCategory3))
            {
                AddCategories(steps, product.AdjectiveCategory3, addInfo.Adjective3, 3);
            }

            // Si aucun adjectif requis, continuer directement
            if (steps.Count == 0)
            {
                // With no steps the callback fires from inside the constructor, so the caller gets
                // an accepted, unchanged line before construction returns.
                Callback?.Invoke(true, _AddInfo);
                return;
            }

            for (int i = 0; i < steps.Count; i++)
            {
                var (categoryName, preselectedValue) = steps[i];

                // Items are ordered by Index, then Name; an item starts selected only when its
                // Name equals the preselected value exactly, case included.
                var stepAdjectives = ViewModelService.ProductAdjectiveService.GetProductAdjectives(categoryName)
                    .OrderBy(a => a.Index)
                    .ThenBy(a => a.Name)
                    .ToList();

                var step = new KioskAdjectiveStepModel
                {
                    Index = i,
                    CategoryName = categoryName,
                    KioskAppearanceConfig = kioskAppearanceConfig
                };

                foreach (var adjective in stepAdjectives)
                {
                    var item = new KioskAdjectiveItemModel
                    {
                        Adjective = adjective,
                        IsSelected = (adjective.Name == preselectedValue),
                        KioskAppearanceConfig = kioskAppearanceConfig
                    };

                    // Capturer les variables locales pour éviter les problèmes de closure
                    var capturedItem = item;
                    var capturedStep = step;
                    item.SelectCommand = new Command(async () => await SelectItemAsync(capturedStep, capturedItem));

                    step.Items.Add(item);
                }

                // Créer une commande pour sélectionner cette étape en capturant l'étape
                var capturedStepForCommand = step;
                // Tapping a step indicator goes through SelectStep, which refuses steps that are
                // not yet reachable.
                step.SelectCommand = new Command(() => SelectStep(capturedStepForCommand));

                AdjectiveSteps.Add(step);
            }

            // TotalSteps counts categories across all three fields, not fields.
            TotalSteps = AdjectiveSteps.Count;

            if (AdjectiveSteps.Count > 0)
            {
                // Forcer le rafraichissement visuel initial en changeant de modele
                SelectedStep = null;
                SelectedStep = AdjectiveSteps[0];
                ApplySelectedStep(AdjectiveSteps[0]);
            }
        }

        /// <summary>
        /// E.g. rawCategory "Sauce, Cooking" with preselected "Mayo" and field 1 adds ("Sauce",
        /// "Mayo") and ("Cooking", null), and appends 1 twice to _StepFields.
        /// </summary>
        private void AddCategories(List<(string category, string? preselected)> steps, string rawCategory, string? preselected, int field)
        {
            var normalizedCategories = SplitCategories(rawCategory).ToList();

            for (int i = 0; i < normalizedCategories.Count; i++)
            {
                steps.Add((normalizedCategories[i], i == 0 ? preselected : null));
                _StepFields.Add(field);
            }
        }

        private static IEnumerable<string> SplitCategories(string rawCategory)
        {
            // E.g. " A , ,B" splits into "A" and "B"; parts that normalize to blank are then
            // dropped.
            var parts = rawCategory.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

            foreach (var part in parts)
            {
                var normalized = NormalizeCategoryPart(part);
                if (!string.IsNullOrWhiteSpace(normalized))
                {
                    yield return normalized;
                }
            }
        }

        /// <summary>
        /// E.g. "Sauce);" loses the ';' and then the unmatched ')' to become "Sauce", while "Sauce
        /// (hot)" keeps its parenthesis because it contains '('.
        /// </summary>
        private static string NormalizeCategoryPart(string value)
        {
            var normalized = value.Trim();

            // Supprimer les separateurs parasites aux extremites.
            normalized = normalized.TrimEnd(' ', ',', ';', '"', '\'');

            // Corrige les anciennes donnees ou un '(' a ete ajoute comme prefixe de chaque element de la liste.
            // Ex: "A)" devient "A" uniquement s'il reste aucun '(' dans le libelle.
            if (normalized.EndsWith(")", StringComparison.Ordinal) && !normalized.Contains('('))
            {
                normalized = normalized[..^1].TrimEnd();
            }

            return normalized;
        }

        private void SelectStep(KioskAdjectiveStepModel step)
        {
            // Counts only the unbroken run of completed steps from the start; with steps 0 and 1
            // completed and step 2 not, this ends at 1 even if step 3 is completed.
            var highestCompletedIndex = -1;
            for (int i = 0; i < AdjectiveSteps.Count; i++)
            {
                if (!AdjectiveSteps[i].IsCompleted)
                    break;
                highestCompletedIndex = i;
            }

            // Falls back to 0 when nothing is selected or the selected step is not in the list.
            var currentStepIndex = SelectedStep != null ? AdjectiveSteps.IndexOf(SelectedStep) : 0;
            if (currentStepIndex < 0)
                currentStepIndex = 0;

            // Reachability is decided by the base class from the target, the completed prefix and
            // the current position; a refusal leaves the selection unchanged.
            if (!CanReachStep(step.Index, highestCompletedIndex, currentStepIndex))
            {
                return;
            }

            SelectedStep = step;
        }

        partial void OnSelectedStepChanged(KioskAdjectiveStepModel? value)
        {
            // Null, as set briefly by the constructor, is skipped so the visual state is applied
            // only for a real step.
            if (value == null)
                return;

            ApplySelectedStep(value);
        }

        private void ApplySelectedStep(KioskAdjectiveStepModel step)
        {
            var selectedIndex = AdjectiveSteps.IndexOf(step);
            // Falls back to the step's own Index when the instance is not found in the collection.
            if (selectedIndex < 0)
                selectedIndex = step.Index;

            for (int i = 0; i < AdjectiveSteps.Count; i++)
            {
                var current = AdjectiveSteps[i];
                current.IsSelected = (i == selectedIndex);

                // Si on revient en arriere, invalider les etapes suivantes
                if (i > selectedIndex)
                {
                    // Later steps lose completion but keep their item selections, so Next stays
                    // blocked on them until an item is tapped again.
                    current.IsCompleted = false;
                }

                UpdateStepVisualState(current);
            }

            // CurrentStep is 1-based; the first step gives 1.
            CurrentStep = AdjectiveSteps.IndexOf(step) + 1;
            RefreshFirstLastFlags();

            // The collection is refilled with the step's own item objects, so the view binds to
            // the models the step owns.
            CurrentAdjectiveItems.Clear();
            foreach (var item in step.Items)
            {
                UpdateItemVisualState(item);
                CurrentAdjectiveItems.Add(item);
            }
        }

        private async Task SelectItemAsync(KioskAdjectiveStepModel step, KioskAdjectiveItemModel item)
        {
            // Exactly one item per step ends up selected; tapping another item replaces the
            // choice.
            foreach (var i in step.Items)
            {
                i.IsSelected = (i == item);
                UpdateItemVisualState(i);
            }
            step.IsCompleted = true;

            UpdateStepVisualState(step);

            if (!GetAutoAdvanceEnabled())
                return;

            // After the wait, the advance is abandoned if the overlay finished, another item was
            // picked in this step, or the user moved to a different step.
            await Task.Delay(GetAutoAdvanceDelayMs());

            if (_IsFinished || !item.IsSelected || SelectedStep != step)
                return;

            if (IsLastStep)
            {
                Valid();
            }
            else
            {
                var idx = AdjectiveSteps.IndexOf(step);
                if (idx < AdjectiveSteps.Count - 1)
                    SelectedStep = AdjectiveSteps[idx + 1];
            }
        }

        /// <summary>
        /// The indicator is highlighted when the step is selected or completed, using the step
        /// indicator settings with palette fallbacks; without a configuration the colors are left
        /// as they are.
        /// </summary>
        private void UpdateStepVisualState(KioskAdjectiveStepModel step)
        {
            if (KioskAppearanceConfig == null)
                return;

            var palette = KioskAppearanceConfig.General.Palette;
            var stepConfig = KioskAppearanceConfig.ProductAdjective.StepIndicator;

            ApplyStepIndicatorVisualState(
                step.IsSelected || step.IsCompleted,
                (bg, border, text) =>
                {
                    step.BackgroundColor = bg;
                    step.BorderColor = border;
                    step.TextColor = text;
                },
                stepConfig?.Border?.BackColor,
                stepConfig?.Border?.BorderColor,
                stepConfig?.Text?.ForeColor,
                palette.Primary,
                palette.OnPrimary,
                palette.OnSurface);
        }

        private void UpdateItemVisualState(KioskAdjectiveItemModel item)
        {
            if (KioskAppearanceConfig == null)
                return;

            var palette = KioskAppearanceConfig.General.Palette;
            var productButton = KioskAppearanceConfig.ProductAdjective.ProductItemButton;

            // A selected item takes the palette's primary colors with a width of 2 by default;
            // otherwise the configured button colors with a width of 1.
            if (item.IsSelected)
            {
                item.BackgroundColor = palette.Primary ?? "#007AFF";
                item.TextColor = palette.OnPrimary ?? "#FFFFFF";
                item.BorderColor = palette.Primary ?? "#007AFF";
                item.BorderWidth = productButton.Border.BorderWidth ?? 2;
            }
            else
            {
                item.BackgroundColor = productButton.Border.BackColor ?? "#FFFFFF";
                item.TextColor = productButton.Text.ForeColor ?? "#1A1A1A";
                item.BorderColor = productButton.Border.BorderColor ?? "#CCCCCC";
                item.BorderWidth = productButton.Border.BorderWidth ?? 1;
            }

            // Appliquer les autres propriétés si définies, sinon utiliser les valeurs par défaut
            if (productButton.Text.FontSize.HasValue)
                item.FontSize = productButton.Text.FontSize.Value;

            if (!string.IsNullOrEmpty(productButton.Border.CornerRadius))
                item.CornerRadius = productButton.Border.CornerRadius;

            if (!string.IsNullOrEmpty(productButton.Border.Margin))
                item.Margin = productButton.Border.Margin;

            if (productButton.Border.Height.HasValue)
                item.ItemHeightRequest = productButton.Border.Height.Value;
        }

        protected override bool CheckCurrentStepCompleted()
        {
            // False when no step is selected.
            return SelectedStep?.IsCompleted ?? false;
        }

        [RelayCommand]
        private void Close()
        {
            IsVisible = false;
            _IsFinished = true;
            Callback?.Invoke(false, null);
        }

        [RelayCommand]
        private void Cancel()
        {
            IsVisible = false;
            _IsFinished = true;
            Callback?.Invoke(false, null);
        }

        [RelayCommand]
        private void Back()
        {
            if (SelectedStep == null)
                return;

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
            if (SelectedStep == null)
                return;

            // Verifier que l'etape est completee avant de continuer
            if (!SelectedStep.IsCompleted)
                return;

            var index = AdjectiveSteps.IndexOf(SelectedStep);
            if (index < 0)
                return;

            if (index < AdjectiveSteps.Count - 1)
            {
                // Passer a l'etape suivante
                SelectedStep = AdjectiveSteps[index + 1];
            }
            else
            {
                // Derniere etape, valider
                Valid();
            }
        }

        [RelayCommand]
        private void Valid()
        {
            // Also guards against a second callback when a manual Next and a delayed auto-advance
            // both reach Valid.
            if (_AddInfo == null || _IsFinished)
                return;

            // Mettre a jour les valeurs d'adjectifs selectionnes
            string Picked(int field, string current)
            {
                // Reads the selected item of the first step belonging to the field; keeps the
                // current value when the field produced no step or nothing is selected there, e.g.
                // with [1, 1, 2], Picked(2) reads step 2.
                var index = _StepFields.IndexOf(field);
                return index < 0 ? current : AdjectiveSteps[index].Items.FirstOrDefault(i => i.IsSelected)?.Adjective.Name ?? current;
            }

            _AddInfo.Adjective1 = Picked(1, _AddInfo.Adjective1);
            _AddInfo.Adjective2 = Picked(2, _AddInfo.Adjective2);
            _AddInfo.Adjective3 = Picked(3, _AddInfo.Adjective3);

            IsVisible = false;
            // Marked finished before the callback so any pending auto-advance stops.
            _IsFinished = true;
            Callback?.Invoke(true, _AddInfo);
        }
    }
}
