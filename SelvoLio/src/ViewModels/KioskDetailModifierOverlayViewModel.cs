/*
 * Runs a step-by-step kiosk overlay where the customer picks options for one product, one modifier
 * group per step. The constructor builds a modifier model from the incoming add info, copies its
 * steps into ProductModifierList, styles and numbers them, selects the first step and, when an
 * existing cart line is being edited, restores its quantities. Selecting a step, whether by
 * tapping it, NextStep, PreviousStep or the restore, sets SelectedProductModifier, whose change
 * hook rebuilds CurrentModifierItems and re-runs validation. Each quantity change re-validates the
 * step, refreshes the total from _ModifierModel and rebuilds the history text. Valid returns a
 * recomputed add info through the callback with true, while Close and a confirmed Cancel report
 * false with null.
 */
using Brimera.Common;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Models;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Graphics;
using System.Collections.ObjectModel;
using System.Linq;

namespace SelvoLio.ViewModels {
    public partial class KioskDetailModifierOverlayViewModel : StepFlowOverlayBaseViewModel {
        /// <summary>
        /// Ordered steps, one per modifier group; each step's Index is set to its position here in
        /// the constructor.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<KioskProductModifierModel> _ProductModifierList = new ObservableCollection<KioskProductModifierModel>();
        /// <summary>
        /// Step currently shown. Assigning it fires OnSelectedProductModifierChanged, so every
        /// navigation path rebuilds the visible items just by setting this property.
        /// </summary>
        [ObservableProperty]
        private KioskProductModifierModel _SelectedProductModifier;
        /// <summary>
        /// Items of the selected step only; cleared and refilled, with styling and commands
        /// re-attached, each time a step is applied.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<KioskModifierSalesOrderDetailModel> _CurrentModifierItems = new ObservableCollection<KioskModifierSalesOrderDetailModel>();

        /// <summary>
        /// Mirrors _ModifierModel.TotalPrice, copied after each RefreshTotalPrice call.
        /// </summary>
        [ObservableProperty]
        private decimal _TotalPrice;

        [ObservableProperty]
        private string _ProductImage = string.Empty;

        /// <summary>
        /// Model built from the add info; it supplies the running total and the data for
        /// RecomputeAddInfo. It stays null with the short constructor.
        /// </summary>
        private KioskSalesOrderDetailWithModifierModel _ModifierModel;
        /// <summary>
        /// Receives (true, recomputed info) from Valid, or (false, null) from Close, a confirmed
        /// Cancel, or Valid without a model.
        /// </summary>
        private System.Action<bool, AddSalesOrderDetailInfo> Callback { get; set; }

        /// <summary>
        /// Leaves the model, callback and step list empty, so Valid reports false and
        /// UpdateTotalPrice does nothing.
        /// </summary>
        public KioskDetailModifierOverlayViewModel(ViewModelService viewModelService) : base(viewModelService) {
        }

        /// <summary>
        /// Constructeur principal pour le Kiosque.
        /// Construit les modificateurs depuis addInfo et restaure les sélections initiales.
        /// </summary>
        public KioskDetailModifierOverlayViewModel(
            ViewModelService viewModelService,
            KioskContext kioskContext,
            KioskAppearanceConfig kioskAppearanceConfig,
            AddSalesOrderDetailInfo addInfo,
            Product product,
            System.Action<bool, AddSalesOrderDetailInfo> callback = null)
            : base(viewModelService) {

            // Set before anything else because the helper, the styling methods and
            // UpdateItemVisualState all read KioskAppearanceConfig.
            KioskContext          = kioskContext;
            KioskAppearanceConfig = kioskAppearanceConfig;

            // Construire le modèle de modificateurs à partir des infos initiales
            var modifierModel = KioskModifierHelper.CreateFromAddInfo(
                addInfo, product, KioskAppearanceConfig, ViewModelService);

            Callback        = callback;
            _ModifierModel  = modifierModel;

            // Header produit
            string prodName = product.Name ?? string.Empty;
            // The translation is looked up by ExternalRef, or by the plain name when ExternalRef
            // is null; the plain name is the fallback text.
            ProductName  = ProductTraductionService.GetTranslatedName(
                (product.ExternalRef ?? prodName), prodName);
            ProductImage = Product.GetImageName(product);
            TotalPrice   = modifierModel.TotalPrice;

            // CurrentStep starts at 0 here; ApplySelectedModifier later sets it to the 1-based
            // position of the shown step.
            TotalSteps   = modifierModel.ProductModifierModels.Count;
            CurrentStep  = 0;

            // Peupler la liste des étapes
            ProductModifierList.Clear();
            // Each step gets its own command, so tapping a step indicator routes through
            // SelectProductModifier, which may refuse the jump.
            foreach (var pm in modifierModel.ProductModifierModels) {
                pm.KioskAppearanceConfig = kioskAppearanceConfig;
                pm.SelectProductModifierCommand = new Microsoft.Maui.Controls.Command<KioskProductModifierModel>(
                    async pm => await SelectProductModifier(pm));
                ProductModifierList.Add(pm);
            }

            for (int i = 0; i < ProductModifierList.Count; ++i) {
                var pm = ProductModifierList[i];
                // Index is what CanReachStep receives, and what RestoreInitialSelections matches
                // against each detail's LevelInSet.
                pm.Index  = i;
                pm.IsLast = i == ProductModifierList.Count - 1;
                FillProductModifierModel(pm, KioskAppearanceConfig);
            }

            // Sélectionner la première étape
            if (ProductModifierList.Count > 0) {
                // Resetting to null first makes the next assignment a real change, so the change
                // hook fires for the first step even if it already held that value; the hook
                // ignores the null.
                SelectedProductModifier = null;
                SelectedProductModifier = ProductModifierList[0];
                ApplySelectedModifier(SelectedProductModifier);
            }

            // Restaurer les sélections initiales (modification d'un produit déjà ajouté au panier)
            if (addInfo.Details.Count > 0) {
                // Only a cart line that already has details, meaning one being edited, has
                // quantities to put back.
                RestoreInitialSelections(modifierModel, addInfo);
            }
        }

        // ═══════════════════════════════════════════════════════════════
        // SÉLECTION D'ÉTAPE
        // ═══════════════════════════════════════════════════════════════

        private async System.Threading.Tasks.Task SelectProductModifier(KioskProductModifierModel productModifier) {
            // A null argument is ignored.
            if (productModifier == null) return;

            // Finds the end of the unbroken run of completed steps from the start. For completion
            // flags [true, true, false, true] the result is 1, and it stays -1 when the first step
            // is not completed.
            int lastCompletedIndex = -1;
            for (int i = 0; i < ProductModifierList.Count; i++) {
                if (!ProductModifierList[i].IsCompleted) break;
                lastCompletedIndex = i;
            }

            // With no selection, or a selection missing from the list, the current position counts
            // as the first step.
            int currentIndex = SelectedProductModifier != null
                ? ProductModifierList.IndexOf(SelectedProductModifier)
                : 0;
            if (currentIndex < 0) currentIndex = 0;

            // The step changes only when CanReachStep accepts the target index given these two
            // positions.
            if (!CanReachStep(productModifier.Index, lastCompletedIndex, currentIndex)) return;

            SelectedProductModifier = productModifier;
        }

        /// <summary>
        /// Hook generated by ObservableProperty; the null check covers the reset to null in the
        /// constructor.
        /// </summary>
        partial void OnSelectedProductModifierChanged(KioskProductModifierModel value) {
            if (value == null) return;
            ApplySelectedModifier(value);
        }

        private void ApplySelectedModifier(KioskProductModifierModel value) {
            // If the step is not in the list, its own Index is used instead.
            int index = ProductModifierList.IndexOf(value);
            if (index < 0) index = value.Index;

            // Steps before the target are marked completed and steps after it are marked not
            // completed, while the target keeps its own flag. Going back to step 1 of 4 therefore
            // clears completion on steps 2 to 4.
            for (int i = 0; i < ProductModifierList.Count; i++) {
                var pm       = ProductModifierList[i];
                pm.IsSelected = (i == index);
                pm.IsLast    = i == ProductModifierList.Count - 1;

                if (i < index)       pm.IsCompleted = true;
                else if (i > index)  pm.IsCompleted = false;

                UpdateStepIndicatorVisualState(pm);
            }

            CurrentModifierItems.Clear();
            var items = value.ModifierSalesOrderDetailModels.ToList();
            for (int i = 0; i < items.Count; i++) {
                var item = items[i];
                FillModifierItemModel(item, KioskAppearanceConfig);
                // Radio steps show neither checkboxes nor counters. Other steps show a counter
                // unless the per-item maximum is exactly 1, so a negative (unlimited) maximum also
                // gets a counter.
                item.IsCheckbox = !value.IsRadio;
                item.IsCounter  = !value.IsRadio && (value.ProductModifier.IMaxSelCount != 1);

                // Each command closes over this per-iteration copy, so each command acts on its
                // own item.
                var capturedItem      = item;
                item.AddToCartCommand  = new Microsoft.Maui.Controls.Command(() => ItemClickQty(capturedItem));
                item.MinusQtyCommand   = new Microsoft.Maui.Controls.Command(() => MinusQty(capturedItem));

                item.IsLast = i == items.Count - 1;
                // Colours follow the quantity already held, so returning to a step shows its
                // earlier picks.
                UpdateItemVisualState(item, item.Qty > 0);
                CurrentModifierItems.Add(item);
            }

            // Position is 1-based here. A step missing from the list gives 0.
            CurrentStep = ProductModifierList.IndexOf(value) + 1;
            RefreshPreviousSelectionsText();
            // Re-running validation sets ValidationMessage, IsValidable and the indicator for the
            // newly shown step.
            CheckCurrentStepCompleted();
        }

        // ═══════════════════════════════════════════════════════════════
        // TEXTE HISTORIQUE
        // ═══════════════════════════════════════════════════════════════

        private void RefreshPreviousSelectionsText() {
            // Builds one line per step, up to and including the current one, that has at least one
            // unit chosen. For example "✓ PageName: A, B", where a product with no name shows as
            // "?".
            if (SelectedProductModifier == null) return;

            int currentIndex = ProductModifierList.IndexOf(SelectedProductModifier);
            var lines = new System.Collections.Generic.List<string>();

            // If the current step is not in the list, currentIndex is -1, the loop does not run,
            // and the text ends up empty.
            for (int i = 0; i <= currentIndex; i++) {
                var step = ProductModifierList[i];
                if (step.TotalQty > 0) {
                    var names = step.ModifierSalesOrderDetailModels
                        .Where(m => m.Qty > 0)
                        .Select(m => m.Product?.Name ?? "?");
                    lines.Add($"✓ {step.ProductModifier?.PageName}: {string.Join(", ", names)}");
                }
            }

            // HasPreviousSelections is false whenever no step so far has a selection.
            PreviousSelectionsText = string.Join(System.Environment.NewLine, lines);
            HasPreviousSelections  = lines.Count > 0;
        }

        // ═══════════════════════════════════════════════════════════════
        // COMMANDES
        // ═══════════════════════════════════════════════════════════════

        [RelayCommand]
        private void Close() {
            // Closing without confirmation reports no change to the caller.
            IsVisible = false;
            Callback?.Invoke(false, null);
        }

        [RelayCommand]
        private void NextStep() {
            // Moving forward requires the current step to pass validation. On the last step a
            // passing check finishes through Valid instead of advancing.
            if (SelectedProductModifier == null) return;
            int idx = ProductModifierList.IndexOf(SelectedProductModifier);
            if (idx < ProductModifierList.Count - 1) {
                if (CheckCurrentStepCompleted())
                    SelectedProductModifier = ProductModifierList[idx + 1];
            } else {
                if (CheckCurrentStepCompleted())
                    Valid();
            }
        }

        [RelayCommand]
        private void PreviousStep() {
            // Going back needs no validation and stops at the first step.
            if (SelectedProductModifier == null) return;
            int idx = ProductModifierList.IndexOf(SelectedProductModifier);
            if (idx > 0)
                SelectedProductModifier = ProductModifierList[idx - 1];
        }

        [RelayCommand]
        private void Valid() {
            // The total is refreshed first so the recomputed info reflects the latest quantities.
            if (_ModifierModel != null) {
                _ModifierModel.RefreshTotalPrice();
                var result = KioskModifierHelper.RecomputeAddInfo(_ModifierModel);
                Callback?.Invoke(true, result);
            } else {
                Callback?.Invoke(false, null);
            }
            IsVisible = false;
        }

        [RelayCommand]
        private async System.Threading.Tasks.Task Cancel() {
            // Only an explicit true closes the overlay. A false or null answer leaves it open with
            // the selections intact.
            var confirmed = await ViewModelService.ShowKioskCancelConfirmationOverlayAsync(
                KioskContext, KioskAppearanceConfig, EConfirmationScenario.Cancel);
            if (confirmed == true) {
                IsVisible = false;
                Callback?.Invoke(false, null);
            }
        }

        // ═══════════════════════════════════════════════════════════════
        // VALIDATION
        // ═══════════════════════════════════════════════════════════════

        protected override bool CheckCurrentStepCompleted() {
            // Cleared first so a passing step shows no message. The branches below set it again on
            // failure.
            ValidationMessage = string.Empty;
            RefreshFirstLastFlags();

            // With no step selected the check passes.
            if (SelectedProductModifier == null) return true;

            int totalQty = SelectedProductModifier.TotalQty;

            // Étape optionnelle (minimum 0)
            if (SelectedProductModifier.ProductModifier.GMinSelCount == 0) {
                if (SelectedProductModifier.ProductModifier.GMaxSelCount < 0) {
                    SelectedProductModifier.IsCompleted = true;
                    IsValidable                         = true;
                } else if (totalQty > SelectedProductModifier.ProductModifier.GMaxSelCount
                        && SelectedProductModifier.ProductModifier.ExtraUnitPrice == 0) {
                    ValidationMessage        = $"IL FAUT CHOISIR MAXIMUM {SelectedProductModifier.ProductModifier.GMaxSelCount} PRODUIT(S)";
                    SelectedProductModifier.IsCompleted = false;
                    IsValidable              = false;
                } else {
                    SelectedProductModifier.IsCompleted = true;
                    IsValidable              = true;
                }
            }

            // Worked case with min 1, max 3 and no extra price: 0 units gives the "ENTRE 1 … ET 3"
            // message and fails; 2 units passes; 4 units gives "MAXIMUM 3" and fails. With a
            // non-zero ExtraUnitPrice, 4 units passes because the extra units are paid.
            if (totalQty >= SelectedProductModifier.ProductModifier.GMinSelCount) {
                if (SelectedProductModifier.ProductModifier.GMaxSelCount > 0
                    && totalQty > SelectedProductModifier.ProductModifier.GMaxSelCount
                    && SelectedProductModifier.ProductModifier.ExtraUnitPrice == 0) {
                    ValidationMessage        = $"IL FAUT CHOISIR MAXIMUM {SelectedProductModifier.ProductModifier.GMaxSelCount} PRODUIT(S)";
                    SelectedProductModifier.IsCompleted = false;
                    IsValidable              = false;
                } else {
                    SelectedProductModifier.IsCompleted = true;
                    IsValidable              = true;
                }
            } else {
                // The wording depends on the group maximum: exactly 1 gives the single-product
                // message, above 1 gives the range, and 0 or a negative value gives the
                // minimum-only message.
                if (SelectedProductModifier.ProductModifier.GMaxSelCount == 1)
                    ValidationMessage = $"IL FAUT CHOISIR {SelectedProductModifier.ProductModifier.GMinSelCount} PRODUIT";
                else if (SelectedProductModifier.ProductModifier.GMaxSelCount > 1)
                    ValidationMessage = $"IL FAUT CHOISIR ENTRE {SelectedProductModifier.ProductModifier.GMinSelCount} PRODUIT(S) ET {SelectedProductModifier.ProductModifier.GMaxSelCount} PRODUIT(S)";
                else
                    ValidationMessage = $"IL FAUT CHOISIR MINIMUM {SelectedProductModifier.ProductModifier.GMinSelCount} PRODUIT(S)";

                SelectedProductModifier.IsCompleted = false;
                IsValidable                         = false;
            }

            // Completion may have changed, so the step indicator colours are refreshed. The
            // returned flag is what NextStep tests.
            UpdateStepIndicatorVisualState(SelectedProductModifier);
            return SelectedProductModifier.IsCompleted;
        }

        // ═══════════════════════════════════════════════════════════════
        // QUANTITÉS
        // ═══════════════════════════════════════════════════════════════

        private void ItemClickQty(KioskModifierSalesOrderDetailModel item) {
            if (item == null || SelectedProductModifier == null) return;

            // Sélection unique + max=1 → décocher ; sinon → ajouter
            if (item.Qty >= SelectedProductModifier.ProductModifier.IMaxSelCount
                && SelectedProductModifier.ProductModifier.IMaxSelCount == 1)
                MinusQty(item);
            else
                PlusQty(item);
        }

        private void PlusQty(KioskModifierSalesOrderDetailModel item) {
            if (item == null || SelectedProductModifier == null) return;
            ValidationMessage = string.Empty;

            // In a radio step every sibling is reset to 0 before the increment, so the tapped
            // item, which is one of those siblings, ends at exactly 1 and all others at 0.
            if (SelectedProductModifier.IsRadio) {
                // Radio : désélectionner tous les autres puis sélectionner celui-ci
                foreach (var sibling in SelectedProductModifier.ModifierSalesOrderDetailModels) {
                    sibling.Qty = 0;
                    UpdateItemVisualState(sibling, false);
                }
                item.Qty++;
                UpdateItemVisualState(item, true);
                CheckCurrentStepCompleted();
                UpdateTotalPrice();
                return;
            }

            // A negative IMaxSelCount, or a GMaxSelCount of 0 or less, means unlimited, and paid
            // extras may go past the group cap. The per-item cap is checked
            // first, then the group cap, so each limit reports its own message and leaves the
            // quantity unchanged.
            if (SelectedProductModifier.ProductModifier.IMaxSelCount < 0
                || item.Qty < SelectedProductModifier.ProductModifier.IMaxSelCount) {

                // Example with a group max of 3, 3 units already chosen and no extra price: the
                // tap shows "MAX SÉLECTION OPTION ATTEINT" and nothing changes. With a non-zero
                // extra price, the tap raises the total to 4.
                if (SelectedProductModifier.ProductModifier.GMaxSelCount <= 0
                    || SelectedProductModifier.TotalQty < SelectedProductModifier.ProductModifier.GMaxSelCount
                    || SelectedProductModifier.ProductModifier.ExtraUnitPrice != 0) {
                    item.Qty++;
                    UpdateItemVisualState(item, true);
                } else {
                    ValidationMessage = "MAX SÉLECTION OPTION ATTEINT";
                }
            } else {
                ValidationMessage = "MAX SÉLECTION PRODUIT ATTEINT";
            }

            // Validation, total and history text are refreshed even when a limit blocked the
            // change, so the limit message is the one shown.
            CheckCurrentStepCompleted();
            UpdateTotalPrice();
            RefreshPreviousSelectionsText();
        }

        private void MinusQty(KioskModifierSalesOrderDetailModel item) {
            if (item == null) return;
            ValidationMessage = string.Empty;
            // The quantity never goes below 0, so a minus tap on an unselected item only re-runs
            // validation and the refreshes.
            item.Qty--;
            if (item.Qty < 0) item.Qty = 0;
            UpdateItemVisualState(item, item.Qty > 0);
            CheckCurrentStepCompleted();
            UpdateTotalPrice();
            RefreshPreviousSelectionsText();
        }

        private void UpdateTotalPrice() {
            // Without a model, the displayed total keeps its last value.
            if (_ModifierModel != null) {
                _ModifierModel.RefreshTotalPrice();
                TotalPrice = _ModifierModel.TotalPrice;
            }
        }

        // ═══════════════════════════════════════════════════════════════
        // STYLING
        // ═══════════════════════════════════════════════════════════════

        private void FillProductModifierModel(KioskProductModifierModel model, KioskAppearanceConfig config) {
            // Each style value is copied only when the configuration sets it, so the step's own
            // defaults stay otherwise.
            if (config?.ProductModifier?.StepIndicator?.Border != null) {
                if (!string.IsNullOrEmpty(config.ProductModifier.StepIndicator.Border.BorderColor))
                    model.BorderColor = config.ProductModifier.StepIndicator.Border.BorderColor;
                if (config.ProductModifier.StepIndicator.Border.BorderWidth.HasValue)
                    model.BorderWidth = config.ProductModifier.StepIndicator.Border.BorderWidth.Value;
                if (!string.IsNullOrEmpty(config.ProductModifier.StepIndicator.Border.CornerRadius))
                    model.CornerRadius = config.ProductModifier.StepIndicator.Border.CornerRadius;
                if (!string.IsNullOrEmpty(config.ProductModifier.StepIndicator.Border.Margin))
                    model.Margin = config.ProductModifier.StepIndicator.Border.Margin;
                if (!string.IsNullOrEmpty(config.ProductModifier.StepIndicator.Border.BackColor))
                    model.BackgroundColor = config.ProductModifier.StepIndicator.Border.BackColor;
                if (config.ProductModifier.StepIndicator.Border.Width.HasValue)
                    model.Width = config.ProductModifier.StepIndicator.Border.Width.Value;
                if (config.ProductModifier.StepIndicator.Border.Height.HasValue)
                    model.Height = config.ProductModifier.StepIndicator.Border.Height.Value;
            }

            if (config?.ProductModifier?.StepIndicator?.Text != null) {
                model.FontSize = config.ProductModifier.StepIndicator.Text.FontSize ?? model.FontSize;
                if (!string.IsNullOrEmpty(config.ProductModifier.StepIndicator.Text.ForeColor))
                    model.TextColor = config.ProductModifier.StepIndicator.Text.ForeColor;
            }

            if (config?.ProductModifier?.StepIndicatorLabel != null)
                model.TitleFontSize = config.ProductModifier.StepIndicatorLabel.FontSize ?? model.TitleFontSize;

            // Palette colours are copied as they are, including null entries, whenever a palette
            // exists.
            if (config?.General?.Palette != null) {
                model.OnSurfaceColor = config.General.Palette.OnSurface;
                model.OnPrimaryColor = config.General.Palette.OnPrimary;
                model.PrimaryColor   = config.General.Palette.Primary;
            }
        }

        private void FillModifierItemModel(KioskModifierSalesOrderDetailModel model, KioskAppearanceConfig config) {
            // The configuration is attached to the item as well as used to style it here.
            model.KioskAppearanceConfig = config;

            if (config?.ProductModifier?.ProductItemButton?.Border != null) {
                if (!string.IsNullOrEmpty(config.ProductModifier.ProductItemButton.Border.BackColor))
                    model.BackgroundColor = config.ProductModifier.ProductItemButton.Border.BackColor;
                if (!string.IsNullOrEmpty(config.ProductModifier.ProductItemButton.Border.BorderColor))
                    model.BorderColor = config.ProductModifier.ProductItemButton.Border.BorderColor;
                if (config.ProductModifier.ProductItemButton.Border.BorderWidth.HasValue)
                    model.BorderWidth = config.ProductModifier.ProductItemButton.Border.BorderWidth.Value;
                if (!string.IsNullOrEmpty(config.ProductModifier.ProductItemButton.Border.CornerRadius))
                    model.CornerRadius = config.ProductModifier.ProductItemButton.Border.CornerRadius;
                if (!string.IsNullOrEmpty(config.ProductModifier.ProductItemButton.Border.Margin))
                    model.Margin = config.ProductModifier.ProductItemButton.Border.Margin;
                // The default height of 100 applies only when a border section is configured.
                // Without one the item's own heights are untouched.
                model.ItemHeightRequest = config.ProductModifier.ProductItemButton.Border.Height ?? 100;
                model.ImageHeight       = config.ProductModifier.ProductItemButton.Image?.Height ?? 100;
            }

            if (config?.ProductModifier?.ProductItemButton?.Text != null) {
                // FontSize and ProductFontSize read the same configured size but fall back to
                // different defaults, 12 and 14.
                model.FontSize            = config.ProductModifier.ProductItemButton.Text.FontSize ?? 12;
                model.ProductFontSize     = config.ProductModifier.ProductItemButton.Text.FontSize ?? 14;
                model.ProductFontAttributes = config.ProductModifier.ProductItemButton.Text.FontAttributes ?? 0;
                if (!string.IsNullOrEmpty(config.ProductModifier.ProductItemButton.Text.ForeColor))
                    model.TextColor = config.ProductModifier.ProductItemButton.Text.ForeColor;
            }

            if (config?.ProductModifier?.ProductItemPriceText != null) {
                model.PriceFontSize        = config.ProductModifier.ProductItemPriceText.FontSize ?? 12;
                model.PriceFontAttributes  = config.ProductModifier.ProductItemPriceText.FontAttributes ?? 0;
            } else {
                model.PriceFontSize        = 12;
                model.PriceFontAttributes  = default(global::Brimera.Objects.UIConfig.EUIFontAttributes);
            }
        }

        // ═══════════════════════════════════════════════════════════════
        // RESTAURATION DES SÉLECTIONS INITIALES
        // ═══════════════════════════════════════════════════════════════

        /// <summary>
        /// Quand on modifie un produit déjà dans le panier, restaure les quantités
        /// des sélections existantes en utilisant le LevelInSet de chaque détail.
        /// </summary>
        private void RestoreInitialSelections(KioskSalesOrderDetailWithModifierModel modifierModel, AddSalesOrderDetailInfo addInfo) {
            // A zero or negative line quantity is treated as 1 so the division below always has a
            // positive divisor.
            double productQty = addInfo.Qty > 0 ? addInfo.Qty : 1;

            foreach (var detail in addInfo.Details) {
                // Details without a LevelInSet, or whose level or product matches no step or item,
                // are skipped without error.
                if (!detail.LevelInSet.HasValue) continue;

                var step = modifierModel.ProductModifierModels
                    .FirstOrDefault(m => m.Index == detail.LevelInSet.Value);
                if (step == null) continue;

                var modItem = step.ModifierSalesOrderDetailModels
                    .FirstOrDefault(i => i.Product?.ProductId == detail.ProductId);
                if (modItem != null) {
                    // Retrouver la qty du modificateur à partir de la qty totale du détail
                    // (qty détail = qty_sélection × qty_produit)
                    modItem.Qty = (int)System.Math.Round(detail.Qty / productQty, 0, System.MidpointRounding.AwayFromZero);
                }
            }

            // Mettre à jour l'état visuel des modificateurs du step courant selon leur qty
            foreach (var item in CurrentModifierItems)
                UpdateItemVisualState(item, item.Qty > 0);

            // Marquer chaque step comme complété si les sélections sont valides
            foreach (var step in modifierModel.ProductModifierModels) {
                // Same rules as CheckCurrentStepCompleted, but for every step and without
                // messages. The second test always runs and decides the final flag.
                int sel     = step.TotalQty;
                var mod     = step.ProductModifier;
                bool complete = false;
                if (mod.GMinSelCount == 0) {
                    if (mod.GMaxSelCount < 0) complete = true;
                    else if (sel <= mod.GMaxSelCount || mod.ExtraUnitPrice != 0) complete = true;
                }
                if (sel >= mod.GMinSelCount) {
                    if (mod.GMaxSelCount > 0 && sel > mod.GMaxSelCount && mod.ExtraUnitPrice == 0)
                        complete = false;
                    else
                        complete = true;
                } else {
                    complete = false;
                }
                step.IsCompleted = complete;
                UpdateStepIndicatorVisualState(step);
            }

            // The overlay can be validated only when every step passes.
            IsValidable = modifierModel.ProductModifierModels.All(m => m.IsCompleted);

            modifierModel.RefreshTotalPrice();
            TotalPrice = modifierModel.TotalPrice;
            RefreshPreviousSelectionsText();

            // Re-applying the shown step rebuilds its items, counters and history from the
            // restored quantities.
            if (SelectedProductModifier != null)
                ApplySelectedModifier(SelectedProductModifier);
        }

        private void UpdateItemVisualState(KioskModifierSalesOrderDetailModel item, bool isSelected) {
            // Without a General section nothing is restyled, and the item keeps its current
            // colours and IsSelected flag.
            if (item == null || KioskAppearanceConfig?.General == null) return;

            string primary       = KioskAppearanceConfig.General.Palette?.Primary  ?? "#2196F3";
            string surface       = KioskAppearanceConfig.General.Palette?.Surface   ?? "#FFFFFF";
            string onSurface     = KioskAppearanceConfig.General.Palette?.OnSurface ?? "#1A1A1A";

            // Couleur de sélection : utilise le Surcharge PlusMinus.BackColor du theme
            // si défini, sinon fallback primary.
            string selectionColor = KioskAppearanceConfig.ProductModifier?.PlusMinusQuantityButton?.Border?.BackColor;
            // The selection colour comes from the plus/minus button background when set, otherwise
            // from the primary colour.
            if (string.IsNullOrWhiteSpace(selectionColor)) selectionColor = primary;

            item.IsSelected = isSelected;

            if (isSelected) {
                item.BackgroundColor       = surface;
                item.BorderColor           = selectionColor;
                item.BorderWidth           = 2;
                item.TextColor             = onSurface;
                item.PriceTextColor        = selectionColor;
                item.SelectedBackgroundColor  = selectionColor;
                item.CheckboxBackgroundColor  = selectionColor;
            } else {
                // An unselected border uses the on-surface colour with "60" appended as two extra
                // hex digits. For example, the default "#1A1A1A" becomes "#1A1A1A60". Any colour
                // that does not have exactly six digits after "#" is used unchanged.
                string pdBase = onSurface.TrimStart('#');
                item.BackgroundColor     = surface;
                item.BorderColor         = pdBase.Length == 6 ? "#" + pdBase + "60" : onSurface;
                item.BorderWidth         = 1;
                item.TextColor           = onSurface;
                item.PriceTextColor      = selectionColor;
                item.SelectedBackgroundColor = "Transparent";
                item.CheckboxBackgroundColor = "Transparent";
            }
        }

        private void UpdateStepIndicatorVisualState(KioskProductModifierModel modifier) {
            if (modifier == null || KioskAppearanceConfig == null) return;
            // A step counts as active when it is shown or completed. The shared helper gets that
            // flag, a setter for the three colours, and the theme values it chooses from.
            ApplyStepIndicatorVisualState(
                modifier.IsSelected || modifier.IsCompleted,
                (bg, border, text) => { modifier.BackgroundColor = bg; modifier.BorderColor = border; modifier.TextColor = text; },
                KioskAppearanceConfig.ProductModifier?.StepIndicator?.Border?.BackColor,
                KioskAppearanceConfig.ProductModifier?.StepIndicator?.Border?.BorderColor,
                KioskAppearanceConfig.ProductModifier?.StepIndicator?.Text?.ForeColor,
                KioskAppearanceConfig.General?.Palette?.Primary,
                KioskAppearanceConfig.General?.Palette?.OnPrimary,
                KioskAppearanceConfig.General?.Palette?.OnSurface);
        }
    }
}
