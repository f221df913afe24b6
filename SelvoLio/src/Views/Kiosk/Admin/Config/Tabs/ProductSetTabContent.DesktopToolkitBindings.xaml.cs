/*
 * Connects the product-set tab of the kiosk configuration dialog to
 * KioskConfigDialogModel.KioskAppearanceConfig.ProductSet. The constructor loads the XAML,
 * subscribes to view-changed messages, and then registers a series of ConfigBindingHelper
 * bindings. Most of these take a selector into the model, lambdas that push the selected value
 * into named controls, and a lambda that writes an edited value back into the model. The price
 * text, total label and cancel button each use the same trio of bindings: config name, message
 * text and foreground color. BindDockableItemPath bundles the two bindings a DockableItem needs,
 * one for its value and one for its select command.
 */
using SelvoLio.ViewModels;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using Brimera.CarreWebComponents.KioskManager;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;


namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductSetTabContent : ScrollView
{
    public ProductSetTabContent()
    {
        // Must run first, because every binding lambda below refers to controls that XAML creates,
        // such as ProductItemButtonCapacityNumberUpDown.
        InitializeComponent();

        // WeakReferenceMessenger keeps only a weak reference to this view, so the registration
        // alone does not keep the tab alive. Each message's Value is forwarded to OnViewChagned.
        WeakReferenceMessenger.Default.Register<KioskConfigDialogModelViewChangedMessage>
            (this, (r, m) => { OnViewChagned(m.Value); }
        );

        // These two bindings react to a change of the appearance config object itself and of its
        // ProductSet, rather than to a leaf property.
        ConfigBindingHelper.OnPropertyChanged(this, c => KioskConfigDialogModel?.KioskAppearanceConfig, OnSelectedKioskAppearanceConfigPropertyChanged);
        ConfigBindingHelper.OnPropertyChanged(this, c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet, OnProductSetPropertyChanged);

        // The second selector yields the ProductItemButton, and the updown shows its Capacity, or
        // null when the button is missing. The write-back casts the edited value to
        // UIButtonCapacity and uses null-forgiving access, so it requires the model, the config,
        // ProductSet and ProductItemButton to all be non-null.
        ConfigBindingHelper.OnPropertyChanged(this,
                                              c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet?.ProductItemButton?.Capacity,
                                              c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet?.ProductItemButton,
                                              (c, p) => ProductItemButtonCapacityNumberUpDown.Value = p?.Capacity,
                                              (a, b) => KioskConfigDialogModel!.KioskAppearanceConfig!.ProductSet.ProductItemButton.Capacity = (UIButtonCapacity)b
        );

        // Text and image of the product item button share the DockableItem wiring, each paired
        // with the matching configuration command.
        BindDockableItemPath(ProductItemText, c => c?.KioskAppearanceConfig?.ProductSet?.ProductItemButton?.Text, () => KioskConfigDialogModel?.OpenUITextConfigurationCommand);
        BindDockableItemPath(ProductItemImageDockableItem, c => c?.KioskAppearanceConfig?.ProductSet?.ProductItemButton?.Image, () => KioskConfigDialogModel?.OpenUIImageConfigurationCommand);

        // This binding only assigns the text configuration command to the price select button. The
        // other two callbacks are empty, so nothing is written back.
        ConfigBindingHelper.OnPropertyChanged(this,
                                              () => KioskConfigDialogModel?.OpenUITextConfigurationCommand,
                                              c => ProductItemPriceSelectButton.Command = c,
                                              (c, p) => { },
                                              (a, b) => { }
        );

        // The whole price text config becomes the command parameter, so the command receives the
        // object being edited. The button shows its ConfigName, or "Base Text Set" when ConfigName
        // is null, empty or whitespace. A write-back value that is not a string stores null,
        // because of the "as" cast.
        ConfigBindingHelper.OnPropertyChanged(this, c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet?.ProductItemPriceText,
                                              c => ProductItemPriceSelectButton.CommandParameter = c,
                                              (c, p) => ProductItemPriceSelectButton.Text = !string.IsNullOrWhiteSpace(p?.ConfigName) ? p.ConfigName : "Base Text Set",
                                              (a, b) => KioskConfigDialogModel!.KioskAppearanceConfig!.ProductSet.ProductItemPriceText.ConfigName = b as string
        );
        ConfigBindingHelper.OnPropertyChanged(this,
                                              c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet?.ProductItemPriceText?.Text,
                                              c => ProductItemPriceDockableItem.Message = c,
                                              (c, p) => ProductItemPriceDockableItem.Message = p,
                                              (a, b) => KioskConfigDialogModel!.KioskAppearanceConfig!.ProductSet.ProductItemPriceText.Text = b as string);

        // Colors are stored as hex strings. A blank string gives a null button background and a
        // null picker value instead of a parse attempt. On write-back, the picker's HsvColor is
        // cast directly and converted back to hex, so the value must be an HsvColor.
        ConfigBindingHelper.OnPropertyChanged(this, c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet?.ProductItemPriceText?.ForeColor,
                                              c => ProductItemPriceTextColorButton.BackgroundColor = !string.IsNullOrWhiteSpace(c) ? ColorHelper.HexToColor(c) : null,
                                              (c, p) => ProductItemPriceTextColor.Value = !string.IsNullOrWhiteSpace(p) ? ColorHelper.HexToColor(p)?.ToHsvColor() : null,
                                              (a, b) => KioskConfigDialogModel!.KioskAppearanceConfig!.ProductSet.ProductItemPriceText.ForeColor = ((HsvColor)b!).ToHexString()
        );

        // The total label select button opens the same text configuration command as the price
        // button.
        ConfigBindingHelper.OnPropertyChanged(this,
                                              () => KioskConfigDialogModel?.OpenUITextConfigurationCommand,
                                              c => TotalLabelSelectButton.Command = c,
                                              (c, p) => { },
                                              (a, b) => { }
        );

        // Follows the same pattern as the price text: the config object is the command parameter,
        // and the label falls back to "Base Text Set" when ConfigName is blank.
        ConfigBindingHelper.OnPropertyChanged(this, c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet?.TotalLabel,
                                              c => TotalLabelSelectButton.CommandParameter = c,
                                              (c, p) => TotalLabelSelectButton.Text = !string.IsNullOrWhiteSpace(p?.ConfigName) ? p.ConfigName : "Base Text Set",
                                              (a, b) => KioskConfigDialogModel!.KioskAppearanceConfig!.ProductSet.TotalLabel.ConfigName = b as string
        );

        ConfigBindingHelper.OnPropertyChanged(this,
                                              c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet?.TotalLabel?.Text,
                                              c => TotalLabelDockableItem.Message = c,
                                              (c, p) => TotalLabelDockableItem.Message = p,
                                              (a, b) => KioskConfigDialogModel!.KioskAppearanceConfig!.ProductSet.TotalLabel.Text = b as string
        );

        ConfigBindingHelper.OnPropertyChanged(this, c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet?.TotalLabel?.ForeColor,
                                              c => TotalLabelTextColorButton.BackgroundColor = !string.IsNullOrWhiteSpace(c) ? ColorHelper.HexToColor(c) : null,
                                              (c, p) => TotalLabelTextColor.Value = !string.IsNullOrWhiteSpace(p) ? ColorHelper.HexToColor(p)?.ToHsvColor() : null,
                                              (a, b) => KioskConfigDialogModel!.KioskAppearanceConfig!.ProductSet.TotalLabel.ForeColor = ((HsvColor)b!).ToHexString()
        );


        // The cancel button's text settings repeat the config name, message and color bindings
        // used above.
        ConfigBindingHelper.OnPropertyChanged(this, c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet?.CancelButton,
                                              c => CancelProductSetSelectButton.CommandParameter = c,
                                              (c, p) => CancelProductSetSelectButton.Text = !string.IsNullOrWhiteSpace(p?.ConfigName) ? p.ConfigName : "Base Text Set",
                                              (a, b) => KioskConfigDialogModel!.KioskAppearanceConfig!.ProductSet.CancelButton.ConfigName = b as string
        );
        ConfigBindingHelper.OnPropertyChanged(this,
                                              c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet?.CancelButton?.Text,
                                              c => CancelProductSetDockableItem.Message = c,
                                              (c, p) => CancelProductSetDockableItem.Message = p,
                                              (a, b) => KioskConfigDialogModel!.KioskAppearanceConfig!.ProductSet.CancelButton.Text = b as string);

        // A blank ForeColor clears both the swatch background and the picker value.
        ConfigBindingHelper.OnPropertyChanged(this, c => KioskConfigDialogModel?.KioskAppearanceConfig?.ProductSet?.CancelButton?.ForeColor,
                                           c => CancelProductSetTextColorButton.BackgroundColor = !string.IsNullOrWhiteSpace(c) ? ColorHelper.HexToColor(c) : null,
                                           (c, p) => CancelProductSetTextColor.Value = !string.IsNullOrWhiteSpace(p) ? ColorHelper.HexToColor(p)?.ToHsvColor() : null,
                                           (a, b) => KioskConfigDialogModel!.KioskAppearanceConfig!.ProductSet.CancelButton.ForeColor = ((HsvColor)b!).ToHexString()
        );

    }

    /// <summary>
    /// Applies two bindings to one DockableItem. The value selected by the path becomes both the
    /// select button's command parameter and the item's Normal value. The command returned by
    /// getSelectButtonCommand is attached to its select button.
    /// </summary>
    private void BindDockableItemPath(DockableItem item, Func<KioskConfigDialogModel?, object?> path, Func<IAsyncRelayCommand?> getSelectButtonCommand)
    {
        // The write-back callback is empty, so edits made inside the DockableItem are not copied
        // into the model by this binding.
        ConfigBindingHelper.OnPropertyChanged(this,
                                      path,
                                      c => item.SelectButtonCommandParameter = c,
                                      (c, p) => item.Normal = p,
                                      (a, b) => { }
        );

        ConfigBindingHelper.OnPropertyChanged(this,
                                              getSelectButtonCommand,
                                              c => item.SelectButtonCommand = c,
                                              (c, p) => { },
                                              (a, b) => { }
        );
    }
}
