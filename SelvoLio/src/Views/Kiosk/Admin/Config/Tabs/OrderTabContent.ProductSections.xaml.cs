/*
 * Builds the product sections of the order tab in code, and defines two value converters. Each Add
 * method appends controls to the layout it is given, in a fixed order. Each control binds to a
 * path under KioskAppearanceConfig.Order on the inherited BindingContext. Entries, pickers and
 * switches bind two-way so edits write back. Buttons bind to commands on KioskConfigDialogModel
 * and pass the matching sub-object as the command parameter.
 */
using System;
using System.Runtime.CompilerServices;
using System.Globalization; // ✅ Requis pour CultureInfo

using SelvoLio.ViewModels;

using Brimera.Objects.Config;
using Brimera.Objects.Kiosk;

using Brimera.Objects.UIConfig;

using CommunityToolkit.Maui.Converters;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

#region Helpers intégrés

/// <summary>
/// Replaces any int that is zero or negative with 10: 0 gives 10, -3 gives 10, 5 stays 5. Non-int
/// values pass through unchanged.
/// </summary>
public class DefaultPositiveValueConverter : AbstractValueConverter
{
    protected override object? ConvertTo(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        if (value is int intValue && intValue <= 0)
            return 10;

        return value;
    }
}

/// <summary>
/// Negates bool values and returns any other value as it is.
/// </summary>
public class BoolInverseConverter : AbstractValueConverter
{
    protected override object? ConvertTo(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        if (value is bool boolValue)
            return !boolValue;

        return value;
    }
}
#endregion

public partial class OrderTabContent : ScrollView
{
    private void AddProductPageButtonSection(Layout layout)
    {
        var nameEntry = new Entry();
        nameEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Order.ProductPageButton.ConfigName", BindingMode.TwoWay);
        layout.Add(nameEntry);

        var borderButton = new Button();
        // Using nameof ties the binding path to the command's property name, so renaming that
        // property breaks the build rather than the binding.
        borderButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand));
        // The command receives the Border object itself, so the opened dialog works on the live
        // config instance.
        borderButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Order.ProductPageButton.Border");
        layout.Add(borderButton);

        var buttonPreview = new ContentView();
        // The preview's BindingContext becomes the button config, so any bindings inside it
        // resolve against ProductPageButton rather than the dialog model.
        buttonPreview.SetBinding(BindableObject.BindingContextProperty, "KioskAppearanceConfig.Order.ProductPageButton");
        layout.Add(buttonPreview);

        // The picker lists every UIButtonCapacity value, and the selected item writes back to
        // Capacity.
        var capacityPicker = new Picker { ItemsSource = Enum.GetValues<UIButtonCapacity>() };
        capacityPicker.SetBinding(Picker.SelectedItemProperty, "KioskAppearanceConfig.Order.ProductPageButton.Capacity", BindingMode.TwoWay);
        layout.Add(capacityPicker);

        var imageButton = new Button();
        imageButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));
        imageButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Order.ProductPageButton.Image");
        layout.Add(imageButton);

        var textButton = new Button();
        textButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));
        textButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Order.ProductPageButton.Text");
        layout.Add(textButton);
    }

    private void AddProductGridSection(Layout layout)
    {
        // Keyboard.Numeric only changes the on-screen keyboard; the two-way text binding must
        // still convert the typed text to ProductColumns.
        var columnsEntry = new Entry { Keyboard = Keyboard.Numeric };
        columnsEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Order.ProductColumns", BindingMode.TwoWay);
        layout.Add(columnsEntry);

        var flyingAnimationSwitch = new Switch();
        flyingAnimationSwitch.SetBinding(Switch.IsToggledProperty, "KioskAppearanceConfig.Order.IsFlyingAnimationEnabled", BindingMode.TwoWay);
        layout.Add(flyingAnimationSwitch);
    }

    /// <summary>
    /// Same pattern as the page button section, without the image and text buttons.
    /// </summary>
    private void AddProductItemButtonSection(Layout layout)
    {
        var nameEntry = new Entry();
        nameEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Order.ProductItemButton.ConfigName", BindingMode.TwoWay);
        layout.Add(nameEntry);

        var borderButton = new Button();
        borderButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand));
        borderButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Order.ProductItemButton.Border");
        layout.Add(borderButton);

        var buttonPreview = new ContentView();
        buttonPreview.SetBinding(BindableObject.BindingContextProperty, "KioskAppearanceConfig.Order.ProductItemButton");
        layout.Add(buttonPreview);

        var capacityPicker = new Picker { ItemsSource = Enum.GetValues<UIButtonCapacity>() };
        capacityPicker.SetBinding(Picker.SelectedItemProperty, "KioskAppearanceConfig.Order.ProductItemButton.Capacity", BindingMode.TwoWay);
        layout.Add(capacityPicker);
    }
}
