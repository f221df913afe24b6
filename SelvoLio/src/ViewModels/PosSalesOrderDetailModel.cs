using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.Objects.Services;
using System.ComponentModel;
using System.Windows.Input;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Represents a single element in the POS cart
    /// This could be a base product line or a modifier line
    /// </summary>
    public class PosSalesOrderDetailModel : BaseObject
    {
        private SalesOrderDetail _SalesOrderDetail;
        private PosAppearanceConfig _PosAppearanceConfig;
        private double _EffectiveQty;

        /// <summary>
        /// All modifiers / sub-details associated with this base product
        /// (e.g. Olives, Vegetables, Sauce... for a Pizza)
        /// Built from the same SalesOrderDetail.SalesOrderDetails used model
        /// in the cart : these ARE the child details of this SalesOrderDetail
        /// </summary>
        public List<PosSalesOrderDetailModel> DetailModels { get; set; } = new List<PosSalesOrderDetailModel>();

        /// <summary>
        /// Child models share this line's commands and appearance config, so a handler receives the
        /// tapped model and must work out itself whether it is a base line or a modifier.
        /// </summary>
        public PosSalesOrderDetailModel(
            SalesOrderDetail salesOrderDetail,
            ICommand plusCommand, ICommand minusCommand, ICommand deleteCommand, ICommand editCommand,
            PosAppearanceConfig PosAppearanceConfig)
        {
            _SalesOrderDetail = salesOrderDetail;
            PlusCommand = plusCommand;
            MinusCommand = minusCommand;
            DeleteCommand = deleteCommand;
            EditCommand = editCommand;
            _PosAppearanceConfig = PosAppearanceConfig;
            if (_SalesOrderDetail != null)
                _SalesOrderDetail.PropertyChanged += OnSalesOrderDetailPropertyChanged;

            // Runs after the subscription to the detail's PropertyChanged, so changes on the
            // initial detail are forwarded as well.
            BuildDetailModels();
        }

        private void BuildDetailModels()
        {
            // A null child array is treated as empty, so a line without modifiers builds no child
            // models.
            foreach (SalesOrderDetail subDetail in _SalesOrderDetail.SalesOrderDetails ?? Array.Empty<SalesOrderDetail>())
            {
                PosSalesOrderDetailModel subDetailModel = new PosSalesOrderDetailModel(
                    subDetail,
                    PlusCommand, MinusCommand, DeleteCommand, EditCommand,
                    _PosAppearanceConfig);
                // Children start with their raw Qty as effective quantity; only the caller may
                // later set a different value.
                subDetailModel.EffectiveQty = subDetail.Qty;

                // A child's name, adjective or nested summary change alters this line's summary
                // text, so it is re-raised here as ModifiersSummary.
                subDetailModel.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == nameof(AdjectiveComments) || e.PropertyName == nameof(TranslatedName) || e.PropertyName == nameof(ModifiersSummary))
                        NotifyPropertyChanged(nameof(ModifiersSummary));
                };

                DetailModels.Add(subDetailModel);
            }
        }

        /// <summary>
        /// Safely re-enter after SalesOrderDetail.SalesOrderDetails has been mutated in place
        /// and DetailModels must be re-synchronised without replacing the whole model instance.
        /// </summary>
        public void RefreshDetailModels()
        {
            // Compares by element order and equality of the details, so the same details in the
            // same order keep the existing child models and their bindings.
            if (DetailModels.Select(model => model.SalesOrderDetail).SequenceEqual(_SalesOrderDetail.SalesOrderDetails ?? Array.Empty<SalesOrderDetail>()))
                return;

            // Old children are dropped without unsubscribing their handlers; they stay alive as
            // long as they hold a reference to this model.
            DetailModels.Clear();
            BuildDetailModels();
            NotifyPropertyChanged(nameof(ModifiersSummary));
        }

        /// <summary>
        /// Product or modifier
        /// </summary>
        public SalesOrderDetail SalesOrderDetail
        {
            get => _SalesOrderDetail;
            set
            {
                // Setting the same reference is a no-op, so no duplicate handler is attached.
                if (_SalesOrderDetail == value) return;
                // Detach from the old detail before swapping so a replaced detail no longer raises
                // notifications on this model.
                if (_SalesOrderDetail != null)
                    _SalesOrderDetail.PropertyChanged -= OnSalesOrderDetailPropertyChanged;
                _SalesOrderDetail = value;
                if (_SalesOrderDetail != null)
                    _SalesOrderDetail.PropertyChanged += OnSalesOrderDetailPropertyChanged;
                // DetailModels are not rebuilt here; call RefreshDetailModels if the new detail
                // has different children.
                NotifyPropertyChanged(nameof(SalesOrderDetail));
                NotifyPropertyChanged(nameof(HasModifiers));
                NotifyPropertyChanged(nameof(IsSetDetailElement));
            }
        }

        /// <summary>
        /// Appearance configuration for colors and sizes
        /// </summary>
        public PosAppearanceConfig PosAppearanceConfig
        {
            get => _PosAppearanceConfig;
            set
            {
                if (_PosAppearanceConfig == value) return;
                _PosAppearanceConfig = value;
                NotifyPropertyChanged(nameof(PosAppearanceConfig));
            }
        }

        /// <summary>
        /// Command for + (increase) button
        /// </summary>
        public ICommand PlusCommand { get; private set; }

        /// <summary>
        /// Command for - (decrease) button
        /// </summary>
        public ICommand MinusCommand { get; private set; }

        /// <summary>
        /// Command for delete button
        /// </summary>
        public ICommand DeleteCommand { get; private set; }

        /// <summary>
        /// Command for edit button
        /// </summary>
        public ICommand EditCommand { get; private set; }

        /// <summary>
        /// Effective quantity
        /// Displayed instead of raw SalesOrderDetail.Qty
        /// </summary>
        public double EffectiveQty
        {
            get => _EffectiveQty;
            set
            {
                // Exact double comparison; an equal value raises nothing, which is why
                // NotifyDisplayQtyChanged exists to force a rebind.
                if (_EffectiveQty == value) return;
                _EffectiveQty = value;
                NotifyPropertyChanged(nameof(EffectiveQty));
            }
        }

        /// <summary>
        /// Force rebind when the model is reused in the same cart row (same <see cref="SalesOrderDetail"/> reference).
        /// </summary>
        public void NotifyDisplayQtyChanged() => NotifyPropertyChanged(nameof(EffectiveQty));

        /// <summary>
        /// True if the line has modifiers (sub-details)
        /// </summary>
        public bool HasModifiers => SalesOrderDetail?.SalesOrderDetails != null && SalesOrderDetail.SalesOrderDetails.Length > 0;

        /// <summary>
        /// True if the line is a detail element of a set
        /// </summary>
        public bool IsSetDetailElement => SalesOrderDetail?.HasSetElementDetailFlag ?? false;

        /// <summary>
        /// Adjective comments for the product (e.g. cooking level)
        /// </summary>
        public string AdjectiveComments =>
            SalesOrderDetail?.SalesOrderDetailAdjectives == null || SalesOrderDetail.SalesOrderDetailAdjectives.Length == 0
                ? string.Empty
                : string.Join(", ", SalesOrderDetail.SalesOrderDetailAdjectives.OrderBy(a => a.Index).Select(a => AdjectiveTranslationService.GetTranslatedNameByOriginalName(a.Name)));

        /// <summary>
        /// True if the product has adjectives/comments
        /// </summary>
        public bool HasAdjectives => !string.IsNullOrEmpty(AdjectiveComments);

        /// <summary>
        /// Translated name of the product for display purposes
        /// </summary>
        public string TranslatedName
        {
            get
            {
                string originalName = SalesOrderDetail?.Name ?? string.Empty;
                if (string.IsNullOrEmpty(originalName))
                    return string.Empty;

                return ProductTranslationService.GetTranslatedName(originalName, originalName);
            }
        }

        /// <summary>
        /// Summary string of all modifiers with their prices (for editing display)
        /// Exemple: "+Gorgonzola (+2,5€), +Fromage de chèvre (+3.5€)"
        /// Uses the translated name if available
        /// </summary>
        public string ModifiersSummary
        {
            get
            {
                // Empty string when there are no child models, even if the detail's own array is
                // not empty but was never synchronised.
                if (DetailModels.Count == 0)
                    return string.Empty;

                return string.Join("\n", DetailModels.Select(m =>
                {
                    var translatedName = m.TranslatedName;
                    var modifierText = "+ " + translatedName;

                    // The price suffix is appended only when the detail provides a price string; a
                    // free modifier with an empty string shows no price.
                    if (!string.IsNullOrEmpty(m.SalesOrderDetail.UniPriceString))
                        modifierText += " (+" + m.SalesOrderDetail.UniPriceString + SystemConfig.CurrencySign + ")";

                    // Quantity 1 is implied; e.g. Qty 2 appends " x2".
                    if (m.SalesOrderDetail.Qty != 1)
                        modifierText += $" x{m.SalesOrderDetail.Qty}";

                    if (m.HasAdjectives)
                        modifierText += " (" + m.AdjectiveComments + ")";

                    // Only one nested level is shown, joined by commas; grandchildren of the
                    // sub-modifiers are not listed.
                    if (m.DetailModels.Count > 0)
                    {
                        var subModifiers = string.Join(", ", m.DetailModels.Select(sub =>
                        {
                            var subText = sub.TranslatedName;
                            if (sub.SalesOrderDetail.Qty != 1)
                                subText += $" x{sub.SalesOrderDetail.Qty}";
                            if (sub.HasAdjectives)
                                subText += " (" + sub.AdjectiveComments + ")";
                            return subText;
                        }));
                        modifierText += " : " + subModifiers;
                    }

                    return modifierText;
                }));
            }
        }

        /// <summary>
        /// Forward child-collection and adjective changes to composite properties.
        /// </summary>
        private void OnSalesOrderDetailPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the child array and adjective array are forwarded; other detail changes (e.g.
            // Name) do not refresh TranslatedName from here.
            if (e.PropertyName == nameof(SalesOrderDetail.SalesOrderDetails))
            {
                NotifyPropertyChanged(nameof(HasModifiers));
                NotifyPropertyChanged(nameof(ModifiersSummary));
            }
            else if (e.PropertyName == nameof(SalesOrderDetail.SalesOrderDetailAdjectives))
            {
                NotifyPropertyChanged(nameof(AdjectiveComments));
                NotifyPropertyChanged(nameof(HasAdjectives));
            }
        }
    }
}
