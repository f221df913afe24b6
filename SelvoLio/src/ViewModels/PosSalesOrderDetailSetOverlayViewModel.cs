/*
 * A view model that guides the cashier through the steps of a set product and returns the chosen
 * items as order-line requests. On construction, InitializeState builds one step per product page
 * of the set from configuration, selects the first step and, when editing an existing line,
 * restores its earlier details. Each item touch, removal or quantity entry changes item
 * quantities. It then runs CheckCurrentStepCompleted, RefreshTotalPrice and
 * RefreshPreviousSelectionsText in that order, so step flags, price and summary stay in step with
 * each other. Valid checks every step's limits and hands BuildDetails output to the callback with
 * true; Cancel and Close hand it false and null. IsMultiChoice decides whether one unit's picks
 * are scaled by the main quantity or every unit is picked separately.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using SelvoLio.Models;
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.Pos;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;

namespace SelvoLio.ViewModels
{
    public partial class PosSalesOrderDetailSetOverlayViewModel : StepFlowOverlayBaseViewModel
    {
        /// <summary>
        /// Quantité du produit principal saisi avec la composition (vendue à l'unité à la caisse).
        /// Servi par l'appelant à la restauration : c'est la source UNIQUE, ramenée systématiquement.
        /// </summary>
        public double MainQty => _MainQty;
        /// <summary>
        /// Produit de la composition. Sert au rendu du panneau de résumé : le menu KDS est
        /// rendu HORS de cette vue, l'appelant n'en voit pas les frames.
        /// </summary>
        public Product SetProduct => _SetProduct;
        /// <summary>
        /// Vrai si l'utilisateur a effectivement configuré la composition dans cette vue. Sert à savoir si
        /// un changement de capacité est à reporter sur les détails configurés.
        /// </summary>
        public bool IsDirty { get; private set; }
        /// <summary>
        /// Rebinds the session delegates after construction, for example when the single-argument
        /// constructor was used. _DeleteCallback drives CanDelete, _AddUnit drives CanPlus and
        /// PlusFormula, _CanChangeQty feeds CanChangeQty, and _CheckStock gates PlusFormula.
        /// </summary>
        public void AttachSession(
            Action<bool, List<AddSalesOrderDetailInfo>> callback,
            Action deleteCallback,
            Action addUnit,
            bool canChangeQty,
            Func<double, Task<bool>> checkStock)
        {
            _Callback = callback;
            _DeleteCallback = deleteCallback;
            _AddUnit = addUnit;
            _CanChangeQty = canChangeQty;
            _CheckStock = checkStock;
        }

        /// <summary>
        /// La ligne « principe » peut être retirée : le parent est reconstruit sans elle.
        /// </summary>
        public bool CanDelete => _DeleteCallback != null;

        /// <summary>
        /// Une entrée libre ne modifie pas la formule. Pour une formule stockée, seule une quantité entière
        /// par unité reste normalisable.
        /// </summary>
        public bool CanChangeQty => _CanChangeQty && _MainQty == Math.Floor(_MainQty);

        /// <summary>
        /// Le moins sait retirer la dernière unité même lorsque la formule ne peut pas descendre sous une.
        /// </summary>
        public bool CanMinus => CanDelete || (CanChangeQty && _MainQty > 1);

        /// <summary>
        /// Le plus sait dupliquer une entrée libre sans réinterpréter la quantité comme composition de magasin.
        /// </summary>
        public bool CanPlus => _AddUnit != null || CanChangeQty;
        /// <summary>
        /// Recomputed from each step's live limits through IsStepSatisfied, unlike IsAllCompleted,
        /// which reads the cached IsCompleted flags.
        /// </summary>
        public bool IsComplete => Steps.All(IsStepSatisfied);

        /// <summary>
        /// A step passes when its total reaches the minimum and, unless the maximum is zero or
        /// below (no limit), does not exceed it. With min 1 and max 2, totals 1 and 2 pass while 0
        /// and 3 fail.
        /// </summary>
        private static bool IsStepSatisfied(PosSetStepModel step)
            => step.TotalQty >= step.GMinSelCount
               && (step.GMaxSelCount <= 0 || step.TotalQty <= step.GMaxSelCount);
        /// <summary>
        /// Uses the same test as IsComplete, so the progress count and final validation always
        /// agree.
        /// </summary>
        public int CompletedStepCount => Steps.Count(IsStepSatisfied);
        public int StepCount => Steps.Count;
        /// <summary>
        /// An item's own Level override wins; otherwise the level comes from the step's product
        /// page through GetElementLevel.
        /// </summary>
        public int ElementLevel(PosSetStepModel step, PosSetProductItemModel item)
            => item.Level ?? GetElementLevel(step);

        /// <summary>
        /// Vrai si la quantité du produit principal de la composition dépasse 1 : chaque sélection est
        /// alors comptée à la quantité de la sélection (modèle 2025) et plusieurs produits peuvent être
        /// retenus au sein d'une même étape.
        /// </summary>
        public bool IsMultiChoice { get; private set; }

        /// <summary>
        /// Vrai si la niveaux sont gérés — le fastfood. En magasin la saisie reste à plat.
        /// </summary>
        public bool IsLevelSales => PosContext?.OpSalesOrder?.SalesOrder.IsLevelSales ?? false;
        #region Appearance Properties (merged from PosAppearanceConfig)
        /// <summary>
        /// The close button comes from the general appearance section, not the product-set section.
        /// </summary>
        public override UIImageButtonConfig CloseButtonConfig => PosAppearanceConfig?.General?.CloseButton;
        /// <summary>
        /// The product-set column count falls back to the general column count, then to 3.
        /// </summary>
        public int ProductColumns => PosAppearanceConfig?.ProductSet?.ProductColumns ?? PosAppearanceConfig?.General?.ProductColumns ?? 3;
        public double ItemSpacing => PosAppearanceConfig?.ProductSet?.ItemSpacing ?? 8;
        #endregion
        #region Auto-advance Properties (merged from PosAppearanceConfig)
        /// <summary>
        /// Auto-advance is on by default with a 300 ms delay when the appearance config leaves
        /// these values out; the two overrides below feed the base class and CanAutoAdvance.
        /// </summary>
        private bool IsProductSetAutoAdvanceEnabled => PosAppearanceConfig?.ProductSet?.IsAutoAdvanceEnabled ?? true;
        private int ProductSetAutoAdvanceDelayMs => PosAppearanceConfig?.ProductSet?.AutoAdvanceDelayMs ?? 300;
        protected override bool GetAutoAdvanceEnabled() => IsProductSetAutoAdvanceEnabled;
        protected override int GetAutoAdvanceDelayMs() => ProductSetAutoAdvanceDelayMs;
        #endregion

        /// <summary>
        /// Steps keep the order of the set pages' Index, since BuildSetSteps sorts the pages before
        /// building them.
        /// </summary>
        [ObservableProperty] private ObservableCollection<PosSetStepModel> _Steps = new();
        /// <summary>
        /// Assigning this runs OnSelectedStepChanged, which reloads CurrentStepItems and the step
        /// highlight.
        /// </summary>
        [ObservableProperty] private PosSetStepModel _SelectedStep;
        /// <summary>
        /// Holds the item models of the selected step itself, so quantity changes made here show up
        /// in the step totals.
        /// </summary>
        [ObservableProperty] private ObservableCollection<PosSetProductItemModel> _CurrentStepItems = new();
        /// <summary>
        /// Written only by RefreshTotalPrice; ShowProductModifier also reads it to work out the
        /// formula total passed to the modifier overlay.
        /// </summary>
        [ObservableProperty] private decimal _TotalPrice;

        /// <summary>
        /// Stamped as ParentSalesOrderDetailId on every element that CreateElementInfo builds.
        /// </summary>
        private Guid _ParentSalesOrderDetailId;
        /// <summary>
        /// Quantity of the formula. In single choice, BuildDetails multiplies each pick by it and
        /// RestoreInitialSelections divides by it.
        /// </summary>
        private double _MainQty;
        /// <summary>
        /// Selects the set price in RefreshTotalPrice and is the default PriceType for built
        /// elements.
        /// </summary>
        private int _PriceIndex;
        /// <summary>
        /// Fallback level when a step's product page is not found, and the level given to the
        /// modifier overlay's request.
        /// </summary>
        private int _ParentLevel;
        private Action<bool, List<AddSalesOrderDetailInfo>> _Callback;

        /// <summary>
        /// When true, initial details are not restored, though CreateElementInfo still looks in
        /// them for prices.
        /// </summary>
        private bool _IsNew;
        /// <summary>
        /// Searched by CreateElementInfo to carry over price, tax, discount and detail type of the
        /// lines being edited.
        /// </summary>
        private List<AddSalesOrderDetailInfo> _InitialDetails;
        private Product _SetProduct;
        private Action _DeleteCallback;
        /// <summary>
        /// Defaults to true, so quantity changes are allowed unless AttachSession passes false.
        /// </summary>
        private bool _CanChangeQty = true;
        private Action _AddUnit;
        private Func<double, Task<bool>> _CheckStock;

        /// <summary>
        /// La formule peut être vendue à la quantité, mais ses étapes ne deviennent multi-sélection que si
        /// la source l'a déjà demandé par le configurateur.
        /// </summary>
        private bool _AllowsMultiChoice;

        /// <summary>
        /// Builds no steps; a caller using this constructor must supply state and session delegates
        /// separately.
        /// </summary>
        public PosSalesOrderDetailSetOverlayViewModel(
            SelvoLio.Views.ViewModelService viewModelService)
            : base(viewModelService)
        {
        }

        /// <summary>
        /// Stores all inputs before calling InitializeState, because step building reads
        /// PosAppearanceConfig, _MainQty and _PriceIndex, and restoring reads _InitialDetails and
        /// _IsNew.
        /// </summary>
        public PosSalesOrderDetailSetOverlayViewModel(
            SelvoLio.Views.ViewModelService viewModelService,
            SelvoLio.Models.PosContext posContext,
            PosAppearanceConfig posAppearanceConfig,
            Product setProduct,
            Guid parentSalesOrderDetailId,
            double mainQty,
            int priceIndex,
            bool isNew,
            List<AddSalesOrderDetailInfo> initialDetails,
            Action<bool, List<AddSalesOrderDetailInfo>> callback,
            Action deleteCallback,
            int parentLevel = 0)
            : this(viewModelService)
        {
            _DeleteCallback = deleteCallback;
            this.PosContext = posContext;
            this.PosAppearanceConfig = posAppearanceConfig;
            _SetProduct = setProduct;
            _ParentSalesOrderDetailId = parentSalesOrderDetailId;
            _MainQty = mainQty;
            _PriceIndex = priceIndex;
            _ParentLevel = parentLevel;
            _Callback = callback;
            _IsNew = isNew;
            _InitialDetails = initialDetails;
            // Must stay last: every field above is read while building and restoring the steps.
            this.InitializeState();
        }

        /// <summary>
        /// Without a set product nothing is built, so Steps stays empty and the name is not set.
        /// </summary>
        private void InitializeState()
        {
            if (_SetProduct == null)
                return;
            string defaultName = _SetProduct.Name ?? string.Empty;
            // The translation key is the external reference, or the product name when there is
            // none.
            this.ProductName = ProductTranslationService.GetTranslatedName(_SetProduct.ExternalRef ?? defaultName, defaultName);

            Steps.Clear();
            // BuildSetSteps also sets _AllowsMultiChoice and IsMultiChoice, which step limits and
            // restoring below depend on.
            var steps = this.BuildSetSteps(_SetProduct);
            foreach (var step in steps)
            {
                // Each step and item gets this view model's commands, so taps go to SelectStep and
                // ItemTouch.
                step.SelectStepCommand = SelectStepCommand;
                foreach (var item in step.Items)
                {
                    item.TouchCommand = ItemTouchCommand;
                }
                Steps.Add(step);
            }

            if (Steps.Count > 0)
            {
                // Only the final step gets IsLast = true; RefreshStepItems sets these flags again
                // on every selection.
                for (int si = 0; si < Steps.Count; si++)
                    Steps[si].IsLast = (si == Steps.Count - 1);
                TotalSteps = Steps.Count;
                // Resetting to null first makes the generated setter see a change, so
                // OnSelectedStepChanged runs for the first step.
                SelectedStep = null;
                SelectedStep = Steps[0];
                this.ApplySelectedStep(Steps[0]);
                RefreshTotalPrice();

                // Earlier selections are restored only when editing a line that has initial
                // details.
                if (!_IsNew)
                {
                    if (_InitialDetails?.Count > 0)
                    {
                        RestoreInitialSelections(_InitialDetails);
                    }
                }
            }
        }

        /// <summary>
        /// A null selection is ignored, so the current item list stays on screen.
        /// </summary>
        partial void OnSelectedStepChanged(PosSetStepModel value)
        {
            if (value == null)
                return;
            ApplySelectedStep(value);
        }

        /// <summary>
        /// Only a step the base class's CanReachStep allows can be opened. It is given the step's
        /// index and the index of the last step in the unbroken run of completed steps from the
        /// first one; with steps 0 and 1 completed and step 2 not, lastValid is 1.
        /// </summary>
        [RelayCommand]
        private void SelectStep(PosSetStepModel step)
        {
            if (step == null)
                return;

            // Même logique que le configurateur KDS : on ne saute que les étapes déjà validées.
            int lastValid = -1;
            for (int i = 0; i < Steps.Count; i++)
            {
                if (!Steps[i].IsCompleted)
                    break;
                lastValid = i;
            }

            // A step that is not in Steps gives -1 here.
            int target = Steps.IndexOf(step);
            if (!CanReachStep(target, lastValid, target))
                return;

            SelectedStep = step;
        }

        /// <summary>
        /// Kept separate from RefreshStepItems so both the selection handler and InitializeState
        /// share one entry point.
        /// </summary>
        private void ApplySelectedStep(PosSetStepModel step)
        {
            RefreshStepItems(step);
        }

        /// <summary>
        /// Marks only the given step as selected, repaints every step indicator, copies the step's
        /// items into CurrentStepItems, then rechecks completion and the summary.
        /// </summary>
        private void RefreshStepItems(PosSetStepModel step)
        {
            int stepIndex = Steps.IndexOf(step);
            for (int i = 0; i < Steps.Count; i++)
            {
                var current = Steps[i];
                current.IsSelected = ReferenceEquals(current, step);
                current.IsLast = (i == Steps.Count - 1);
                UpdateStepVisualState(current);
            }

            CurrentStepItems.Clear();
            foreach (var item in step.Items)
            {
                CurrentStepItems.Add(item);
            }
            // CurrentStep is 1-based; the third step gives 3.
            CurrentStep = stepIndex + 1;
            CheckCurrentStepCompleted();
            RefreshPreviousSelectionsText();
        }

        /// <summary>
        /// Without a palette the step colours are left as they are. A step is highlighted when it
        /// is selected or completed, using step-indicator colours from config with palette
        /// fallbacks.
        /// </summary>
        private void UpdateStepVisualState(PosSetStepModel step)
        {
            if (PosAppearanceConfig?.General?.Palette == null)
            {
                return;
            }

            var palette = PosAppearanceConfig.General.Palette;
            ApplyStepIndicatorVisualState(
                step.IsSelected || step.IsCompleted,
                (bg, border, text) =>
                {
                    step.BackgroundColor = bg;
                    step.BorderColor = border;
                    step.TextColor = text;
                },
                PosAppearanceConfig?.ProductSet?.StepIndicator?.Border?.BackColor,
                PosAppearanceConfig?.ProductSet?.StepIndicator?.Border?.BorderColor,
                PosAppearanceConfig?.ProductSet?.StepIndicator?.Text?.ForeColor,
                palette.Primary,
                palette.OnPrimary,
                palette.OnSurface);
        }

        /// <summary>
        /// Selected items get a primary fill with on-primary text; others get a surface fill with
        /// on-surface text, and the border is primary either way. A missing palette entry keeps the
        /// item's current colour.
        /// </summary>
        private void UpdateItemVisualState(PosSetProductItemModel item)
        {
            if (PosAppearanceConfig?.General?.Palette == null)
            {
                return;
            }

            var palette = PosAppearanceConfig.General.Palette;
            if (item.IsSelected)
            {
                item.BorderColor = palette.Primary ?? item.BorderColor;
                item.BackColor = palette.Primary ?? item.BackColor;
                item.TextColor = palette.OnPrimary ?? item.TextColor;
            }
            else
            {
                item.BorderColor = palette.Primary ?? item.BorderColor;
                item.BackColor = palette.Surface ?? item.BackColor;
                item.TextColor = palette.OnSurface ?? item.TextColor;
            }
        }

        [RelayCommand]
        private async Task ItemTouch(PosSetProductItemModel item)
        {
            if (SelectedStep == null)
                return;

            // Any touch marks the view dirty, even when the touch then changes nothing.
            IsDirty = true;

            // In single choice, touching a selected item clears it, but only when the step has no
            // minimum or its total stays above the minimum. With min 1 and one pick the touch does
            // nothing, so the required pick can only be replaced.
            if (item.IsSelected && !IsMultiChoice)
            {
                // Non toggle si min obligatoire presente
                if (SelectedStep.GMinSelCount == 0 || SelectedStep.TotalQty > SelectedStep.GMinSelCount)
                {
                    // Clearing drops the configured modifiers and adjectives together with the
                    // quantity.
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

            // Check for step max rule
            if (SelectedStep.GMaxSelCount > 0 && SelectedStep.TotalQty >= SelectedStep.GMaxSelCount)
            {
                if (SelectedStep.IsRadio)
                {
                    foreach (var selectedItem in SelectedStep.Items)
                    {
                        selectedItem.Qty = 0;
                        selectedItem.ConfiguredDetails = [];
                        selectedItem.Adjective1 = null;
                        selectedItem.Adjective2 = null;
                        selectedItem.Adjective3 = null;
                        UpdateItemVisualState(selectedItem);
                    }
                }
                else
                {
                    ValidationMessage = $"MAX SÉLECTION ATTEINT ({SelectedStep.GMaxSelCount})";
                    CheckCurrentStepCompleted();
                    return;
                }
            }

            // Après qu'un modifiant ou adjectif vient d'être choisi, joue l'avance si toutes les conditions sont remplies.
            Action onProductConfigured = () =>
            {
                UpdateItemVisualState(item);
                var stepDone = CheckCurrentStepCompleted();
                RefreshTotalPrice();
                RefreshPreviousSelectionsText();
                if (CanAutoAdvance(stepDone))
                {
                    // The delay continuation does not run on the UI thread, so navigation is
                    // posted back to the main thread.
                    _ = Task.Delay(GetAutoAdvanceDelayMs()).ContinueWith(_ => MainThread.BeginInvokeOnMainThread(() =>
                    {
                        if (IsLastStep) _ = Valid();
                        else NextStep();
                    }));
                }
            };

            // Modifiers take priority over adjectives. A null result from either overlay means it
            // was cancelled, and the item is left unchanged.
            if (item.HasModifiers)
            {
                FireAndForget.Forget(ShowProductModifier(item, finalAddInfo =>
                {
                    if (finalAddInfo == null) return;
                    // Multi choice adds a new configured unit; single choice replaces the one
                    // configured detail and sets the quantity to 1.
                    if (IsMultiChoice)
                    {
                        AddConfiguredUnit(item, finalAddInfo);
                    }
                    else
                    {
                        item.ConfiguredDetails.Clear();
                        item.ConfiguredDetails.Add(finalAddInfo);
                        item.Qty = 1;
                    }
                    onProductConfigured();
                }), nameof(ItemTouch));
            }
            else if (item.HasAdjectives)
            {
                FireAndForget.Forget(ShowProductAdjective(item, a =>
                {
                    if (a == null) return;
                    if (IsMultiChoice)
                    {
                        AddConfiguredUnit(item, a);
                    }
                    else
                    {
                        // In single choice the chosen adjectives sit on the item itself rather
                        // than in a configured unit.
                        item.Adjective1 = a.Adjective1;
                        item.Adjective2 = a.Adjective2;
                        item.Adjective3 = a.Adjective3;
                        item.Qty = 1;
                    }
                    onProductConfigured();
                }), nameof(ItemTouch));
            }
            else
            {
                // A plain product adds one unit per touch in multi choice, or is set to exactly 1
                // in single choice.
                item.Qty = IsMultiChoice ? item.Qty + 1 : 1;
                UpdateItemVisualState(item);
                var stepDone = CheckCurrentStepCompleted();
                RefreshTotalPrice();
                RefreshPreviousSelectionsText();
                if (CanAutoAdvance(stepDone))
                {
                    // Here the delay is awaited directly, because ItemTouch is still running for
                    // plain products.
                    await Task.Delay(GetAutoAdvanceDelayMs());
                    if (IsLastStep)
                        await Valid();
                    else
                        NextStep();
                }
            }
        }

        /// <summary>
        /// Needs the step done and auto-advance enabled. In multi choice the total must also reach
        /// the larger of min and max: with min 2 and max 4 it advances at 4, not at 2; with no
        /// maximum the minimum decides.
        /// </summary>
        private bool CanAutoAdvance(bool stepDone)
        {
            if (!stepDone || !GetAutoAdvanceEnabled()) return false;
            var step = SelectedStep;
            if (step == null) return false;
            // En multi-sélection on attend qu'il n'y ait plus rien à choisir (pas au minimum rempli).
            return !IsMultiChoice || step.TotalQty >= Math.Max(step.GMinSelCount, step.GMaxSelCount);
        }

        /// <summary>
        /// Une sélection d'un produit en multi-sélection : la même référence peut être choisie plusieurs
        /// fois (modificateurs, adjectifs distincts), chaque choix prenant une quantité 1 qui rejoint la
        /// liste des unités configurées.
        /// </summary>
        private static void AddConfiguredUnit(PosSetProductItemModel item, AddSalesOrderDetailInfo unit)
        {
            // The unit's quantity is forced to 1 whatever the overlay returned, so each configured
            // unit adds exactly one to Qty.
            unit.Qty = 1;
            item.ConfiguredDetails.Add(unit);
            item.Qty++;
        }

        [RelayCommand]
        private void RemoveOne(PosSetProductItemModel item)
        {
            // Only for multi choice with at least one unit chosen.
            if (!IsMultiChoice || item.Qty <= 0)
                return;

            IsDirty = true;

            // The last configured unit loses one only when configured units cover the whole
            // quantity; otherwise a plain unit goes first. With Qty 3 and two configured units of
            // 1, the sum 2 is below 3, so a plain unit is removed; on the next call the sum 2
            // reaches Qty 2 and the last configured unit is dropped.
            if (item.ConfiguredDetails.Count > 0 && item.ConfiguredDetails.Sum(unit => unit.Qty) >= item.Qty)
            {
                var last = item.ConfiguredDetails[^1];
                if (--last.Qty <= 0)
                    item.ConfiguredDetails.RemoveAt(item.ConfiguredDetails.Count - 1);
            }

            item.Qty--;
            UpdateItemVisualState(item);
            CheckCurrentStepCompleted();
            RefreshTotalPrice();
            RefreshPreviousSelectionsText();
        }

        /// <summary>
        /// Saisie directe de la quantité d'un produit dans une étape multi-sélection (clic sur le nombre).
        /// Les quantités supérieures portent des unités configurées d'un seul produit. On ne passe par là
        /// que pour les produits sans modificateur ni adjectif — sinon la saisie directe ne saurait pas
        /// configurer les unités ajoutées.
        /// </summary>
        public void SetItemQty(PosSetProductItemModel item, int qty)
        {
            // Ignored outside multi choice, without a selected step, for negative values, or when
            // nothing changes.
            if (!IsMultiChoice || SelectedStep == null || qty < 0 || qty == item.Qty)
                return;

            // Raising the quantity of a product that needs modifiers or adjectives is refused,
            // because added units could not be configured here; lowering it is allowed.
            if (qty > item.Qty && (item.HasModifiers || item.HasAdjectives))
                return;

            // The new step total is checked against the maximum: with max 4, a step total of 3 and
            // this item at 1, asking for 3 gives 3 - 1 + 3 = 5, which is refused.
            if (qty > item.Qty && SelectedStep.GMaxSelCount > 0
                && SelectedStep.TotalQty - item.Qty + qty > SelectedStep.GMaxSelCount)
            {
                ValidationMessage = $"MAX SÉLECTION ATTEINT ({SelectedStep.GMaxSelCount})";
                return;
            }

            IsDirty = true;
            // Configured units are trimmed from the end until they no longer exceed the new
            // quantity, and plain units make up the rest. With two configured units of 1, Qty 3
            // and a new value of 1, decrease is 1, so the last configured unit is removed and one
            // stays.
            var decrease = item.ConfiguredDetails.Sum(unit => unit.Qty) - qty;
            while (decrease > 0 && item.ConfiguredDetails.Count > 0)
            {
                var last = item.ConfiguredDetails[^1];
                var removed = Math.Min(last.Qty, decrease);
                decrease -= removed;
                last.Qty -= removed;
                if (last.Qty <= 0)
                    item.ConfiguredDetails.RemoveAt(item.ConfiguredDetails.Count - 1);
            }

            item.Qty = qty;
            // At zero the item-level comments are cleared as well.
            if (qty == 0)
            {
                item.Adjective1 = null;
                item.Adjective2 = null;
                item.Adjective3 = null;
            }
            UpdateItemVisualState(item);
            CheckCurrentStepCompleted();
            RefreshTotalPrice();
            RefreshPreviousSelectionsText();
        }

        [RelayCommand]
        private async Task EditComments(PosSetProductItemModel item)
        {
            // Comments can be edited only on a selected item, and only when a context and an
            // appearance config are present.
            if (!item.IsSelected || PosContext == null || PosAppearanceConfig == null)
                return;

            // A throwaway SalesOrderDetail carries the item's current comments to the overlay, one
            // indexed adjective per non-blank line.
            var detail = new SalesOrderDetail
            {
                Name = item.Name,
                Qty = item.Qty,
                UnitPrice = item.SetUnitSellPrice,
                SalesOrderDetailAdjectives = CommentsOf(item.Adjective1, item.Adjective2, item.Adjective3)
                    .Select((name, index) => new SalesOrderDetailAdjective { Index = index, Name = name })
                    .ToArray()
            };

            // The overlay reports through a callback, so a TaskCompletionSource turns that
            // callback into an awaitable result; null means the edit was cancelled.
            var completion = new TaskCompletionSource<string[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            await ViewModelService.ShowPosCommentOverlayAsync(PosContext, PosAppearanceConfig, detail, item.Product,
                (result, comments) => completion.TrySetResult(result ? comments : null),
                PosAppearanceConfig.General?.Palette);

            var comments = await completion.Task;
            if (comments == null)
                return;

            (item.Adjective1, item.Adjective2, item.Adjective3) = PackComments(comments);
            IsDirty = true;
            RefreshPreviousSelectionsText();
        }

        [RelayCommand]
        private void MoveToPreviousLevel(PosSetProductItemModel item) => MoveLevel(item, -1);

        [RelayCommand]
        private void MoveToNextLevel(PosSetProductItemModel item) => MoveLevel(item, +1);

        /// <summary>
        /// Levels move only for a selected item in level-managed sales. The level never goes below
        /// 0, and a target equal to the step default is stored as null: with default 1, +1 stores
        /// 2, and -1 afterwards comes back to 1 and stores null.
        /// </summary>
        private void MoveLevel(PosSetProductItemModel item, int step)
        {
            if (!(item.IsSelected && IsLevelSales) || SelectedStep is not { } selected)
                return;
            int defaultLevel = GetElementLevel(selected);
            int target = Math.Max((item.Level ?? defaultLevel) + step, 0);
            item.Level = target != defaultLevel ? target : null;
            IsDirty = true;
        }

        /// <summary>
        /// Each non-null adjective is split on newlines and blank lines are dropped, so a packed
        /// third adjective splits back into its separate comments.
        /// </summary>
        private static IEnumerable<string> CommentsOf(string adjective1, string adjective2, string adjective3)
            => new[] { adjective1, adjective2, adjective3 }
               .SelectMany(adjective => adjective?.Split('\n') ?? Array.Empty<string>())
               .Where(comment => !string.IsNullOrWhiteSpace(comment));

        /// <summary>
        /// The first two comments fill adjectives 1 and 2, and all the rest are joined with
        /// newlines into adjective 3. ["a","b","c","d"] gives ("a","b","c\nd"); with fewer than
        /// three comments the missing slots stay null.
        /// </summary>
        private static (string Adjective1, string Adjective2, string Adjective3) PackComments(IReadOnlyList<string> comments)
            => (comments.ElementAtOrDefault(0), comments.ElementAtOrDefault(1),
                comments.Count > 2 ? string.Join("\n", comments.Skip(2)) : null);

        [RelayCommand]
        private void NextStep()
        {
            if (SelectedStep == null)
                return;
            int index = Steps.IndexOf(SelectedStep);
            // On the last step a completed step validates the formula; on any other step it moves
            // forward only when the current step is complete.
            if (index >= Steps.Count - 1)
            {
                // Dernière étape : valide la formule dès qu'elle est remplie, comme le
                // configurateur KDS — plus d'étape terminale à atteindre séparément.
                if (CheckCurrentStepCompleted())
                    Valid();
                return;
            }
            if (CheckCurrentStepCompleted())
            {
                SelectedStep = Steps[index + 1];
            }
        }

        [RelayCommand]
        private void PreviousStep()
        {
            // Moving back needs no completion check.
            if (SelectedStep == null)
                return;
            int index = Steps.IndexOf(SelectedStep);
            if (index <= 0)
                return;
            SelectedStep = Steps[index - 1];
        }

        [RelayCommand]
        private async Task Valid()
        {
            // Every step is checked again against its live limits. The first failing step is
            // selected so its message shows, and the callback is not called.
            var firstIncomplete = Steps.FirstOrDefault(step => !IsStepSatisfied(step));
            if (firstIncomplete != null)
            {
                SelectedStep = firstIncomplete;
                CheckCurrentStepCompleted();
                return;
            }

            // Success hands back true with a freshly built list of details.
            _Callback?.Invoke(true, BuildDetails());
        }

        public List<AddSalesOrderDetailInfo> BuildDetails()
        {
            // Modèle 2025 : un détail principal n'apparaît plus que pour la quantité de magasin restante
            // (celle qu'aucune sélection n'est venue couvrir, parent direct des sélections, voir
            // CreateElementInfo et IFastFoodSetSalesOrderDetailOverlayViewModel.BuildDetails). En
            // magasin une sélection couvre l'unité elle-même, donc rien ne reste.
            var details = new List<AddSalesOrderDetailInfo>();
            // Each step's default level is resolved once and then used for all of its items.
            foreach (var step in Steps)
            {
                var level = GetElementLevel(step);
                foreach (var item in step.Items)
                {
                    // Items with no quantity produce no detail.
                    if (item.Qty <= 0)
                        continue;
                    if (!IsMultiChoice)
                    {
                        // In single choice the picks describe one unit, so quantity is Qty ×
                        // _MainQty, rounded half away from zero: Qty 1 with _MainQty 2.5 gives 3.
                        details.Add(CreateElementInfo(step, level, item,
                            Math.Round(item.Qty * _MainQty, 0, MidpointRounding.AwayFromZero), null));
                    }
                    else
                    {
                        // In multi choice each configured unit becomes its own detail with its
                        // options, and any plain remainder becomes one more detail. With Qty 3 and
                        // one configured unit, this gives a detail of 1 plus a plain detail of 2.
                        foreach (var unit in item.ConfiguredDetails)
                            details.Add(CreateElementInfo(step, level, item, unit.Qty, unit));
                        var plain = item.Qty - item.ConfiguredDetails.Sum(unit => unit.Qty);
                        if (plain > 0)
                            details.Add(CreateElementInfo(step, level, item, plain, null));
                    }
                }
            }
            return details;
        }

        // Modèle 2025 : plus de détail « combo » (DetailType = Set) dans la commande. Chaque sélection
        // est une ligne parent direct (ParentSalesOrderDetailId = _ParentSalesOrderDetailId, le principe
        // ou la divergence définie par l'appelant) ; les modifiants sont saisis comme enfants, CAISSE à
        // l'encaissement / CUISINE à la transmission.
        private AddSalesOrderDetailInfo CreateElementInfo(PosSetStepModel step, int level,
            PosSetProductItemModel item, double qty, AddSalesOrderDetailInfo unit)
        {
            // Sauf pour les composition, les prix ne sont pas modifiables.
            var initialInfo = _InitialDetails?.FirstOrDefault(
                detail => detail.LevelInSet == step.Index
                          && detail.ProductId == item.Product.ProductId);

            // Price, tax, price type, free flag, discount and detail type are copied from the
            // first initial detail with the same step index and product. When none matches, the
            // item's set price, _PriceIndex, zero discount and the root detail type are used.
            // Every element is forced to be a new order line under _ParentSalesOrderDetailId.
            var elementInfo = new AddSalesOrderDetailInfo
            {
                ForceNewSalesOrderDetail = true,

                ProductId = item.Product.ProductId,
                Qty = qty,
                UnitPrice = initialInfo?.UnitPrice ?? item.SetUnitSellPrice,
                TaxId = initialInfo?.TaxId,
                PriceType = initialInfo?.PriceType ?? _PriceIndex,
                IsFree = initialInfo?.IsFree,
                DiscountValue = initialInfo?.DiscountValue ?? decimal.Zero,
                DiscountPercentInfo = initialInfo?.DiscountPercentInfo,

                LevelInSet = step.Index,
                Level = item.Level ?? level,
                ParentSalesOrderDetailId = _ParentSalesOrderDetailId,
                DetailType = initialInfo?.DetailType ?? DetailTypeFlags.RootSalesOrderDetail,
            };

            // The unit's comments come first, then the item's, and the combined list is packed
            // again into three slots.
            var comments = new List<string>();
            comments.AddRange(CommentsOf(unit?.Adjective1, unit?.Adjective2, unit?.Adjective3));
            comments.AddRange(CommentsOf(item.Adjective1, item.Adjective2, item.Adjective3));
            (elementInfo.Adjective1, elementInfo.Adjective2, elementInfo.Adjective3) = PackComments(comments);

            // A given unit brings only its own modifiers. Without a unit, single choice takes all
            // configured details, while the plain remainder in multi choice takes none because its
            // configured units are emitted separately.
            var optionSources = unit is null
                ? (IsMultiChoice ? [] : item.ConfiguredDetails)
                : [unit];

            foreach (var option in optionSources)
            {
                foreach (var detail in option.Details)
                {
                    // Modifiers stored per unit are multiplied by the element's quantity here: a
                    // modifier of 1 on an element of 3 becomes 3.
                    ScaleDetails(detail, elementInfo.Qty);
                    elementInfo.Details.Add(detail);
                }
            }
            // The final level goes to PosModifierHelper.SetLevel after all children are attached.
            PosModifierHelper.SetLevel(elementInfo, elementInfo.Level);

            return elementInfo;
        }

        int GetElementLevel(PosSetStepModel step)
        {
            // The step's PageId is matched against the product page id as a string; if no page
            // matches, _ParentLevel is used, otherwise SalesOrderLevelRules gives the level.
            var productPage = ViewModelService.ConfigDataStore.GetConfigObject().ProductPagesFromSets?.FirstOrDefault(pp => pp.ProductPageId.ToString() == step.PageId);
            if (productPage == null)
                return this._ParentLevel;
            return SalesOrderLevelRules.SetElementLevel(productPage);
        }

        [RelayCommand]
        private async Task Cancel()
        {
            // Only an explicit confirmation cancels; false or a dismissed dialog (null) keeps the
            // entry open.
            bool? result = await ViewModelService
                       .ShowMessageBoxOverlayAsync(MessageBoxType.Confirm, "Attention", $"Vous allez annuler la saisie en cours"
                       , null, "Confirmer", "Annuler", PosAppearanceConfig?.General.Palette);

            if (result == true)
            {
                PerformCancelAsync();
            }
        }

        [RelayCommand]
        private async Task DeleteFormula()
        {
            // Texts are French when the current language is French and English otherwise. The
            // quantity uses "0.##", so 2 shows as "2" and 1.5 as "1.5".
            var fr = Brimera.ApplicationObjects.BusinessContext.Current.CurrentLanguage == EAppLanguage.Fr;
            var confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Confirm, fr ? "CONFIRMATION" : "CONFIRM",
                $"{(fr ? "Supprimer" : "Delete")} {_MainQty:0.##} {ProductName} ?",
                null, fr ? "Oui" : "Yes", fr ? "Non" : "No", PosAppearanceConfig?.General.Palette);
            // The delete callback runs only on an explicit yes.
            if (confirmed == true)
                _DeleteCallback?.Invoke();
        }

        [RelayCommand]
        private async Task MinusFormula()
        {
            // A whole quantity above 1 is lowered by one when changes are allowed; otherwise, for
            // example at 1, the delete confirmation is shown.
            if (CanChangeQty && _MainQty > 1)
            {
                // Sélecteur de quantité du repère 1000 : passe par le même chemin que le plus.
                ChangeFormulaQty(_MainQty - 1);
                return;
            }
            await DeleteFormula();
        }

        [RelayCommand]
        private async Task PlusFormula()
        {
            // An add-unit delegate takes priority over raising the formula quantity.
            if (_AddUnit != null)
            {
                _AddUnit();
                return;
            }
            // Raising needs quantity changes allowed and, when a stock check is supplied, stock
            // for one more unit.
            if (CanChangeQty
                && (_CheckStock == null || await _CheckStock(1d)))
                ChangeFormulaQty(_MainQty + 1);
        }

        private void ChangeFormulaQty(double newQty)
        {
            IsDirty = true;
            // The previous unit count matches the one BuildSetSteps used: the main quantity in
            // multi choice, otherwise 1. Multi choice applies only when the set allows it and the
            // new quantity is above 1.
            int previousCount = IsMultiChoice ? (int)_MainQty : 1;
            bool multiChoice = _AllowsMultiChoice && newQty > 1;
            int newCount = multiChoice ? (int)newQty : 1;
            // When the unit count changes, each step's limits are scaled from per-unit values.
            // With min 2 over 2 units and a move to 3, per unit is 1, so the new min is 3. The
            // division is on integers, so min 3 over 2 units gives 1 per unit. A maximum of 0 or
            // below stays unlimited.
            if (newCount != previousCount)
            {
                // Les exigences par étape suivent la quantité choisie, comme à l'ouverture.
                foreach (var step in Steps)
                {
                    var minPerUnit = step.GMinSelCount / previousCount;
                    var maxPerUnit = step.GMaxSelCount > 0 ? step.GMaxSelCount / previousCount : step.GMaxSelCount;
                    step.GMinSelCount = minPerUnit * newCount;
                    step.GMaxSelCount = maxPerUnit > 0 ? maxPerUnit * newCount : maxPerUnit;
                }
            }
            _MainQty = newQty;
            IsMultiChoice = multiChoice;
            // The cached completion flags are recomputed for every step because their limits may
            // have moved.
            foreach (var step in Steps)
            {
                var total = step.TotalQty;
                step.IsCompleted = total >= step.GMinSelCount && (step.GMaxSelCount <= 0 || total <= step.GMaxSelCount);
                UpdateStepVisualState(step);
            }
            CheckCurrentStepCompleted();
            RefreshTotalPrice();
            RefreshPreviousSelectionsText();
            // These properties are computed from _MainQty, so their change notifications are
            // raised by hand.
            OnPropertyChanged(nameof(MainQty));
            OnPropertyChanged(nameof(CanMinus));
            OnPropertyChanged(nameof(CanPlus));
        }

        /// <summary>
        /// Reports cancellation with no details.
        /// </summary>
        private async Task PerformCancelAsync()
        {
            _Callback?.Invoke(false, null);
        }

        [RelayCommand]
        private async Task Close()
        {
            // Closes without confirmation and reports the same way as a cancel.
            _Callback?.Invoke(false, null);
        }

        protected override bool CheckCurrentStepCompleted()
        {
            // Clears the message and refreshes the base first and last flags, then judges only the
            // selected step.
            ValidationMessage = string.Empty;
            RefreshFirstLastFlags();
            if (SelectedStep == null)
            {
                IsValidable = false;
                return false;
            }

            var stepTotalQty = SelectedStep.TotalQty;

            if (stepTotalQty >= SelectedStep.GMinSelCount)
            {
                // Going over the maximum marks the step incomplete with a maximum message.
                if (SelectedStep.GMaxSelCount > 0 && stepTotalQty > SelectedStep.GMaxSelCount)
                {
                    ValidationMessage = $"IL FAUT CHOISIR MAXIMUM {SelectedStep.GMaxSelCount} PRODUIT(S)";
                    SelectedStep.IsCompleted = false;
                    UpdateStepVisualState(SelectedStep);

                    IsValidable = false;
                    return false;
                }
                else
                {
                    SelectedStep.IsCompleted = true;
                    UpdateStepVisualState(SelectedStep);

                    // IsValidable also needs every other step's cached flag, which comes from
                    // earlier checks, restoring, or ChangeFormulaQty.
                    IsValidable = IsAllCompleted();
                    return true;
                }
            }
            else if (SelectedStep.GMinSelCount == 1)
            {
                ValidationMessage = $"IL FAUT CHOISIR {SelectedStep.GMinSelCount} PRODUIT";
            }
            else if (SelectedStep.GMaxSelCount == 1)
            {
                ValidationMessage = $"IL FAUT CHOISIR {SelectedStep.GMinSelCount} PRODUIT(S)";
            }
            else if (SelectedStep.GMinSelCount > 0)
            {
                ValidationMessage = $"IL FAUT CHOISIR MINIMUM {SelectedStep.GMinSelCount} PRODUIT(S)";
            }

            SelectedStep.IsCompleted = false;
            UpdateStepVisualState(SelectedStep);
            IsValidable = false;
            return false;
        }

        /// <summary>
        /// Reads the cached IsCompleted flags without rechecking limits.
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

        /// <summary>
        /// Adds modifier quantity × (unit price + discount value) over the configured details. In
        /// multi choice each unit's sum is weighted by that unit's quantity: two units, each with
        /// one modifier at 0.50, give 1.00.
        /// </summary>
        private decimal GetItemModifiersTotal(PosSetProductItemModel item)
        {
            if(item.ConfiguredDetails == null || item.ConfiguredDetails.Count == 0)
                return decimal.Zero;

            // Les unités configurées portent leurs propres modifiants ; chacune est une ligne enfant
            // (DetailType = Modifier), donc ses modifiants s'ajoutent au prix à l'achat standard.
            decimal total = 0;
            foreach (var detail in item.ConfiguredDetails)
            {
                if (detail.Details == null)
                    continue;
                decimal unitFactor = IsMultiChoice ? (decimal)detail.Qty : decimal.One;
                foreach (var modifier in detail.Details)
                    total += unitFactor * (decimal)modifier.Qty * (modifier.UnitPrice + modifier.DiscountValue);
            }
            return total;
        }

        /// <summary>
        /// The set price at _PriceIndex times _MainQty, plus item supplements (Qty × set sell
        /// price) and modifiers.
        /// </summary>
        private void RefreshTotalPrice()
        {
            // Mode ramené du 654 : le total standard est le prix du SET (remisé au besoin), les modifiants
            // s'ajoutent à l'achat — comme unitaire. Plus de recalcul par somme d'éléments choisis.
            decimal setUnitWork = _SetProduct?.GetUnitPrice(_PriceIndex) ?? decimal.Zero;
            var setTotal = setUnitWork * (decimal)_MainQty;

            var optionsTotal = Steps.Sum(s => s.Items.Sum(i => i.Qty * i.SetUnitSellPrice));
            // In single choice the picks describe one unit, so supplements and modifiers are
            // multiplied by _MainQty; in multi choice they already cover every unit. A set at 10
            // with _MainQty 2 and one 1.5 supplement gives 20 + 1.5 × 2 = 23 in single choice. Two
            // picks at 1.5 in multi choice also give 23.
            var modifiersTotal = Steps.Sum(s => s.Items.Sum(i => (IsMultiChoice ? 1 : i.Qty) * GetItemModifiersTotal(i)));
            TotalPrice = setTotal + (optionsTotal + modifiersTotal) * (IsMultiChoice ? decimal.One : (decimal)_MainQty);
        }

        private void RefreshPreviousSelectionsText()
        {
            if (SelectedStep == null)
                return;

            var selectedStepIndex = Steps.IndexOf(SelectedStep);
            var entries = new List<string>();

            // One line per step up to and including the selected one, skipping steps with nothing
            // chosen.
            for (int i = 0; i <= selectedStepIndex; i++)
            {
                var step = Steps[i];
                if (step.TotalQty <= 0)
                    continue;

                var itemNames = step.Items
                    .Where(it => it.Qty > 0)
                    .Select(it =>
                    {
                        // The format is name, then "×qty" when above 1, then comments in brackets
                        // (unit comments too in multi choice), then modifier names after a colon.
                        // For example: "✓ Step : A ×2 (no salt) : Sauce, B".
                        var itemQty = it.Qty > 1 ? $"{it.Name} ×{it.Qty}" : it.Name;
                        var adjectives = string.Join(", ", new[] { it.Adjective1, it.Adjective2, it.Adjective3 }
                            .Concat(IsMultiChoice
                                ? it.ConfiguredDetails.SelectMany(cd => new[] { cd.Adjective1, cd.Adjective2, cd.Adjective3 })
                                : Array.Empty<string>())
                            .Where(a => !string.IsNullOrWhiteSpace(a)));
                        if (!string.IsNullOrWhiteSpace(adjectives))
                            itemQty = itemQty + " (" + adjectives + ")";

                        var modifiers = string.Join(", ", it.ConfiguredDetails
                            .SelectMany(cd => cd.Details)
                            .Select(d => {
                                var product = ViewModelService.ProductService.GetProduct(d.ProductId);
                                string translatedModifies = product != null ? ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name ?? string.Empty) : string.Empty;
                                if (d.Qty == 1)
                                    return translatedModifies;
                                // Modifier quantities other than 1 are shown as whole numbers.
                                return $"{translatedModifies} ×{(int)d.Qty}";
                            })
                            .Where(n => !string.IsNullOrEmpty(n)));
                        if (!string.IsNullOrWhiteSpace(modifiers))
                            itemQty = itemQty + " : " + modifiers;

                        return itemQty;
                    });

                entries.Add($"✓ {step.Name} : {string.Join(", ", itemNames)}");
            }

            PreviousSelectionsText = string.Join(Environment.NewLine, entries);
            // The summary counts as present whenever at least one step line was written.
            HasPreviousSelections = entries.Count > 0;
        }

        private void RestoreInitialSelections(List<AddSalesOrderDetailInfo> initialDetails)
        {
            // Each detail is matched to a step by LevelInSet and to an item by product; details
            // that do not match are skipped.
            foreach (var detail in initialDetails)
            {
                var step = Steps.FirstOrDefault(s => s.Index == detail.LevelInSet);
                if (step == null)
                    continue;

                var item = step.Items.FirstOrDefault(i => i.Product.ProductId == detail.ProductId);
                if (item == null)
                    continue;

                // Force the overriden level in the 607 use case for fast food
                if (IsLevelSales && detail.Level != GetElementLevel(step))
                    item.Level = detail.Level;

                // In multi choice the rounded detail quantity is added, so repeated details for
                // one product add up.
                if (IsMultiChoice)
                {
                    // Plusieurs produits par étape : les unités retenues servent de sélection pour les
                    // modifiants et adjectifs, la quantité déduite sert de navigation.
                    item.Qty += (int)Math.Round(detail.Qty, 0, MidpointRounding.AwayFromZero);
                    // A detail with modifiers or comments becomes a configured unit after its
                    // modifiers are scaled back to one unit: a detail of 2 with a modifier of 2
                    // leaves the modifier at 1. The detail keeps its own quantity of 2.
                    if (detail.Details.Count > 0
                        || !string.IsNullOrWhiteSpace(detail.Adjective1)
                        || !string.IsNullOrWhiteSpace(detail.Adjective2)
                        || !string.IsNullOrWhiteSpace(detail.Adjective3))
                    {
                        foreach (var modifier in detail.Details)
                            ScaleDetails(modifier, detail.Qty > 0 ? 1d / detail.Qty : 1d);
                        item.ConfiguredDetails.Add(detail);
                    }
                    UpdateItemVisualState(item);
                }
                else
                {
                    // In single choice, the per-unit quantity is the detail quantity divided by
                    // _MainQty, rounded: 3 over 3 gives 1. A _MainQty of 0 gives 1.
                    item.Qty = _MainQty > 0 ? (int)Math.Round(detail.Qty / _MainQty, 0, MidpointRounding.AwayFromZero) : 1;
                    item.Adjective1 = detail.Adjective1;
                    item.Adjective2 = detail.Adjective2;
                    item.Adjective3 = detail.Adjective3;
                    // Scaled modifiers replace the item's configured details with this one detail.
                    if (detail.Details.Count > 0)
                    {
                        foreach (var modifier in detail.Details)
                            ScaleDetails(modifier, detail.Qty > 0 ? 1d / detail.Qty : 1d);
                        item.ConfiguredDetails = [detail];
                    }
                    UpdateItemVisualState(item);
                }
            }
            // After all matches, the current item list, every step flag, the price, IsValidable
            // and the summary are refreshed.
            if (SelectedStep != null)
                RefreshStepItems(SelectedStep);
            foreach (var step in Steps)
            {
                var total = step.TotalQty;
                step.IsCompleted = total >= step.GMinSelCount && (step.GMaxSelCount <= 0 || total <= step.GMaxSelCount);
                UpdateStepVisualState(step);
            }

            RefreshTotalPrice();
            IsValidable = IsAllCompleted();
            if (SelectedStep != null)
                RefreshPreviousSelectionsText();
        }

        /// <summary>
        /// Ramène un détail guardé de la quantité de la sélection à la quantité d'une unité : les modifiants
        /// d'une sélection portent la quantité de la sélection (modèle 2025), le modèle en magasin ne les
        /// rapporte qu'à une unité.
        /// </summary>
        private static void ScaleDetails(AddSalesOrderDetailInfo detail, double factor)
        {
            // Multiplies quantity and discount value through the whole child tree. A factor of
            // 1/qty undoes the multiplication by qty that CreateElementInfo applies.
            detail.Qty *= factor;
            detail.DiscountValue *= (decimal)factor;
            foreach (var child in detail.Details)
                ScaleDetails(child, factor);
        }

        /// <summary>
        /// Opens the modifier overlay for one unit at the item's set price and _ParentLevel. The
        /// callback gets the overlay's result, or null when it was cancelled or returned nothing.
        /// </summary>
        private async Task ShowProductModifier(
            PosSetProductItemModel productItemModel,
            Action<AddSalesOrderDetailInfo> callback)
        {
            decimal unitPrice = productItemModel.SetUnitSellPrice;

            var addInfo = new AddSalesOrderDetailInfo
            {
                ProductId = productItemModel.Product.ProductId,
                Qty = 1,
                UnitPrice = unitPrice,
                Level = _ParentLevel,
                ForceNewSalesOrderDetail = true
            };

            // In single choice the existing modifiers are pre-filled so the overlay edits them; in
            // multi choice each call starts a blank new unit.
            if (productItemModel.ConfiguredDetails.Count > 0 && !IsMultiChoice)
            {
                addInfo.Details.AddRange(productItemModel.ConfiguredDetails[0].Details);
            }

            var itemModifiersTotal = GetItemModifiersTotal(productItemModel);
            decimal currentWorkPrice = unitPrice + itemModifiersTotal;

            // In single choice this item's own price and modifiers are taken out of the total
            // passed as parentFormulaTotal: a total of 23, unit 1.5 and modifiers 0.5 gives 21. In
            // multi choice the full total is passed.
            var baseWorkPrice = IsMultiChoice ? TotalPrice : TotalPrice - currentWorkPrice;

            var (result, finalAddInfo) = await base.ViewModelService.ShowPosDetailModifierOverlayAsync(PosContext, PosAppearanceConfig, addInfo, productItemModel.Product, parentFormulaTotal: baseWorkPrice);

            if (result && finalAddInfo != null)
            {
                callback.Invoke(finalAddInfo);
            }
            else
            {
                callback.Invoke(null);
            }
        }

        private async Task ShowProductAdjective(
            PosSetProductItemModel productItemModel,
            Action<AddSalesOrderDetailInfo> callback)
        {
            // The adjective overlay starts from the item's UnitPrice and its current comments; the
            // callback gets null when the overlay is not confirmed.
            var info = new AddSalesOrderDetailInfo
            {
                ProductId = productItemModel.Product.ProductId,
                Qty = 1,
                UnitPrice = productItemModel.UnitPrice,
                ForceNewSalesOrderDetail = true,
                Adjective1 = productItemModel.Adjective1,
                Adjective2 = productItemModel.Adjective2,
                Adjective3 = productItemModel.Adjective3
            };

            var (result, finalInfo) = await base.ViewModelService.ShowPosDetailAdjectiveOverlayAsync(PosContext, PosAppearanceConfig, info, productItemModel.Product);

            callback.Invoke(result ? finalInfo : null);
        }

        private IEnumerable<PosSetStepModel> BuildSetSteps(Product product)
        {
            var steps = new List<PosSetStepModel>();
            var cdo = ViewModelService.ConfigDataStore.GetConfigObject();

            // With no matching set or no set pages, the list is empty and InitializeState shows no
            // steps.
            var productSet = cdo.ProductSets?.FirstOrDefault(ps => ps.ProductId == product.ProductId);
            if (productSet == null || cdo.ProductSetPages == null)
                return steps;

            // Every set type other than Composition allows multi choice. It is used only for a
            // whole main quantity above 1: 3 gives 3 units, while 2.5 gives 1.
            _AllowsMultiChoice = productSet.ProductSetType != ProductSet.Composition;
            IsMultiChoice = _MainQty > 1 && _MainQty == Math.Floor(_MainQty) && _AllowsMultiChoice;
            int unitCount = IsMultiChoice ? (int)_MainQty : 1;

            var productSetPages = cdo.ProductSetPages
                .Where(psp => psp.ProductSetId == productSet.ProductSetId)
                .OrderBy(psp => psp.Index)
                .ToList();

            foreach (var psp in productSetPages)
            {
                // Pages whose product page is missing are skipped, and the remaining pages keep
                // their Index order.
                var productPage = cdo.ProductPagesFromSets?.FirstOrDefault(pp => pp.ProductPageId == psp.ProductPageId);
                if (productPage == null)
                    continue;

                int selectionsMaxCount = psp.MaxSelectionCount;
                // The minimum comes from the ProductSetPage helper for the set's type. Minimum and
                // maximum are multiplied by the unit count, and a maximum of 0 or below stays
                // unlimited.
                int selectionsMinCount = productSet.ProductSetType == ProductSet.Composition
                    ? ProductSetPage.GetMinSelectionCountForComposition(null, selectionsMaxCount)
                    : ProductSetPage.GetMinSelectionCountForSet(null, productPage.Name);

                var step = new PosSetStepModel(
                    psp.Index,
                    productPage.ProductPageId.ToString(),
                    productPage.Name,
                    selectionsMinCount * unitCount,
                    selectionsMaxCount > 0 ? selectionsMaxCount * unitCount : selectionsMaxCount)
                {
                    Level = psp.Index - 1,
                };
                FillSetStepItems(step, psp);
                FillSetStepVisuals(step);

                steps.Add(step);
            }

            return steps;
        }

        /// <summary>
        /// Page items are sorted by OrderingIndex and grouped by product, keeping the first entry.
        /// Missing or inactive products are skipped.
        /// </summary>
        private void FillSetStepItems(PosSetStepModel step, ProductSetPage psp)
        {
            // Une référence peut apparaître plusieurs fois sur une même page : on regroupe par produit.
            var productItems = ViewModelService.ProductItemService.GetProductItemsById(psp.ProductPageId)
                .Where(pi => pi.ProductId.HasValue)
                .OrderBy(pi => pi.OrderingIndex)
                .GroupBy(pi => pi.ProductId.Value)
                .ToDictionary(g => g.Key, g => g.First());

            var itemButton = PosAppearanceConfig?.ProductSet?.ProductItemButton;
            foreach (var productItem in productItems.Values)
            {
                var prod = ViewModelService.ProductService.GetProduct(productItem.ProductId.Value);
                if (prod == null || prod.IsActive != true)
                    continue;

                var posSetProductItemModel = new PosSetProductItemModel(prod, _PriceIndex)
                {
                    ProductImageName = Product.GetImageName(prod) ?? string.Empty
                };
                // Heights are overridden only when the appearance config gives them.
                if (itemButton is { Border.Height: { } borderHeight })
                    posSetProductItemModel.HeightWithLabelAndImage = borderHeight;
                if (itemButton is { Image.Height: { } imageHeight })
                    posSetProductItemModel.ImageHeight = imageHeight;
                step.Items.Add(posSetProductItemModel);
            }
        }

        /// <summary>
        /// Gives steps and items their unselected colours; missing palette entries become empty
        /// strings. Without a palette nothing is set, not even the appearance config references.
        /// </summary>
        private void FillSetStepVisuals(PosSetStepModel step)
        {
            if (PosAppearanceConfig?.General?.Palette == null)
                return;

            step.PosAppearanceConfig = PosAppearanceConfig;
            var palette = PosAppearanceConfig.General.Palette;

            step.PrimaryColor = palette.Primary ?? string.Empty;
            step.OnPrimaryColor = palette.OnPrimary ?? string.Empty;
            step.OnSurfaceColor = palette.OnSurface ?? string.Empty;
            step.BackgroundColor = palette.Surface ?? string.Empty;
            step.TextColor = palette.OnSurface ?? string.Empty;
            step.BorderColor = palette.Primary ?? string.Empty;

            foreach (var item in step.Items)
            {
                item.PosAppearanceConfig = PosAppearanceConfig;
                item.BorderColor = palette.Primary ?? string.Empty;
                item.BackColor = palette.Surface ?? string.Empty;
                item.TextColor = palette.OnSurface ?? string.Empty;
            }
        }
    }
}
