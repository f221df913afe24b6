using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services;
using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using SelvoLio.Views.Products.Admin.ProductList;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Globalization;
using System.Windows.Input;

namespace SelvoLio.ViewModels
{
    public partial class ProductModel : ObservableObject
    {
        /// <summary>
        /// Wraps a product for a list card. Each "Has..." flag is true when the matching display
        /// text is not empty.
        /// </summary>
        public ProductModel(Product product)
        {
            _Product = product;
        }

        public ICommand SelectCommand { get; init; }

        [ObservableProperty]
        private Product _Product;

        [ObservableProperty]
        private bool _IsSelected;

        #region // ImageSource

        /// <summary>
        /// One converter instance is shared by all cards.
        /// </summary>
        private static readonly AccountingAccountGrougCodeToNameConverter S_AccountingGroupConverter = new();

        /// <summary>
        /// Image du produit.
        /// </summary>
        private Microsoft.Maui.Controls.ImageSource? _ImageSource;
        public Microsoft.Maui.Controls.ImageSource? ImageSource
        {
            get
            {
                // The image is resolved once and then cached, even when it resolves to null.
                // Changing Product.ImageSource later does not refresh it, and no change
                // notification is raised.
                if (!_IsImageSourceResolved)
                {
                    _ImageSource = ProductImageToImageSourceConverter.ResolveProductImageSource(Product.ImageSource);
                    _IsImageSourceResolved = true;
                }

                return _ImageSource;
            }
        }
        private bool _IsImageSourceResolved;

        /// <summary>
        /// Indique si le produit n'a pas d'image.
        /// </summary>
        public bool HasNoImage
        {
            get { return ImageSource == null; }
        }

        #endregion

        #region // CategoryDisplay

        /// <summary>
        /// Catégorie du produit et sous-catégorie.
        /// </summary>
        public string CategoryDisplay
        {
            get
            {
                return $"{Product.ProductCategoryName} - {Product.ProductSubCategoryName}";
            }
        }

        #endregion

        #region // CodeDisplay

        /// <summary>
        /// Codes du produit (code interne, code barre).
        /// </summary>
        public string CodeDisplay
        {
            get
            {
                var internalCode = Product.InternalCode;
                var barCode = Product.BarCode;

                var codeDisplay = string.Empty;

                // Null and empty count as missing. With internal code "A12" and bar code "300",
                // the text is "A12 - 300". With only one of them, that one is shown alone. With
                // neither, the text is empty, so HasCode is false.
                if ((internalCode == null || internalCode == "")
                    &&
                    (barCode == null || barCode == ""))
                {
                    codeDisplay = string.Empty;
                }
                else if ((barCode == null || barCode == ""))
                {
                    codeDisplay = internalCode!;
                }
                else if ((internalCode == null || internalCode == ""))
                {
                    codeDisplay = barCode!;
                }
                else
                {
                    codeDisplay = $"{internalCode} - {barCode}";
                }

                return codeDisplay;
            }
        }
        /// <summary>
        /// Indique si le produit a un code.
        /// </summary>
        public bool HasCode
        {
            get { return CodeDisplay.Length > 0; }
        }

        #endregion

        #region // TaxDisplay

        /// <summary>
        /// Taxe du produit et montant.
        /// </summary>
        public string TaxDisplay
        {
            get
            {
                // A real tax id shows the formatted rate, while no id or Guid.Empty shows the
                // generic sales-tax label. The amount always follows with two decimals, for
                // example "... 1.20".
                return $"{(Product.DefaultTaxId.HasValue && Product.DefaultTaxId.Value != Guid.Empty ? $"{string.Format(ProductListRes.TaxFormat, Product.TaxRate)}" : ProductListRes.SalesTax)}  {Product.TaxAmount:0.00}";
            }
        }

        #endregion

        #region // CostDisplay

        /// <summary>
        /// Prix d'achat sans la taxe du produit.
        /// </summary>
        public string CostDisplay
        {
            get
            {
                // A null cost gives empty text, which hides the cost line. A cost of zero still
                // shows "PA HT 0.00".
                if (Product.UnitCostPriceTaxExcluding is decimal cost)
                    return $"PA HT  {cost:0.00}";
                return string.Empty;
            }
        }

        /// <summary>
        /// Indique si le produit a un prix d'achat sans la taxe.
        /// </summary>
        public bool HasCost
        {
            get { return CostDisplay.Length > 0; }
        }

        #endregion

        #region // PrintLocationsDisplay

        /// <summary>
        /// Emplacements d'impression du produit dans le restaurant.
        /// </summary>
        public string PrintLocationsDisplay
        {
            // The print locations value is converted through its string form. An empty result
            // hides the line.
            get { return Converters.PrinterNameConverter.Convert(Product.PrintLocations.ToString()); }
        }

        /// <summary>
        /// Indique si le produit a des emplacements d'impression dans le restaurant.
        /// </summary>
        public bool HasPrintLocations
        {
            get { return PrintLocationsDisplay.Length > 0; }
        }

        #endregion

        #region // LevelDisplay

        /// <summary>
        /// Niveau d'impression.
        /// </summary>
        public string LevelDisplay
        {
            get
            {
                // Without a level, the text is empty and HasLevel is false.
                if (Product.AffectedLevel is int level)
                    return SalesOrderDetailLevel.GetLevelDisplayName(level, true);
                return string.Empty;
            }
        }

        /// <summary>
        /// Indique si le produit à un niveau.
        /// </summary>
        public bool HasLevel
        {
            get { return LevelDisplay.Length > 0; }
        }

        #endregion

        #region // AccountingGroupDisplay

        /// <summary>
        /// Groupe comptable utilisé dans les écritures comptables.
        /// </summary>
        public string AccountingGroupDisplay
        {
            // A non-string or null converter result becomes an empty string, which hides the
            // group.
            get { return S_AccountingGroupConverter.Convert(Product.AccountingAccountGroupCode, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) as string ?? string.Empty; }
        }

        /// <summary>
        /// Indique si le produit à un groupe comptable.
        /// </summary>
        public bool HasAccountingGroup
        {
            get { return AccountingGroupDisplay.Length > 0; }
        }

        #endregion

        #region // VoucherDisplay

        /// <summary>
        /// Durée d'utilisation en jour d'un coupon.
        /// </summary>
        public string VoucherDisplay
        {
            // The duration is shown with no decimals, for example 30 gives "Coup (30J)".
            get { return $"Coup ({Product.Duration:0}J)"; }
        }

        #endregion


    }

}
