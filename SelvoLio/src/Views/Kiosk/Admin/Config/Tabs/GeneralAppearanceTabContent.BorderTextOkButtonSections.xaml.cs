/*
 * Builds three code-only sections of the general appearance tab (border, text and OK button), each
 * returned as a vertical stack of controls whose bindings are path strings under
 * KioskAppearanceConfig.General. Buttons run dialog-model commands, mostly passing the matching
 * config object as the command parameter. Pickers offer every value of their enum and write the
 * selection to a Capacity property. The methods share no state and can be called in any order.
 */
using Brimera.Objects.Kiosk;
using SelvoLio.ViewModels;
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class GeneralAppearanceTabContent : ScrollView
{

    /// <summary>
    /// Bindings by path resolve against the inherited BindingContext, which must be a
    /// KioskConfigDialogModel.
    /// </summary>
    private View CreateGeneralBorderSection()
    {
        var borderButton = new Button();
        borderButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand));
        // The parameter is the border config object itself, so the command receives the instance
        // it should edit.
        borderButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.General.Border");

        var borderPreview = new ContentView();
        // Binding the preview's own BindingContext to the border makes its content's bindings
        // resolve relative to that border object.
        borderPreview.SetBinding(BindingContextProperty, "KioskAppearanceConfig.General.Border");

        // Enum.GetValues lists values in ascending numeric order, which sets the picker's order.
        var capacityPicker = new Picker
        {
            ItemsSource = Enum.GetValues<UIBorderCapacity>()
        };
        // SelectedItem holds the boxed enum value, so selecting an item writes that value back to
        // Capacity.
        capacityPicker.SetBinding(Picker.SelectedItemProperty, "KioskAppearanceConfig.General.Border.Capacity");

        return new VerticalStackLayout
        {
            Children = { borderButton, borderPreview, capacityPicker }
        };
    }

    private View CreateGeneralTextSection()
    {
        var nameLabel = new Label();
        // nameof checks only the Text member at compile time; the trailing segments are plain
        // strings, so renaming them breaks the binding silently at run time.
        nameLabel.SetBinding(Label.TextProperty, "KioskAppearanceConfig.General." + nameof(KioskGeneralAppearanceConfig.Text) + ".ConfigName");
        nameLabel.SetBinding(Label.FontSizeProperty, "KioskAppearanceConfig.General." + nameof(KioskGeneralAppearanceConfig.Text) + ".FontSizeOrDefault");

        var textButton = new Button();
        textButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));
        textButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.General." + nameof(KioskGeneralAppearanceConfig.Text));

        var textEntry = new Entry();
        textEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.General." + nameof(KioskGeneralAppearanceConfig.Text) + ".Text");

        var foreColorEntry = new Entry();
        foreColorEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.General." + nameof(KioskGeneralAppearanceConfig.Text) + ".ForeColor");

        return new VerticalStackLayout
        {
            Children = { nameLabel, textButton, textEntry, foreColorEntry }
        };
    }

    private View CreateGeneralOkButtonSection()
    {
        var nameLabel = new Label();
        nameLabel.SetBinding(Label.TextProperty, "KioskAppearanceConfig.General." + nameof(KioskGeneralAppearanceConfig.OkButton) + ".ConfigName");

        var borderButton = new Button();
        borderButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand));
        borderButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.General." + nameof(KioskGeneralAppearanceConfig.OkButton) + ".Border");

        var okButtonPreview = new ContentView();
        // Unlike the border section, this preview's context is the whole OkButton config, not just
        // its border.
        okButtonPreview.SetBinding(BindingContextProperty, "KioskAppearanceConfig.General." + nameof(KioskGeneralAppearanceConfig.OkButton));

        var capacityPicker = new Picker
        {
            ItemsSource = Enum.GetValues<UIButtonCapacity>()
        };
        capacityPicker.SetBinding(Picker.SelectedItemProperty, "KioskAppearanceConfig.General." + nameof(KioskGeneralAppearanceConfig.OkButton) + ".Capacity");

        var imageButton = new Button();
        imageButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));

        // Child order sets the top-to-bottom display order.
        return new VerticalStackLayout
        {
            Children = { nameLabel, borderButton, okButtonPreview, capacityPicker, imageButton }
        };
    }
}
