/*
 * Presents one sales order line, and recursively its nested lines, as a bindable kiosk cart entry.
 * The model listens to its SalesOrderDetail's PropertyChanged and re-raises the display properties
 * derived from it. Each nested line gets its own child model, which shares the parent's commands,
 * appearance config and included-extra ids. A child's changes to its name, adjectives or summary
 * bubble up as ModifiersSummary changes, so a change at any depth refreshes the top-level summary.
 * Names are translated, and lines with the discount product id are labelled from tokens in their
 * AdditionalInfo and adjectives rather than from their product name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Brimera.Objects;
using Brimera.ApplicationObjects;
using Brimera.Objects.Services;
using SelvoLio.Services.Kiosk;
using SelvoLio.Views.Kiosk;
using Microsoft.Maui.Controls;
using Brimera.Objects.Kiosk;

namespace SelvoLio.ViewModels
{
    public class KioskSalesOrderDetailModel : BaseObject
    {
        /// <summary>
        /// Product ids, compared as the strings produced by ProductId.ToString(), whose lines
        /// belong to the offer and so get no price suffix in ModifiersSummary; null counts as an
        /// empty set.
        /// </summary>
        private ISet<string> _IncludedExtraProductIds;
        private SalesOrderDetail _SalesOrderDetail;
        private KioskAppearanceConfig _KioskAppearanceConfig;
        /// <summary>
        /// One child model per nested SalesOrderDetail, in the same order. Each rebuild replaces
        /// the list instance rather than clearing it, so a held reference goes stale after a
        /// rebuild.
        /// </summary>
        public List<KioskSalesOrderDetailModel> DetailModels { get; set; } = new();
        private bool _IsQuantityAdjustable = true;
        public KioskSalesOrderDetailModel(SalesOrderDetail salesOrderDetail, System.Windows.Input.ICommand plusCommand, System.Windows.Input.ICommand minusCommand, System.Windows.Input.ICommand deleteCommand, System.Windows.Input.ICommand editCommand, KioskAppearanceConfig kioskAppearanceConfig, ISet<string> includedExtraProductIds = null, ImageSource productImage = null)
        {
            _SalesOrderDetail = salesOrderDetail;
            _SalesOrderDetail.PropertyChanged += OnSalesOrderDetailPropertyChanged;
            this.PlusCommand = plusCommand;
            this.MinusCommand = minusCommand;
            DeleteCommand = deleteCommand;
            EditCommand = editCommand;
            _KioskAppearanceConfig = kioskAppearanceConfig;
            // Discount lines cannot have their quantity changed; every other product starts
            // adjustable.
            _IsQuantityAdjustable = salesOrderDetail.ProductId != Product.DiscountProductId;
            _IncludedExtraProductIds = includedExtraProductIds;
            ProductImage = productImage;
            // Runs last because the child models are created from the commands, config and
            // included ids assigned above; run earlier, the children would receive null for all of
            // them.
            RebuildDetailModels();
        }

        public ImageSource ProductImage { get; }
        public ISet<string> IncludedExtraProductIds
        {
            get => _IncludedExtraProductIds;
            set
            {
                _IncludedExtraProductIds = value;
                // Each child's own setter pushes the set further down, so the whole tree ends up
                // sharing one set.
                foreach (var detail in DetailModels)
                    detail.IncludedExtraProductIds = value;
                NotifyPropertyChanged(nameof(ModifiersSummary));
                NotifyPropertyChanged(nameof(HasModifiers));
            }
        }

        public SalesOrderDetail SalesOrderDetail
        {
            get => _SalesOrderDetail;
            set
            {
                // Reassigning the same instance skips the resubscribe and rebuild, but still
                // re-raises TranslatedName so that bindings re-read the name.
                if (_SalesOrderDetail == value) { NotifyPropertyChanged(nameof(TranslatedName)); return; }
                // Detaching from the old detail first keeps it from raising notifications on this
                // model after the swap.
                if (_SalesOrderDetail is not null)
                    _SalesOrderDetail.PropertyChanged -= OnSalesOrderDetailPropertyChanged;
                _SalesOrderDetail = value;
                if (_SalesOrderDetail is not null)
                    _SalesOrderDetail.PropertyChanged += OnSalesOrderDetailPropertyChanged;
                // The children are rebuilt before the notifications, so the summary properties
                // read the new tree.
                RebuildDetailModels();
                NotifyPropertyChanged(nameof(SalesOrderDetail));
                NotifyPropertyChanged(nameof(ModifiersSummary));
                NotifyPropertyChanged(nameof(HasModifiers));
                NotifyPropertyChanged(nameof(HasEditableModifiers));
                NotifyPropertyChanged(nameof(TranslatedName));
                NotifyPropertyChanged(nameof(AdjectiveComments));
                NotifyPropertyChanged(nameof(HasAdjectives));
            }
        }
        private void RebuildDetailModels()
        {
            DetailModels = new();
            // A null detail or a null nested collection leaves the list empty, which makes
            // ModifiersSummary empty and HasModifiers false.
            if (_SalesOrderDetail?.SalesOrderDetails == null) return;
            foreach (SalesOrderDetail Detail in _SalesOrderDetail.SalesOrderDetails)
            {
                // Children get the same commands, config and included ids but no image. Each
                // child's constructor builds its own children, so the whole nesting is mirrored.
                KioskSalesOrderDetailModel detailModel = new(Detail, PlusCommand, MinusCommand, DeleteCommand, EditCommand, _KioskAppearanceConfig, _IncludedExtraProductIds);
                detailModel.PropertyChanged += (_, e) =>
                {
                    // ModifiersSummary is itself one of the watched names, so a change two levels
                    // down reaches the top as a chain of ModifiersSummary notifications.
                    if (e.PropertyName == nameof(AdjectiveComments) ||
                        e.PropertyName == nameof(TranslatedName) ||
                        e.PropertyName == nameof(ModifiersSummary))
                        NotifyPropertyChanged(nameof(ModifiersSummary));
                };
                DetailModels.Add(detailModel);
            }
        }
        public KioskAppearanceConfig KioskAppearanceConfig
        {
            get => _KioskAppearanceConfig;
            set
            {
                if (_KioskAppearanceConfig == value) { return; }
                _KioskAppearanceConfig = value;
                NotifyPropertyChanged(nameof(KioskAppearanceConfig));
                // DetailForeColor is derived from the config, so it is re-raised as well; child
                // models keep the config they were built with.
                NotifyPropertyChanged(nameof(DetailForeColor));

            }
        }

        public string DetailForeColor
        {
            get
            {
                // Falls back from the cart detail colour to the palette's OnSurface colour, and
                // then to white; null and empty strings both count as unset.
                var foreColor = KioskAppearanceConfig?.Cart?.Detail?.ForeColor;
                if (string.IsNullOrEmpty(foreColor))
                    return KioskAppearanceConfig?.General?.Palette?.OnSurface ?? "#FFFFFF";
                return foreColor;
            }
        }

        public ICommand PlusCommand { get; private set; }
        public ICommand MinusCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand EditCommand { get; private set; }
        public bool HasModifiers => !string.IsNullOrEmpty(ModifiersSummary);
        /// <summary>
        /// True only when at least one nested line is not the discount product; a null detail or
        /// null collection gives false.
        /// </summary>
        public bool HasEditableModifiers => SalesOrderDetail?.SalesOrderDetails?.Any(d => d.ProductId != Product.DiscountProductId) == true;
        public bool IsQuantityAdjustable
        {
            get => _IsQuantityAdjustable;
            set
            {
                if (_IsQuantityAdjustable == value) return;
                _IsQuantityAdjustable = value;
                NotifyPropertyChanged(nameof(IsQuantityAdjustable));
            }
        }

        public string AdjectiveComments
        {
            get
            {
                // A null or empty adjective array gives an empty string, which also makes
                // HasAdjectives false.
                if (SalesOrderDetail?.SalesOrderDetailAdjectives == null || SalesOrderDetail.SalesOrderDetailAdjectives.Length == 0)
                    return string.Empty;
                return string.Join(", ", SalesOrderDetail.SalesOrderDetailAdjectives
                    .Where(a => a?.Name?.StartsWith("lbId:") != true
                             && a?.Name?.StartsWith("productId:") != true
                             && a?.Name?.StartsWith("lbPts:") != true
                             && a?.Name?.StartsWith("lbPct:") != true)
                    .OrderBy(a => a.Index)
                    .Select(a => AdjectiveTranslationService.GetTranslatedNameByOriginalName(a.Name)));
            }
        }
        public bool HasAdjectives => !string.IsNullOrEmpty(AdjectiveComments);
        public string TranslatedName
        {
            get
            {
                if (SalesOrderDetail?.ProductId == Product.DiscountProductId)
                {
                    // A discount line with any token adjective is shown as an offered product;
                    // otherwise it is shown as a percentage or an amount off.
                    if (SalesOrderDetail?.SalesOrderDetailAdjectives?.Any(a =>
                            a?.Name?.StartsWith("lbId:") == true
                         || a?.Name?.StartsWith("productId:") == true
                         || a?.Name?.StartsWith("lbPts:") == true
                         || a?.Name?.StartsWith("lbPct:") == true) == true)
                        return GetLittleBillOfferedProductLabel(SalesOrderDetail?.AdditionalInfo);

                    return GetLittleBillDiscountLabel(
                        KioskLittleBillRules.ExtractLittleBillToken(SalesOrderDetail?.AdditionalInfo, "lbPct:"),
                        SalesOrderDetail?.DiscountValue ?? 0m);
                }

                // Ordinary lines use their name as both the translation key and the fallback text;
                // a null or empty name gives an empty string.
                var name = SalesOrderDetail?.Name ?? string.Empty;
                if (string.IsNullOrEmpty(name)) return string.Empty;
                return ProductTranslationService.GetTranslatedName(name, name);
            }
        }

        private static string GetLittleBillDiscountLabel(string pctToken, decimal discountValue)
        {
            var label = KioskTranslation.Get("DiscountLabel");
            // Parsing uses the invariant culture, so a token such as "12.50" reads the same on
            // every device; the "0.##" format trims it to "12.5", giving the label followed by "
            // 12.5%".
            if (decimal.TryParse(pctToken, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var pct))
                return label + " " + pct.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "%";
            // Without a parsable percentage, a non-zero amount is shown without its sign, so -3
            // and 3 both show FormatAmount(3); zero leaves the bare label.
            if (discountValue != 0m)
                return label + " " + SystemConfig.FormatAmount(System.Math.Abs(discountValue));
            return label;
        }

        private static string GetLittleBillOfferedProductLabel(string additionalInfo)
        {
            var label = KioskTranslation.Get("OfferedProductLabel");
            var lbName = KioskLittleBillRules.ExtractLittleBillToken(additionalInfo, "lbName:");
            // With no lbName token the bare label is returned; otherwise the translated product
            // name follows it in parentheses.
            if (string.IsNullOrEmpty(lbName)) return label;
            var translated = ProductTranslationService.GetTranslatedName(lbName, lbName);
            return label + " (" + translated + ")";
        }

        public string ModifiersSummary
        {
            get
            {
                if (DetailModels.Count == 0) return string.Empty;
                return string.Join(" - ", DetailModels.Select(m =>
                {
                    // Included extras are looked up by the string form of the child's ProductId in
                    // this model's set, not in the child's.
                    var isIncluded = IncludedExtraProductIds?.Contains(m.SalesOrderDetail.ProductId.ToString()) == true;
                    var name = m.TranslatedName;
                    // A zero UnitPrice falls back to DiscountValue, so discount children still
                    // show an amount. The suffix is skipped for included, free or zero-priced
                    // lines, and only positive amounts get a "+". For example, Cheese at 1.50 and
                    // an included Bacon give "Cheese (+" + FormatAmount(1.50) + ") - Bacon".
                    var price = m.SalesOrderDetail.UnitPrice != 0 ? m.SalesOrderDetail.UnitPrice : m.SalesOrderDetail.DiscountValue;
                    if (!isIncluded && !m.SalesOrderDetail.IsFree && price != 0)
                        name += " (" + (price > 0 ? "+" : string.Empty) + SystemConfig.FormatAmount(price) + ")";
                    if (m.HasAdjectives)
                        name += " (" + m.AdjectiveComments + ")";
                    // Grandchildren are appended after " : " with their names and adjectives only,
                    // without prices; lines nested deeper than that do not appear in this text.
                    if (m.DetailModels.Count > 0)
                    {
                        var subParts = string.Join(", ", m.DetailModels.Select(sub =>
                        {
                            var subName = sub.TranslatedName;
                            if (sub.HasAdjectives)
                                subName += " (" + sub.AdjectiveComments + ")";
                            return subName;
                        }));
                        name += " : " + subParts;
                    }
                    return name;
                }));
            }
        }
        private void OnSalesOrderDetailPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each change on the wrapped detail raises only the derived properties that read the
            // changed member.
            if (e.PropertyName == nameof(SalesOrderDetail.SalesOrderDetails))
            {
                NotifyPropertyChanged(nameof(HasModifiers));
                NotifyPropertyChanged(nameof(HasEditableModifiers));
                NotifyPropertyChanged(nameof(ModifiersSummary));
            }
            else if (e.PropertyName == nameof(SalesOrderDetail.SalesOrderDetailAdjectives))
            {
                NotifyPropertyChanged(nameof(AdjectiveComments));
                NotifyPropertyChanged(nameof(HasAdjectives));
            }
            else if (e.PropertyName == nameof(SalesOrderDetail.AdditionalInfo) ||
                     e.PropertyName == nameof(SalesOrderDetail.DiscountValue))
            {
                // The discount labels are built from AdditionalInfo and DiscountValue, so a change
                // to either refreshes the name.
                NotifyPropertyChanged(nameof(TranslatedName));
            }
        }
    }
}
;
