/*
 * Holds the state of one product page entry in the point-of-sale screen: the ProductPage it shows,
 * its touch command, its size, font and colors, and whether it is the selected page. Setters raise
 * change notifications only on a real change. The selection flag switches the computed background
 * between the selected color and the normal one. ProductColumns is the grid width that each
 * PosProductItemModel multiplies by its row to compute its own Index.
 */
#nullable disable
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;
using System.Windows.Input;

namespace SelvoLio.ViewModels
{
    public class PosProductPageModel : BaseObject
    {
        public UIImageConfig ImageConfig { get; set; }
        public UITextConfig TextConfig { get; set; }
        /// <summary>
        /// Stores the page and the touch command directly in fields, so construction raises no
        /// change notifications.
        /// </summary>
        public PosProductPageModel(ProductPage productPage, ICommand itemTouchCommand)
        {
            _ProductPage = productPage;
            ItemTouchCommand = itemTouchCommand;
        }
        private ProductPage _ProductPage;
        public ProductPage ProductPage
        {
            get => _ProductPage;
            set
            {
                // Compared by reference: assigning an equal but distinct ProductPage instance
                // still notifies.
                if (ReferenceEquals(_ProductPage, value))
                    return;
                _ProductPage = value;
                NotifyPropertyChanged("ProductPage");
            }
        }
        private int _Width = 180;
        public int Width
        {
            get { return _Width; }
            set
            {
                if (_Width == value) return;
                _Width = value;
                NotifyPropertyChanged(nameof(Width));
            }
        }

        private int _Height = 140;
        public int Height
        {
            get { return _Height; }
            set
            {
                if (_Height == value) return;
                _Height = value;
                NotifyPropertyChanged(nameof(Height));
            }
        }

        private string _Margin = "4";
        public string Margin
        {
            get { return _Margin; }
            set
            {
                if (_Margin == value) return;
                _Margin = value;
                NotifyPropertyChanged(nameof(Margin));
            }
        }

        private int _FontSize = 16;
        public int FontSize
        {
            get { return _FontSize; }
            set
            {
                if (_FontSize == value) return;
                _FontSize = value;
                NotifyPropertyChanged(nameof(FontSize));
            }
        }

        /// <summary>
        /// Page labels start bold unless a caller changes this.
        /// </summary>
        private Brimera.Objects.UIConfig.EUIFontAttributes _FontAttributes = Brimera.Objects.UIConfig.EUIFontAttributes.Bold;
        public Brimera.Objects.UIConfig.EUIFontAttributes FontAttributes
        {
            get { return _FontAttributes; }
            set
            {
                if (_FontAttributes == value) return;
                _FontAttributes = value;
                NotifyPropertyChanged(nameof(FontAttributes));
            }
        }
        /// <summary>
        /// The private setter means only the constructor assigns this command.
        /// </summary>
        public ICommand ItemTouchCommand { get; private set; }
        private bool _IsSelected;
        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                if (_IsSelected == value)
                    return;

                _IsSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
                // ActiveBackColor reads IsSelected, so it is re-announced here so the background
                // swaps between the selected and normal color.
                NotifyPropertyChanged(nameof(ActiveBackColor));
            }
        }
        /// <summary>
        /// Starts as Transparent formatted as an ARGB hex string with alpha included. While this
        /// default is kept, a selected page gets a transparent active background.
        /// </summary>
        private string _SelectedBorderColor = Microsoft.Maui.Graphics.Colors.Transparent.ToArgbHex(true);
        public string SelectedBorderColor
        {
            get => _SelectedBorderColor;
            set
            {
                if (_SelectedBorderColor == value)
                    return;

                _SelectedBorderColor = value;
                NotifyPropertyChanged(nameof(SelectedBorderColor));
            }
        }

        /// <summary>
        /// A selected page uses SelectedBorderColor as its background and an unselected one uses
        /// BackColor. With the defaults, a selected page shows transparent and an unselected one
        /// shows Silver.
        /// </summary>
        public string ActiveBackColor => IsSelected ? SelectedBorderColor : BackColor;

        #region Posproduct Item component

        private string _Name = string.Empty;
        public string Name
        {
            get => _Name;
            set
            {
                if (_Name == value)
                    return;

                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }
        private string _BackColor = "Silver";
        public string BackColor
        {
            get => _BackColor;
            set
            {
                if (_BackColor == value)
                    return;

                _BackColor = value;
                NotifyPropertyChanged("BackColor");
            }
        }
        private string _TextColor = "Black";
        public string TextColor
        {
            get => _TextColor;
            set
            {
                if (_TextColor == value)
                    return;

                _TextColor = value;
                NotifyPropertyChanged("TextColor");
            }
        }
        private string _ImageName;
        public string ImageName
        {
            get => _ImageName;
            set
            {
                if (_ImageName == value)
                    return;

                _ImageName = value;
                NotifyPropertyChanged("ImageName");
            }
        }

        /// <summary>
        /// The default is whatever text Colors.Transparent.ToString() produces, whereas
        /// SelectedBorderColor uses the ToArgbHex form.
        /// </summary>
        private string _BorderColor = Microsoft.Maui.Graphics.Colors.Transparent.ToString();
        public string BorderColor
        {
            get => _BorderColor;
            set
            {
                if (_BorderColor == value) return;
                _BorderColor = value;
                NotifyPropertyChanged(nameof(BorderColor));
            }
        }

        private int _BorderWidth = 0;
        public int BorderWidth
        {
            get => _BorderWidth;
            set
            {
                if (_BorderWidth == value) return;
                _BorderWidth = value;
                NotifyPropertyChanged(nameof(BorderWidth));
            }
        }

        private string _BorderCornerRadius = "10";
        public string BorderCornerRadius
        {
            get => _BorderCornerRadius;
            set
            {
                if (_BorderCornerRadius == value) return;
                _BorderCornerRadius = value;
                NotifyPropertyChanged(nameof(BorderCornerRadius));
            }
        }

        /// <summary>
        /// This is the column count of the page's product grid. PosProductItemModel.Index
        /// multiplies an item's row by it and adds the item's column. With the default 3, an item
        /// at row 1, column 2 has index 5.
        /// </summary>
        private int _ProductColumns = 3;
        public int ProductColumns
        {
            get => _ProductColumns;
            set
            {
                if (_ProductColumns == value)
                    return;

                _ProductColumns = value;
                NotifyPropertyChanged("ProductColumns");
            }
        }
        public void RefreshStockProperties() { }
        #endregion
    }
}
