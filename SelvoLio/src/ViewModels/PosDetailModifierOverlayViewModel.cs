/*
 * Drives a step-by-step overlay where a product's modifier groups are filled in one group at a
 * time, each with its own minimum and maximum selection counts. The constructor builds the step
 * list from an AddSalesOrderDetailInfo and selects the first step. When it is editing an existing
 * detail, it also restores that detail's earlier choices. SelectedProductModifier is the shared
 * cursor: changing it runs ApplySelectedModifier, which rebuilds CurrentModifierItems and
 * re-evaluates the step. Every quantity change re-runs validation, the price total, the stock
 * badges and the summary text, in that order. Closing reports through Callback, and only Valid
 * passes back a recomputed AddSalesOrderDetailInfo.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.Objects.Services;
using SelvoLio.Models;
using SelvoLio.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    public partial class PosDetailModifierOverlayViewModel : StepFlowOverlayBaseViewModel
    {
        /// <summary>
        /// Working model of the product being configured; its ProductModifierModels are the same
        /// step objects placed in ProductModifierList, so quantities edited through the list are
        /// read back from here for totals and the final AddInfo.
        /// </summary>
        private PosSalesOrderDetailWithModifierModel ModifierModel { get; set; }
        /// <summary>
        /// Steps in display order; each entry's Index is set to its position here, and
        /// RestoreInitialSelections matches detail levels against that Index.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PosProductModifierModel> _ProductModifierList = new ObservableCollection<PosProductModifierModel>();
        /// <summary>
        /// Current step; assigning a different non-null value triggers
        /// OnSelectedProductModifierChanged, which rebuilds the visible items, so navigation only
        /// needs to set this property.
        /// </summary>
        [ObservableProperty]
        private PosProductModifierModel _SelectedProductModifier = null;
        /// <summary>
        /// Items of the selected step only, refilled on each step change; the item objects are the
        /// step's own models, so edits here change the step's quantities directly.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PosModifierSalesOrderDetailModel> _CurrentModifierItems = new ObservableCollection<PosModifierSalesOrderDetailModel>();

        /// <summary>
        /// Receives (true, recomputed info) on successful validation and (false, null) on close or
        /// confirmed cancel; it may be null, and every call site guards for that.
        /// </summary>
        private System.Action<bool, AddSalesOrderDetailInfo> Callback { get; set; }
        /// <summary>
        /// Total du formulaire parent (si ce modifier envoie au detail post-modifier page).
        /// Le header du overlay = ParentFormulaTotal + ModifierModel.TotalPrice.
        /// </summary>
        private decimal? _ParentFormulaTotal;
        /// <summary>
        /// Header amount: the parent formula total, when given, plus the modifier model's total,
        /// recomputed after each quantity change.
        /// </summary>
        [ObservableProperty]
        private decimal _TotalPrice;

        /// <summary>
        /// Leaves the overlay without context, steps or callback; only the other constructor fills
        /// the step list.
        /// </summary>
        public PosDetailModifierOverlayViewModel(ViewModelService viewModelService) : base(viewModelService) { }

        /// <summary>
        /// Order matters here: the steps are built and styled before the first one is selected, and
        /// saved selections are restored last so that they overwrite the freshly built defaults.
        /// </summary>
        public PosDetailModifierOverlayViewModel(ViewModelService viewModelService, PosContext posContext, Brimera.Objects.Pos.PosAppearanceConfig posAppearanceConfig, AddSalesOrderDetailInfo addInfo, Product product, System.Action<bool, AddSalesOrderDetailInfo> callback = null, decimal? parentFormulaTotal = null) : base(viewModelService)
        {
            this.PosContext = posContext;
            this.PosAppearanceConfig = posAppearanceConfig;
            this._ParentFormulaTotal = parentFormulaTotal;

            // All steps and their candidate items come from this helper; the rest of the class
            // only reads and mutates what it produced.
            var posModifierSalesOrderDetailWithModifierModel = PosModifierHelper.CreateFromAddInfo(addInfo, product, this.PosAppearanceConfig, this.ViewModelService);
            this.Callback = callback;
            
            this.ModifierModel = posModifierSalesOrderDetailWithModifierModel;
            {
                var productName = product.Name ?? string.Empty;
                // The product's ExternalRef is used as the translation key when present, otherwise
                // its name; the untranslated name is the fallback text.
                this.ProductName = ProductTranslationService.GetTranslatedName(product.ExternalRef ?? productName, productName);
            }
            // Example: a parent total of 12.00 and a modifier total of 3.50 show 15.50; without a
            // parent total the header shows 3.50.
            this.TotalPrice = this._ParentFormulaTotal.HasValue
                ? this._ParentFormulaTotal.Value + posModifierSalesOrderDetailWithModifierModel.TotalPrice
                : posModifierSalesOrderDetailWithModifierModel.TotalPrice;
            // One step per modifier group; CurrentStep starts at 0 until a step is applied, which
            // sets it one-based.
            this.TotalSteps = posModifierSalesOrderDetailWithModifierModel.ProductModifierModels.Count;
            this.CurrentStep = 0;

            this.ProductModifierList.Clear();
            foreach (var productModifier in posModifierSalesOrderDetailWithModifierModel.ProductModifierModels)
            {
                // Each step receives the appearance config and a tap command; the command starts
                // SelectProductModifier without awaiting it, so the navigation rules are applied
                // there rather than by the caller.
                productModifier.PosAppearanceConfig = this.PosAppearanceConfig;
                productModifier.SelectProductModifierCommand = new Command<PosProductModifierModel>((pm) => { 
                    FireAndForget.Forget(SelectProductModifier(pm));
                });
                this.ProductModifierList.Add(productModifier);
            }
            // Second pass, run after the list is complete, so that IsLast can compare against the
            // final count; Index is what SelectProductModifier passes to CanReachStep.
            for (int i = 0; i < this.ProductModifierList.Count; i++)
            {
                var productModifier = this.ProductModifierList[i];
                productModifier.Index = i;
                productModifier.IsLast = (i == this.ProductModifierList.Count - 1);
                FillProductModifierModel(productModifier, this.PosAppearanceConfig);
            }

            if (this.ProductModifierList.Count > 0) 
            { 
                // The change hook fires only when the value differs, so the property is reset to
                // null before the first step is assigned.
                this.SelectedProductModifier = null;
                this.SelectedProductModifier = this.ProductModifierList[0];

                this.ApplySelectedModifier(this.SelectedProductModifier);
            }

            // Pré-sélection depuis le AddInfo (modification d'un détail existant)
            if (addInfo.Details.Count > 0)
            {
                // Only runs when the incoming info already carries child details, that is, when an
                // existing line is being edited.
                RestoreInitialSelections(posModifierSalesOrderDetailWithModifierModel, addInfo);
            }
        }

        /// <summary>
        /// Generated change hook; null is ignored so that clearing the selection keeps the current
        /// items and step states.
        /// </summary>
        partial void OnSelectedProductModifierChanged(PosProductModifierModel value)
        {
            if (value == null) return;
            ApplySelectedModifier(value);
        }

        /// <summary>
        /// Allows a tapped step to be selected only when the base rule CanReachStep accepts it.
        /// That rule is given the step's index, the last step of the unbroken completed run from
        /// the start, and the current position.
        /// </summary>
        private async Task SelectProductModifier(PosProductModifierModel productModifier) {

            if (productModifier == null) return;

            // Calculer le dernier index autorisé (premier incomplet), défaut 0 pour le premier
            int lastAllowedIndex = -1;
            // Example: with steps 0 and 1 completed and step 2 not, lastAllowedIndex is 1; if step
            // 0 is incomplete it stays -1.
            for (int i = 0; i < this.ProductModifierList.Count; i++)
            {
                if (!this.ProductModifierList[i].IsCompleted) break;
                lastAllowedIndex = i;
            }
            // A selection that is missing or no longer in the list counts as position 0.
            int currentIndex = SelectedProductModifier != null ? ProductModifierList.IndexOf(SelectedProductModifier) : 0;
            if (currentIndex < 0) currentIndex = 0;

            // Accès libre avant, bloqué après le terminé courant
            if (!CanReachStep(productModifier.Index, lastAllowedIndex, currentIndex))
                return;

            // Assigning the property triggers the change hook, which applies the step.
            this.SelectedProductModifier = productModifier;
        }
        /// <summary>
        /// Makes the given step current. Every earlier step is marked completed and every later one
        /// incomplete, while the step's own flag is left as it was. The step's items are then
        /// rebuilt with fresh commands and visuals, and the step is re-validated.
        /// </summary>
        private void ApplySelectedModifier(PosProductModifierModel value)
        {
            int idx = this.ProductModifierList.IndexOf(value);
            // Falls back to the model's own Index when the instance is not found in the list.
            if (idx < 0) idx = value.Index;

            for (int i = 0; i < this.ProductModifierList.Count; i++)
            {
                var p = this.ProductModifierList[i];
                // Only one step shows as selected.
                p.IsSelected = (i == idx); // Seul le sélectionné reste en mode sélection
                p.IsLast = (i == this.ProductModifierList.Count - 1);

                // Tout ce qui est avant = 100% opaque + validé
                if (i < idx)
                {
                    p.IsCompleted = true;
                }
                // Tout ce qui est après = 30% opaque (IsCompleted=false)
                else if (i > idx)
                {
                    p.IsCompleted = false;
                }

                // Applied to every step, because the completed and selected flags just changed for
                // all of them.
                UpdateStepIndicatorVisualState(p);
            }
            CurrentModifierItems.Clear();
            // Works on a snapshot of the step's items; the models themselves keep their Qty, so
            // returning to a step shows earlier choices.
            var currentModifierItems = value.ModifierSalesOrderDetailModels.ToList();
            for (int i = 0; i < currentModifierItems.Count; i++)
            {
                var item = currentModifierItems[i];
                FillModifierItemModel(item, this.PosAppearanceConfig);
                // Radio steps show neither checkbox nor counter. Checkbox steps show a counter
                // unless each product is limited to one unit; for example, IMaxSelCount 1 gives a
                // plain checkbox, while 3 or -1 gives +/- buttons.
                item.IsCheckbox = !value.IsRadio;
                item.IsCounter = !value.IsRadio && !(value.ProductModifier.IMaxSelCount == 1);
                var capturedItem = item;
                // Each item's commands are bound to that item, so a tap always acts on the row it
                // came from.
                item.AddToCartCommand = new Command(() => this.ItemClickQty(capturedItem));
                item.MinusQtyCommand = new Command(() => this.MinusQty(capturedItem));
                item.PlusQtyCommand = new Command(() => this.PlusQty(capturedItem));
                item.IsLast = (i == currentModifierItems.Count - 1);
                UpdateItemVisualState(item, item.Qty > 0);
                this.CurrentModifierItems.Add(item);
            }
            // One-based step number, so the third step displays as 3.
            this.CurrentStep = ProductModifierList.IndexOf(value)+1;
            // Summary, validation and stock badges are refreshed after the items are rebuilt,
            // because each of them reads the new selection.
            RefreshPreviousSelectionsText();
            CheckCurrentStepCompleted();
            RefreshStocks();
        }

        /// <summary>
        /// Builds a summary of the current step and all earlier steps that have at least one unit
        /// chosen. Each line reads, for example, "✓ Sauces: Mayo (spicy), Ketchup"; steps with
        /// nothing chosen are left out.
        /// </summary>
        private void RefreshPreviousSelectionsText()
        {
            if (SelectedProductModifier == null) return;
            int currentIdx = ProductModifierList.IndexOf(SelectedProductModifier);

            var lines = new System.Collections.Generic.List<string>();
            // Inclusive of the current step; if the selection is not in the list, IndexOf gives -1
            // and the summary is empty.
            for (int i = 0; i <= currentIdx; i++)
            {
                var pm = ProductModifierList[i];
                if (pm.TotalQty > 0)
                {
                    var selectedItems = pm.ModifierSalesOrderDetailModels
                        .Where(m => m.Qty > 0)
                        .Select(m => {
                            // Same translation scheme as the product title; "?" is shown when the
                            // item has no product.
                            var itemName = ProductTranslationService.GetTranslatedName(m.Product?.ExternalRef ?? m.Product?.Name, m.Product?.Name ?? "?");
                            // Only non-blank adjectives are kept; when none remain the item name
                            // appears without brackets.
                            var adjectives = new[] { m.AddInfo?.Adjective1, m.AddInfo?.Adjective2, m.AddInfo?.Adjective3 }
                                .Where(a => !string.IsNullOrWhiteSpace(a));
                            var adjText = string.Join(", ", adjectives);
                            return !string.IsNullOrWhiteSpace(adjText) ? itemName + " (" + adjText + ")" : itemName;
                        });
                    lines.Add("✓ " + pm.ProductModifier?.PageName + ": " + string.Join(", ", selectedItems));
                }
            }
            PreviousSelectionsText = string.Join(System.Environment.NewLine, lines);
            // Lets the view hide the summary area when no step has a selection.
            HasPreviousSelections = lines.Count > 0;
        }

        [RelayCommand]
        private void Close()
        {
            IsVisible = false;
            this.Callback?.Invoke(false, null);
        }

        [RelayCommand]
        private void NextStep()
        {
            // soit l'index de la selection est < ProductModifierList.Count-1 est OK
            if (SelectedProductModifier == null) return;

            int selectedIndex = ProductModifierList.IndexOf(SelectedProductModifier);
            if (selectedIndex < ProductModifierList.Count - 1)
            {
                if (this.CheckCurrentStepCompleted())
                {
                    this.SelectedProductModifier = ProductModifierList[selectedIndex + 1];
                }
            }
            // soit l'index de la selection est == ProductModifierList.Count-1 on valide
            else
            {
                if (this.CheckCurrentStepCompleted())
                {
                    this.Valid();
                }
            }
        }
        [RelayCommand]
        private void PreviousStep()
        {
            if (SelectedProductModifier == null) return;

            int selectedIndex = ProductModifierList.IndexOf(SelectedProductModifier);
            if (selectedIndex > 0)
            {
                this.SelectedProductModifier = ProductModifierList[selectedIndex - 1];
            }
        }
        [RelayCommand]
        private void Valid()
        {
            if (this.ModifierModel != null)
            {
                // Revenir sur le premier modifier incomplet
                bool allCompleted = true;
                foreach (var pm in this.ProductModifierList)
                {
                    if (!pm.IsCompleted)
                    {
                        this.SelectedProductModifier = pm;
                        allCompleted = false;
                        CheckCurrentStepCompleted();
                        break;
                    }
                }
                if (!allCompleted) return;

                this.ModifierModel.RefreshTotalPrice();
                this.Callback?.Invoke(true, PosModifierHelper.RecomputeAddInfo(this.ModifierModel));
            }
            else
            {
                this.Callback?.Invoke(false, null);
            }
            // Reached only after a successful or null-model callback; the incomplete path returned
            // above with the overlay still open.
            IsVisible = false;
        }
        [RelayCommand]
        private async Task Cancel()
        {
            var confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Confirm, "Attention", "Vous allez annuler la saisie en cours", confirmButtonText: "Confirmer", cancelButtonText: "Annuler", colorPalette: this.PosAppearanceConfig?.General.Palette);
            if (confirmed == true)
            {
                IsVisible = false;
                this.Callback?.Invoke(false, null);
            }
        }

        /// <summary>
        /// Sets the selected step's IsCompleted and IsValidable from its total quantity against
        /// GMinSelCount and GMaxSelCount, where a negative maximum means no limit. A non-zero
        /// ExtraUnitPrice lets the total exceed the maximum. It also sets the message explaining a
        /// failure and returns the completed flag.
        /// </summary>
        protected override bool CheckCurrentStepCompleted()
        {
            this.ValidationMessage = string.Empty;
            // The first/last flags and the message are reset before the null check, so they are
            // updated even when no step is selected.
            RefreshFirstLastFlags();

            // With no step there is nothing to block, so navigation and validation succeed.
            if (this.SelectedProductModifier == null) return true;

            int totalCount = this.SelectedProductModifier.TotalQty;
            var lang = BusinessContext.Current.CurrentLanguage;
            var modifier = this.SelectedProductModifier.ProductModifier;

            // Handles optional groups. The block below runs as well and, for the same modifier,
            // sets the final IsCompleted and IsValidable.
            if (modifier.GMinSelCount == 0)
            {
                if (modifier.GMaxSelCount < 0)
                {
                    // Aucun produit n'est requis et pas de limite
                    this.SelectedProductModifier.IsCompleted = true;
                    this.IsValidable = true;
                }
                else if (totalCount > modifier.GMaxSelCount && modifier.ExtraUnitPrice == 0)
                {
                    ValidationMessage = lang switch
                    {
                        EAppLanguage.French => $"Il faut choisir maximum {modifier.GMaxSelCount} produit(s)",
                        EAppLanguage.English => $"Please choose at most {modifier.GMaxSelCount} product(s)",
                        EAppLanguage.Espagnol => $"Debe elegir como máximo {modifier.GMaxSelCount} produit(s)",
                        EAppLanguage.Allemand => $"Bitte wählen Sie maximal {modifier.GMaxSelCount} Artikel",
                        _ => $"Please choose at most {modifier.GMaxSelCount} product(s)"
                    };
                    this.SelectedProductModifier.IsCompleted = false;
                    this.IsValidable = false;
                }
                else
                {
                    this.SelectedProductModifier.IsCompleted = true;
                    this.IsValidable = true;
                }
            }

            // Example: with minimum 1, maximum 3 and no extra price, totals 1 to 3 pass, 4 fails
            // with "at most 3", and 0 falls to the else branch.
            if (totalCount >= modifier.GMinSelCount)
            {
                if (modifier.GMaxSelCount > 0 && totalCount > modifier.GMaxSelCount && modifier.ExtraUnitPrice == 0)
                {
                    ValidationMessage = lang switch
                    {
                        EAppLanguage.French => $"Il faut choisir maximum {modifier.GMaxSelCount} produit(s)",
                        EAppLanguage.English => $"Please choose at most {modifier.GMaxSelCount} product(s)",
                        EAppLanguage.Espagnol => $"Debe elegir comme maximum {modifier.GMaxSelCount} produit(s)",
                        EAppLanguage.Allemand => $"Bitte wählen Sie maximal {modifier.GMaxSelCount} Artikel",
                        _ => $"Please choose at most {modifier.GMaxSelCount} product(s)"
                    };
                    this.SelectedProductModifier.IsCompleted = false;
                    this.IsValidable = false;
                }
                else
                {
                    this.SelectedProductModifier.IsCompleted = true;
                    this.IsValidable = true;
                }
            }
            else
            {
                // The wording follows the maximum: 1 asks for exactly the minimum, above 1 gives
                // the range, and otherwise only the minimum is stated.
                if (modifier.GMaxSelCount == 1)
                {
                    ValidationMessage = lang switch
                    {
                        EAppLanguage.French => $"Il faut choisir {modifier.GMinSelCount} produit",
                        EAppLanguage.English => $"Please choose {modifier.GMinSelCount} product",
                        EAppLanguage.Espagnol => $"Debe elegir {modifier.GMinSelCount} producto",
                        EAppLanguage.Allemand => $"Bitte wählen Sie {modifier.GMinSelCount} Artikel",
                        _ => $"Please choose {modifier.GMinSelCount} product"
                    };
                }
                else if (modifier.GMaxSelCount > 1)
                {
                    ValidationMessage = lang switch
                    {
                        EAppLanguage.French => $"Il faut choisir entre {modifier.GMinSelCount} et {modifier.GMaxSelCount} produit(s)",
                        EAppLanguage.English => $"Please choose between {modifier.GMinSelCount} and {modifier.GMaxSelCount} product(s)",
                        EAppLanguage.Espagnol => $"Debe elegir entre {modifier.GMinSelCount} y {modifier.GMaxSelCount} produit(s)",
                        EAppLanguage.Allemand => $"Bitte wählen Sie zwischen {modifier.GMinSelCount} und {modifier.GMaxSelCount} Artikel",
                        _ => $"Please choose between {modifier.GMinSelCount} and {modifier.GMaxSelCount} product(s)"
                    };
                }
                else
                {
                    ValidationMessage = lang switch
                    {
                        EAppLanguage.French => $"Il faut choisir minimum {modifier.GMinSelCount} produit(s)",
                        EAppLanguage.English => $"Please choose at least {modifier.GMinSelCount} product(s)",
                        EAppLanguage.Espagnol => $"Debe elegir al menos {modifier.GMinSelCount} producto(s)",
                        EAppLanguage.Allemand => $"Bitte wählen Sie mindestens {modifier.GMinSelCount} Artikel",
                        _ => $"Please choose at least {modifier.GMinSelCount} product(s)"
                    };
                }
                this.SelectedProductModifier.IsCompleted = false;
                this.IsValidable = false;
            }

            // The step indicator colours depend on IsCompleted, so they are refreshed after every
            // evaluation.
            UpdateStepIndicatorVisualState(SelectedProductModifier);
            return this.SelectedProductModifier.IsCompleted;
        }

        /// <summary>
        /// Used for products that need adjectives. It checks stock, opens the adjective overlay,
        /// and on confirmation stores the returned info on the item and adds one unit through
        /// PlusQty. Cancelling the dialog leaves the item unchanged.
        /// </summary>
        private async Task OpenAdjectiveDialogForModifierItem(PosModifierSalesOrderDetailModel item)
        {
            // Stock is consumed per parent unit, so the check multiplies by the parent line's
            // quantity, which defaults to 1 when there is no model.
            decimal qty = this.ModifierModel != null ? (decimal)this.ModifierModel.Qty : 1m;
            if (!(this.ViewModelService.UserService.GetCurrentUser()?.IgnoreOutOfStockAction == true))
            {
                // Blocks only stock-bound products whose action is NoSold. Example: 3 remaining, 1
                // already chosen and a parent quantity of 2 give 3 - (2 × 2) = -1, which shows the
                // toast and opens no dialog.
                if (item.Product.IsStockBinding 
                    && item.RemainingQty != null 
                    && item.RemainingQty - (decimal)((item.Qty + 1) * (double)qty) < 0
                    && item.OutOfStockAction != null && item.OutOfStockAction == OutOfStockActionObject.NoSold.Code)
                {
                    _ = this.ViewModelService.ShowToastAsync("Attention aucun stock disponible");
                    return;
                }
            }
            // Without earlier info, the dialog starts from a one-unit line at the item's price
            // that is forced to be a new detail.
            var baseAddInfo = item.AddInfo ?? new AddSalesOrderDetailInfo
            {
                ProductId = item.Product.ProductId,
                Qty = 1,
                UnitPrice = item.UnitPrice,
                ForceNewSalesOrderDetail = true
            };

            var result = await this.ViewModelService.ShowPosDetailAdjectiveOverlayAsync(
                this.PosContext, this.PosAppearanceConfig, baseAddInfo, item.Product);
            var (confirmed, newAddInfo) = result;

            if (confirmed && newAddInfo != null)
            {
                item.AddInfo = newAddInfo;
                // An item that needs details is held as a single unit carrying one set of
                // adjectives, selected under the same step rules as "+".
                PlusQty(item);
                RefreshPreviousSelectionsText();
            }
        }

        /// <summary>
        /// Tap behaviour: an item that already has units loses one; an item at zero either opens
        /// the adjective dialog, when any adjective is required, or gains one unit.
        /// </summary>
        private void ItemClickQty(PosModifierSalesOrderDetailModel item)
        {
            if (item == null)
                return;

            if (SelectedProductModifier == null)
                return;

            // Si le produit requiert des adjectifs: clic -> dialogue adjectifs (ajout +1)
            if (item.Product.IsAdjectiveRequired || item.Product.IsAdjective2Required || item.Product.IsAdjective3Required)
            {
                // Removing one unit does not reopen the dialog, so adjectives are only asked for
                // when going from zero to one.
                if (item.Qty > 0)
                {
                    MinusQty(item);
                    return;
                }
                FireAndForget.Forget(OpenAdjectiveDialogForModifierItem(item));
                return;
            }
            else if (item.Qty > 0)
            {
                MinusQty(item);
                return;
            }

            PlusQty(item);
        }

        /// <summary>
        /// Adds one unit while enforcing, in order, the stock rule, single choice for radio steps,
        /// then the per-product and group maximums for checkbox steps. Afterwards it re-validates,
        /// recomputes totals and refreshes stock badges.
        /// </summary>
        private void PlusQty(PosModifierSalesOrderDetailModel item)
        {
            if (item == null)
                return;

            if (SelectedProductModifier == null)
                return;

            ValidationMessage = string.Empty;

            var user = this.ViewModelService.UserService.GetCurrentUser();
            // Users with IgnoreOutOfStockAction skip the stock check entirely.
            bool ignoreStock = user?.IgnoreOutOfStockAction == true;
            decimal qty = this.ModifierModel != null ? (decimal)this.ModifierModel.Qty : 1m; // valeur par défaut 1
            if (!ignoreStock)
            {
                // Same rule as in the adjective path: remaining stock minus (current qty + 1) ×
                // parent qty must not go below zero for NoSold products.
                if (item.Product.IsStockBinding 
                    && item.RemainingQty != null 
                    && item.RemainingQty - (decimal)((item.Qty + 1) * (double)qty) < 0
                    && item.OutOfStockAction != null && item.OutOfStockAction == OutOfStockActionObject.NoSold.Code)
                {
                    ViewModelService.ShowToastAsync("Attention aucun stock disponible");
                    return;
                }
            }

            // Radio steps clear every item, including this one, so the tapped item always ends
            // with exactly one unit.
            if (SelectedProductModifier.IsRadio)
            {
                // Un seul pour un radio button
                foreach (var it in SelectedProductModifier.ModifierSalesOrderDetailModels)
                {
                    it.Qty = 0;
                    it.DiscountValue = 0;
                    UpdateItemVisualState(it, false);
                }

                item.Qty += 1;
                var pm = SelectedProductModifier.ProductModifier;
                // When a surcharge applies and the step total exceeds IncludingQty, the item's
                // unit price is replaced with the extra price. On radio steps this happens instead
                // of adding to DiscountValue.
                if (pm.ExtraUnitPrice != 0 && pm.IncludingQty != 0 && SelectedProductModifier.TotalQty > pm.IncludingQty)
                {
                    item.UnitPrice = pm.ExtraUnitPrice;
                }

                UpdateItemVisualState(item, true);

                CheckCurrentStepCompleted();
                UpdateTotalPrice();
                RefreshStocks();
                // Returns before the summary refresh that the checkbox path performs.
                return;
            }

            // Ajout dans checkbox
            // 1ère barrière: max par produit (SelectedProductModifier.ProductModifier.IMaxSelCount)
            if (SelectedProductModifier.ProductModifier.IMaxSelCount < 0
                || item.Qty < SelectedProductModifier.ProductModifier.IMaxSelCount)
            {
                // 2ème barrière: max du groupe (GMaxSelCount)
                if (SelectedProductModifier.ProductModifier.GMaxSelCount < 0
                    || SelectedProductModifier.TotalQty < SelectedProductModifier.ProductModifier.GMaxSelCount)
                {
                    item.Qty += 1;
                    var pm = SelectedProductModifier.ProductModifier;
                    // The step total includes the unit just added. Example: with IncludingQty 2
                    // and ExtraUnitPrice 1.50, the third unit in the group adds 1.50 to this
                    // item's DiscountValue, and the first two add nothing.
                    if (pm.ExtraUnitPrice != 0 && pm.IncludingQty != 0 && SelectedProductModifier.TotalQty > pm.IncludingQty)
                    {
                        item.DiscountValue += pm.ExtraUnitPrice;
                    }

                    UpdateItemVisualState(item, true);
                }
                else
                {
                    string msg = BusinessContext.Current.CurrentLanguage switch
                    {
                        EAppLanguage.French => "Sélection maximum atteinte",
                        EAppLanguage.English => "Maximum selection reached",
                        EAppLanguage.Espagnol => "Sélection maximale atteinte",
                        EAppLanguage.Allemand => "Maximale Auswahl erreicht",
                        _ => "Maximum selection reached"
                    };
                    // The message is set here, but CheckCurrentStepCompleted below clears
                    // ValidationMessage on entry before its own checks.
                    ValidationMessage = msg;
                }
            }
            else
            {
                string msg2 = BusinessContext.Current.CurrentLanguage switch
                {
                    EAppLanguage.French => "Maximum par produit atteint",
                    EAppLanguage.English => "Maximum per product reached",
                    EAppLanguage.Espagnol => "Maximum par produit atteint",
                    EAppLanguage.Allemand => "Maximum pro Produkt erreicht",
                    _ => "Maximum per product reached"
                };
                ValidationMessage = msg2;
            }

            CheckCurrentStepCompleted();
            UpdateTotalPrice();
            RefreshStocks();
            RefreshPreviousSelectionsText();
        }

        /// <summary>
        /// Removes one unit, clamping at zero, and gives back one surcharge when the step has one.
        /// Removing from an item at zero changes no price values but still re-runs validation,
        /// totals, stock and summary.
        /// </summary>
        private void MinusQty(PosModifierSalesOrderDetailModel item)
        {
            if (item == null)
                return;

            ValidationMessage = string.Empty;
            bool hadQty = item.Qty > 0;
            item.Qty -= 1;
            if (item.Qty < 0)
                item.Qty = 0;

            // Ajustement DiscountValue pour le minus
            if (SelectedProductModifier != null && hadQty)
            {
                var pm = SelectedProductModifier.ProductModifier;
                if (pm.ExtraUnitPrice != 0 && pm.IncludingQty != 0)
                {
                    if (pm.ExtraUnitPrice > 0)
                    {
                        // If this item held no surcharge, the one is taken from the first item
                        // still holding one. Example: with an extra price of 1.50, A at 0 and B at
                        // 1.50, removing from A leaves both at 0. A itself is skipped, being
                        // negative at that point.
                        item.DiscountValue -= pm.ExtraUnitPrice;
                        if (item.DiscountValue < 0)
                        {
                            foreach (var it in SelectedProductModifier.ModifierSalesOrderDetailModels)
                            {
                                if (it.DiscountValue >= pm.ExtraUnitPrice)
                                {
                                    it.DiscountValue -= pm.ExtraUnitPrice;
                                    break;
                                }
                            }
                            item.DiscountValue = 0;
                        }
                    }
                    else
                    {
                        // Mirror case for a negative extra price: the signs are reversed, and an
                        // item whose value is at or below the extra price is moved toward zero
                        // instead.
                        item.DiscountValue -= pm.ExtraUnitPrice;
                        if (item.DiscountValue > 0)
                        {
                            foreach (var it in SelectedProductModifier.ModifierSalesOrderDetailModels)
                            {
                                if (it.DiscountValue <= pm.ExtraUnitPrice)
                                {
                                    it.DiscountValue -= pm.ExtraUnitPrice;
                                    break;
                                }
                            }
                            item.DiscountValue = 0;
                        }
                    }
                }
            }

            // Colours follow whether any units remain, so an item dropping to zero returns to the
            // unselected look.
            UpdateItemVisualState(item, item.Qty > 0);

            CheckCurrentStepCompleted();
            UpdateTotalPrice();
            RefreshStocks();
            RefreshPreviousSelectionsText();
        }

        /// <summary>
        /// Asks the model to recompute its own total and adds the parent formula total when
        /// present. Nothing changes without a model.
        /// </summary>
        private void UpdateTotalPrice()
        {
            if(this.ModifierModel != null)
            {
                this.ModifierModel.RefreshTotalPrice();
                this.TotalPrice = this._ParentFormulaTotal.HasValue
                    ? this._ParentFormulaTotal.Value + this.ModifierModel.TotalPrice
                    : this.ModifierModel.TotalPrice;
            }
        }

        /// <summary>
        /// Updates stock badges for the selected step's stock-bound items. Product data for the
        /// step's page is fetched on a worker thread, and the item models are changed only on the
        /// main thread.
        /// </summary>
        public void RefreshStocks()
        {
            if(this.SelectedProductModifier != null && this.ModifierModel != null)
            {
                // The step is captured now, so the update still targets this step if the selection
                // changes before the background fetch finishes.
                var pmm = this.SelectedProductModifier;

                System.Threading.Tasks.Task.Run(() => {
                        var pis = this.ViewModelService.ProductItemService.GetProductItemsById(pmm.ProductModifier.PageId);
                        double parentQty = this.ModifierModel.Qty;

                        MainThread.BeginInvokeOnMainThread(() => {
                            // Page entries without a product are skipped; items are matched by
                            // product id.
                            foreach (var pi in pis.Where(it => it.ProductId != null).OrderBy(it => it.OrderingIndex))
                            {
                                Guid productId;
                                {
                                    productId = (Guid)pi.ProductId;
                                    var msodm = pmm.ModifierSalesOrderDetailModels.FirstOrDefault(it => it.Product.ProductId == productId);
                                    if (msodm != null)
                                    {
                                        // Soit le produit est stock binding
                                        if (msodm.Product.IsStockBinding)
                                        {
                                            msodm.PendingOrdersQty = pi.PendingOrdersQty;
                                            double otherQty = 0;
                                            // Counts units of this product chosen in every step,
                                            // including the current one, scaled by the parent
                                            // quantity. Example: 1 unit in one step and 2 in
                                            // another with a parent quantity of 2 gives 6, which
                                            // is added to the pending quantity.
                                            foreach (var otherModifier in this.ModifierModel.ProductModifierModels)
                                            {
                                                foreach (var otherItem in otherModifier.ModifierSalesOrderDetailModels)
                                                {
                                                    if (otherItem.Product.ProductId == productId)
                                                    {
                                                        otherQty += otherItem.Qty * parentQty;
                                                    }
                                                }
                                            }
                                            if (otherQty != 0) msodm.PendingOrdersQty = (msodm.PendingOrdersQty ?? 0) + (decimal)otherQty;
                                            msodm.QtyInStock = pi.QtyInStock;
                                            msodm.OutOfStockAction = pi.OutOfStockAction;
                                            var showOrderedStock = this.ViewModelService.SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions.ShowStockOrderedProduct;
                                            if (msodm.PendingOrdersQty != null && msodm.PendingOrdersQty != 0 && showOrderedStock)
                                            {
                                                // With pending orders and the ordering option on,
                                                // the badge reads "pending/remaining" as whole
                                                // numbers, for example "6/12"; otherwise it shows
                                                // only the remaining quantity. With no remaining
                                                // quantity the badge is empty.
                                                msodm.TopLeft = msodm.RemainingQty == null ? null : string.Format("{0:0}/{1:0}", msodm.PendingOrdersQty, msodm.RemainingQty.Value);
                                            }
                                            else
                                            {
                                                msodm.TopLeft = msodm.RemainingQty == null ? null : string.Format("{0:0}", msodm.RemainingQty.Value);
                                            }
                                        }
                                    }
                                }
                            }
                        });
                    });

            }
        }

        /// <summary>
        /// Copies step indicator styling from the config onto a step, setting only values that are
        /// present and non-empty so the model's defaults survive a partial config.
        /// </summary>
        private void FillProductModifierModel(PosProductModifierModel model, Brimera.Objects.Pos.PosAppearanceConfig config)
        {
            if (config?.ProductModifier?.StepIndicator?.Border != null)
            {
                if (!string.IsNullOrEmpty(config.ProductModifier.StepIndicator.Border.BorderColor))
                    model.BorderColor = config.ProductModifier.StepIndicator.Border.BorderColor;
                if (config.ProductModifier.StepIndicator.Border.BorderWidth != null)
                    model.BorderWidth = config.ProductModifier.StepIndicator.Border.BorderWidth.Value;
                if (!string.IsNullOrEmpty(config.ProductModifier.StepIndicator.Border.CornerRadius))
                    model.CornerRadius = config.ProductModifier.StepIndicator.Border.CornerRadius;
                if (!string.IsNullOrEmpty(config.ProductModifier.StepIndicator.Border.Margin))
                    model.Margin = config.ProductModifier.StepIndicator.Border.Margin;
                if (!string.IsNullOrEmpty(config.ProductModifier.StepIndicator.Border.BackColor))
                    model.BackgroundColor = config.ProductModifier.StepIndicator.Border.BackColor;
                if (config.ProductModifier.StepIndicator.Border.Width != null)
                    model.Width = config.ProductModifier.StepIndicator.Border.Width.Value;
                if (config.ProductModifier.StepIndicator.Border.Height != null)
                    model.Height = config.ProductModifier.StepIndicator.Border.Height.Value;
            }
            if (config?.ProductModifier?.StepIndicator?.Text != null)
            {
                // A missing font size keeps the model's current size.
                model.FontSize = config.ProductModifier.StepIndicator.Text.FontSize != null ? config.ProductModifier.StepIndicator.Text.FontSize.Value : model.FontSize;
                if (!string.IsNullOrEmpty(config.ProductModifier.StepIndicator.Text.ForeColor))
                    model.TextColor = config.ProductModifier.StepIndicator.Text.ForeColor;
            }
            if (config?.ProductModifier?.StepIndicatorLabel != null)
            {
                model.TitleFontSize = config.ProductModifier.StepIndicatorLabel.FontSize != null ? config.ProductModifier.StepIndicatorLabel.FontSize.Value : model.TitleFontSize;
            }
            // The palette colours are copied even if individual entries are null, so they replace
            // the step's previous palette values.
            if (config?.General?.Palette != null)
            {
                model.OnSurfaceColor = config.General.Palette.OnSurface;
                model.OnPrimaryColor = config.General.Palette.OnPrimary;
                model.PrimaryColor = config.General.Palette.Primary;
            }
        }
        /// <summary>
        /// Applies item button styling. Heights default to 100, and the caption and product font
        /// sizes default to 12 and 14 but share one configured value. Without price text config,
        /// the price font is reset to 12, regular.
        /// </summary>
        private void FillModifierItemModel(PosModifierSalesOrderDetailModel model, Brimera.Objects.Pos.PosAppearanceConfig config)
        {
            // Toujours affecter PosAppearanceConfig pour que les templates du modal
            // (ICounterView caption "votre choix <Profil>", etc.) voient la config,
            // même si aucune custom business n'est respectée.
            model.PosAppearanceConfig = config;
            if (config?.ProductModifier?.ProductItemButton?.Border != null)
            {
                if (!string.IsNullOrEmpty(config.ProductModifier.ProductItemButton.Border.BackColor))
                    model.BackgroundColor = config.ProductModifier.ProductItemButton.Border.BackColor;
                if (!string.IsNullOrEmpty(config.ProductModifier.ProductItemButton.Border.BorderColor))
                    model.BorderColor = config.ProductModifier.ProductItemButton.Border.BorderColor;
                if (config.ProductModifier.ProductItemButton.Border.BorderWidth != null)
                    model.BorderWidth = config.ProductModifier.ProductItemButton.Border.BorderWidth.Value;
                if (!string.IsNullOrEmpty(config.ProductModifier.ProductItemButton.Border.CornerRadius))
                    model.CornerRadius = config.ProductModifier.ProductItemButton.Border.CornerRadius;
                if (!string.IsNullOrEmpty(config.ProductModifier.ProductItemButton.Border.Margin))
                    model.Margin = config.ProductModifier.ProductItemButton.Border.Margin;
                model.ItemHeightRequest = config.ProductModifier.ProductItemButton.Border.Height ?? 100;
                model.ImageHeight = config.ProductModifier.ProductItemButton.Image?.Height ?? 100;
            }
            if (config?.ProductModifier?.ProductItemButton?.Text != null)
            {
                model.FontSize = config.ProductModifier.ProductItemButton.Text.FontSize ?? 12;
                model.ProductFontSize = config.ProductModifier.ProductItemButton.Text.FontSize ?? 14;
                model.ProductFontAttributes = config.ProductModifier.ProductItemButton.Text.FontAttributes ?? Brimera.Objects.UIConfig.EUIFontAttributes.None;
                if (!string.IsNullOrEmpty(config.ProductModifier.ProductItemButton.Text.ForeColor))
                    model.TextColor = config.ProductModifier.ProductItemButton.Text.ForeColor;
            }
            if (config?.ProductModifier?.ProductItemPriceText != null)
            {
                model.PriceFontSize = config.ProductModifier.ProductItemPriceText.FontSize ?? 12;
                model.PriceFontAttributes = config.ProductModifier.ProductItemPriceText.FontAttributes ?? Brimera.Objects.UIConfig.EUIFontAttributes.None;
            }
            else
            {
                model.PriceFontSize = 12;
                model.PriceFontAttributes = Brimera.Objects.UIConfig.EUIFontAttributes.None;
            }
        }

        /// <summary>
        /// Restaure les sélections depuis un AddSalesOrderDetailInfo (utilisé en mode modification)
        /// </summary>
        private void RestoreInitialSelections(PosSalesOrderDetailWithModifierModel modifierModel, AddSalesOrderDetailInfo addInfo)
        {
            // Le qty dans les détails enfants = parentQty * childQty
            // Pour normaliser childQty, on divise par le parentQty
            double parentQty = addInfo.Qty > 0 ? addInfo.Qty : 1;

            // Pour chaque détail enfant identifié par LevelInSet
            foreach (var detail in addInfo.Details)
            {
                // Details without a level, for a level with no step, or for a product the step
                // does not offer are skipped. A later detail for the same item overwrites an
                // earlier one rather than adding to it.
                if (!detail.LevelInSet.HasValue) continue;

                // Trouver le ProductModifierModel du niveau correspondant
                var productModifier = modifierModel.ProductModifierModels
                    .FirstOrDefault(m => m.Index == detail.LevelInSet.Value);
                if (productModifier == null) continue;

                // Trouver l'item correspondant au produit
                var item = productModifier.ModifierSalesOrderDetailModels
                    .FirstOrDefault(i => i.Product?.ProductId == detail.ProductId);
                if (item == null) continue;

                // Restaurer les valeurs (normalisées par le parentQty)
                item.Qty = (int)System.Math.Round(detail.Qty / parentQty, 0, MidpointRounding.AwayFromZero);
                item.UnitPrice = detail.UnitPrice;
                // The surcharge is also stored per parent unit, so 3.00 under a parent quantity of
                // 2 becomes 1.50.
                item.DiscountValue = detail.DiscountValue / (decimal)parentQty;
                // Keeping the whole detail lets adjectives appear in the summary and be reused as
                // the start of the adjective dialog.
                item.AddInfo = detail; // Préserver les métadonnées (Adjective, etc.)
            }

            // Mettre à jour l'affichage visuel de tous les items
            foreach (var item in this.CurrentModifierItems)
            {
                // At this point CurrentModifierItems still holds the first step's items, so only
                // those are restyled here.
                UpdateItemVisualState(item, item.Qty > 0);
            }

            // Re-évaluer IsCompleted de chaque modifier pour permettre la navigation
            foreach (var productModifier in modifierModel.ProductModifierModels)
            {
                // Applies the same completion rules as CheckCurrentStepCompleted to every step,
                // without producing messages.
                int totalCount = productModifier.TotalQty;
                var modifier = productModifier.ProductModifier;
                bool isCompleted = false;

                if (modifier.GMinSelCount == 0)
                {
                    if (modifier.GMaxSelCount < 0)
                    {
                        isCompleted = true;
                    }
                    else if (totalCount <= modifier.GMaxSelCount || modifier.ExtraUnitPrice != 0)
                    {
                        isCompleted = true;
                    }
                }
                if (totalCount >= modifier.GMinSelCount)
                {
                    if (modifier.GMaxSelCount > 0 && totalCount > modifier.GMaxSelCount && modifier.ExtraUnitPrice == 0)
                    {
                        isCompleted = false;
                    }
                    else
                    {
                        isCompleted = true;
                    }
                }
                else
                {
                    isCompleted = false;
                }

                productModifier.IsCompleted = isCompleted;
                UpdateStepIndicatorVisualState(productModifier);
            }

            // The overlay counts as validable only when every step passes.
            this.IsValidable = modifierModel.ProductModifierModels.All(m => m.IsCompleted);
            modifierModel.RefreshTotalPrice();
            this.TotalPrice = this._ParentFormulaTotal.HasValue
                ? this._ParentFormulaTotal.Value + modifierModel.TotalPrice
                : modifierModel.TotalPrice;
            RefreshPreviousSelectionsText();

            // Re-applying the current step rebuilds its item list, step flags, step number,
            // summary and validation.
            if (this.SelectedProductModifier != null)
                ApplySelectedModifier(this.SelectedProductModifier);
        }

        /// <summary>
        /// Sets the colours for a selected or unselected item. The accent is the plus/minus button
        /// back colour, falling back to the palette primary and then to a fixed blue. Nothing
        /// happens without a General config section.
        /// </summary>
        private void UpdateItemVisualState(PosModifierSalesOrderDetailModel item, bool isSelected)
        {
            if (item == null || PosAppearanceConfig?.General == null) return;

            string primaryColor = PosAppearanceConfig.General.Palette?.Primary ?? "#2196F3";
            var plusMinusBorderBackColor = PosAppearanceConfig.ProductModifier?.PlusMinusQuantityButton?.Border?.BackColor;
            string selectedBgColor = !string.IsNullOrWhiteSpace(plusMinusBorderBackColor) ? plusMinusBorderBackColor : primaryColor;
            string surfaceColor = PosAppearanceConfig.General.Palette?.Surface ?? "#FFFFFF";
            string onSurfaceColor = PosAppearanceConfig.General.Palette?.OnSurface ?? "#1A1A1A";

            item.IsSelected = isSelected;
            if (isSelected)
            {
                item.BackgroundColor = surfaceColor;
                item.BorderColor = selectedBgColor;
                item.BorderWidth = 2;
                item.TextColor = onSurfaceColor;
                item.PriceTextColor = selectedBgColor;
                item.SelectedBackgroundColor = selectedBgColor;
                item.CheckboxBackgroundColor = selectedBgColor;
            }
            else
            {
                item.BackgroundColor = surfaceColor;
                string hexClean = onSurfaceColor.TrimStart('#');
                // Unselected items get a lighter border: "60" is appended to a six-digit onSurface
                // colour, so "#1A1A1A" becomes "#1A1A1A60". Any other length is used as is.
                item.BorderColor = hexClean.Length == 6 ? "#" + hexClean + "60" : onSurfaceColor;
                item.BorderWidth = 1;
                item.TextColor = onSurfaceColor;
                item.PriceTextColor = selectedBgColor;
                item.SelectedBackgroundColor = "Transparent";
                item.CheckboxBackgroundColor = "Transparent";
            }
        }

        /// <summary>
        /// A step counts as active when it is selected or completed. The base helper picks the
        /// colours from the step indicator config with palette fallbacks and writes them back
        /// through the setter delegate.
        /// </summary>
        private void UpdateStepIndicatorVisualState(PosProductModifierModel modifier)
        {
            if (modifier == null || PosAppearanceConfig == null) return;

            bool isActive = modifier.IsSelected || modifier.IsCompleted;
            ApplyStepIndicatorVisualState(isActive,
                (bg, border, text) => { modifier.BackgroundColor = bg; modifier.BorderColor = border; modifier.TextColor = text; },
                PosAppearanceConfig.ProductModifier?.StepIndicator?.Border?.BackColor,
                PosAppearanceConfig.ProductModifier?.StepIndicator?.Border?.BorderColor,
                PosAppearanceConfig.ProductModifier?.StepIndicator?.Text?.ForeColor,
                PosAppearanceConfig.General?.Palette?.Primary,
                PosAppearanceConfig.General?.Palette?.OnPrimary,
                PosAppearanceConfig.General?.Palette?.OnSurface);
        }
    }
}
