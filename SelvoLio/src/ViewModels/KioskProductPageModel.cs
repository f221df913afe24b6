/*
 * Holds the bindable state of one product page button: the wrapped page, its touch command and its
 * border, text and colour settings. Each settable property raises PropertyChanged only on a real
 * change. ActiveBackColor derives the displayed background from the selection state. A page image
 * switches the layout between an image row and a stretching filler row.
 */
using System.Windows.Input;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Graphics;

namespace SelvoLio.ViewModels;

/// <summary>
/// The page and the touch command come in through the primary constructor. The command has a
/// private setter, so it stays fixed for the life of the model.
/// </summary>
public class KioskProductPageModel(ProductPage productPage, ICommand itemTouchCommand) : BaseObject
{
    private ProductPage _ProductPage = productPage;
    private bool _IsSelected;
    private string _ImageName;
    private int _BorderWidth;
    private string _Margin = "4";
    private int _FontSize = 16;
    private EUIFontAttributes _FontAttributes = EUIFontAttributes.Bold;
    /// <summary>
    /// The selected colour starts as transparent in ARGB hex form. An unconfigured selected page
    /// therefore shows a transparent background through ActiveBackColor.
    /// </summary>
    private string _SelectedBorderColor = Colors.Transparent.ToArgbHex(true);

    public ProductPage ProductPage
    {
        get => _ProductPage;
        set
        {
            if (_ProductPage == value) return;
            _ProductPage = value;
            NotifyPropertyChanged(nameof(ProductPage));
        }
    }
    public string Margin
    {
        get => _Margin;
        set
        {
            if (_Margin == value) return;
            _Margin = value;
            NotifyPropertyChanged(nameof(Margin));
        }
    }
    public int FontSize
    {
        get => _FontSize;
        set
        {
            if (_FontSize == value) return;
            _FontSize = value;
            NotifyPropertyChanged(nameof(FontSize));
        }
    }
    public EUIFontAttributes FontAttributes
    {
        get => _FontAttributes;
        set
        {
            if (_FontAttributes == value) return;
            _FontAttributes = value;
            NotifyPropertyChanged(nameof(FontAttributes));
        }
    }
    public ICommand ItemTouchCommand { get; private set; } = itemTouchCommand;
    public bool IsSelected
    {
        get => _IsSelected;
        set
        {
            if (_IsSelected == value) return;
            _IsSelected = value;
            NotifyPropertyChanged(nameof(IsSelected));
            // ActiveBackColor depends on IsSelected, so it is raised here as well.
            NotifyPropertyChanged(nameof(ActiveBackColor));
        }
    }
    public string SelectedBorderColor
    {
        get => _SelectedBorderColor;
        set
        {
            if (_SelectedBorderColor == value) return;
            _SelectedBorderColor = value;
            NotifyPropertyChanged(nameof(SelectedBorderColor));
        }
    }
    /// <summary>
    /// The selected page reuses SelectedBorderColor as its background. This value is re-announced
    /// only when IsSelected changes, so a later change to BackColor or SelectedBorderColor reaches
    /// the view on the next selection change or rebind.
    /// </summary>
    public string ActiveBackColor => IsSelected ? SelectedBorderColor : BackColor;
    private string _Name = string.Empty;
    public string Name
    {
        get => _Name;
        set
        {
            if (_Name == value) return;
            _Name = value;
            NotifyPropertyChanged(nameof(Name));
        }
    }
    private string _BackColor = "Silver";
    public string BackColor
    {
        get => _BackColor;
        set
        {
            if (_BackColor == value) return;
            _BackColor = value;
            NotifyPropertyChanged(nameof(BackColor));
        }
    }
    private string _TextColor = "Black";
    public string TextColor
    {
        get => _TextColor;
        set
        {
            if (_TextColor == value) return;
            _TextColor = value;
            NotifyPropertyChanged(nameof(TextColor));
        }
    }
    public string ImageName
    {
        get => _ImageName;
        set
        {
            if (_ImageName == value) return;
            _ImageName = value;
            NotifyPropertyChanged(nameof(ImageName));
        }
    }
    private string _BorderColor = Colors.Transparent.ToString();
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
    private int _ProductColumns = 3;
    public int ProductColumns
    {
        get => _ProductColumns;
        set
        {
            if (_ProductColumns == value) return;
            _ProductColumns = value;
            NotifyPropertyChanged(nameof(ProductColumns));
        }
    }

    // Size of the page button; -1 leaves the size to the layout.
    public int Height { get; set; } = -1;
    public int Width { get; set; } = -1;

    /// <summary>
    /// PageImage has no change notification, so HasPageImage and the filler row height reflect
    /// whatever image was set before binding.
    /// </summary>
    public ImageSource PageImage { get; set; }
    public bool HasPageImage => PageImage is not null;
    /// <summary>
    /// Without an image, the filler row takes the remaining space as a star row. With an image it
    /// collapses to zero so the image can use that height.
    /// </summary>
    public GridLength BottomFillerRowHeight => HasPageImage ? new GridLength(0) : GridLength.Star;

    public UIImageConfig ImageConfig { get; set; }
    public UITextConfig TextConfig { get; set; }

    public void RefreshStockProperties()
    {
    }
}
