/*
 * Read-only view-model contract for one item in a kiosk choice list: appearance configs and
 * colours, image, selection and availability, prices, quantity text and badges, and four commands
 * for plus, minus, touch and info. With getters only, changes reach the item through these
 * commands rather than setters.
 */
using System.Windows.Input;

namespace SelvoLio.ViewModels;

public interface IKioskChoiceItemModel
{
    public Brimera.Objects.Kiosk.KioskAppearanceConfig KioskAppearanceConfig { get; }
    public Brimera.Objects.UIConfig.UIButtonConfig ItemLineButtonConfig { get; }
    public Brimera.Objects.UIConfig.UIButtonConfig ItemTileButtonConfig { get; }
    public Brimera.Objects.UIConfig.UITextConfig PriceTextConfig { get; }
    public string Name { get; }
    public ImageSource ProductImage { get; }
    public bool HasProductImage { get; }
    public GridLength BottomFillerRowHeight { get; }
    public bool IsSelected { get; }
    public bool IsUnavailable { get; }
    public string UnavailableMessage { get; }
    public string BackColor { get; }
    public string BorderColor { get; }
    public double BorderWidth { get; }
    public string CornerRadius { get; }
    public string SelectionBadgeColor { get; }
    public string OnPrimaryColor { get; }
    /// <summary>
    /// Each price has its own Show flag, so even a zero price can be shown or hidden.
    /// </summary>
    public bool ShowPrice { get; }
    public decimal Price { get; }
    public bool ShowSecondaryPrice { get; }
    public decimal SecondaryPrice { get; }
    public bool ShowQtyBadge { get; }
    public bool ShowTileQtyBadge { get; }
    /// <summary>
    /// Quantity is exposed as text, so formatting is left to the implementation.
    /// </summary>
    public string QtyText { get; }
    public bool HasCounter { get; }
    public ICommand PlusQtyCommand { get; }
    public ICommand MinusQtyCommand { get; }
    public ICommand TouchCommand { get; }
    public bool HasInfoCommand { get; }
    public ICommand InfoCommand { get; }
    public Brimera.Objects.UIConfig.UIImageButtonConfig InfoButton { get; }
}
