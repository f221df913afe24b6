/*
 * Lays out the kiosk's general-appearance settings as a single vertical column, bound to the
 * palette, wallpaper, banner and border parts of the appearance config. Every value comes from a
 * binding path, so nothing is copied into the controls. Buttons reuse the dialog model's shared
 * image commands and pass in the wallpaper or banner object to say which one to act on. Two
 * pickers write the chosen capacity back to the config.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;
using SelvoLio.Views.Kiosk.Admin.Config.Tabs;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class GeneralAppearanceTabContent : ScrollView
{
    /// <summary>
    /// Builds the general-appearance section entirely from bindings by path on
    /// KioskConfigDialogModel, so every control resolves against the inherited BindingContext and
    /// breaks if that context is any other type.
    /// </summary>
    private View CreateGeneralAppearanceLayout()
    {
        var paletteView = new ContentView();
        // Binding BindingContext itself scopes this view to the Palette object, so anything placed
        // inside it binds relative to Palette. The path is resolved against the parent's context,
        // not against the view's own.
        paletteView.SetBinding(BindingContextProperty, "KioskAppearanceConfig.General.Palette");

        var paletteButton = new Button();
        // Using nameof keeps the path in step if the command property is renamed. This button sets
        // no CommandParameter, so the command receives null.
        paletteButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenColorPaletteConfigurationCommand));

        var wallPaperConfigButton = new Button();
        wallPaperConfigButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));
        // The banner button binds the same command, so this parameter binding is the only thing
        // that makes it act on WallPaper rather than Banner.
        wallPaperConfigButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.General.WallPaper");

        var wallPaperCapacityPicker = new Picker();
        // TwoWay means picking an item writes straight into WallPaper.Capacity, and model-side
        // changes to Capacity move the selection.
        wallPaperCapacityPicker.SetBinding(Picker.SelectedItemProperty, "KioskAppearanceConfig.General.WallPaper.Capacity", BindingMode.TwoWay);

        var wallPaperView = new ContentView();
        wallPaperView.SetBinding(BindingContextProperty, "KioskAppearanceConfig.General.WallPaper");

        var wallPaperResetButton = new Button();
        wallPaperResetButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.ResetUIImageCommand));
        // Reset and select both get the WallPaper object as their parameter, like the config
        // button above.
        wallPaperResetButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.General.WallPaper");

        var wallPaperSelectButton = new Button();
        wallPaperSelectButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.SelectUIImageCommand));
        wallPaperSelectButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.General.WallPaper");

        var bannerNameLabel = new Label();
        // Uses the default binding mode, so the label only displays ConfigName.
        bannerNameLabel.SetBinding(Label.TextProperty, "KioskAppearanceConfig.General.Banner.ConfigName");

        var bannerConfigButton = new Button();
        bannerConfigButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));
        bannerConfigButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.General.Banner");

        var bannerCapacityPicker = new Picker();
        bannerCapacityPicker.SetBinding(Picker.SelectedItemProperty, "KioskAppearanceConfig.General.Banner.Capacity", BindingMode.TwoWay);

        var bannerView = new ContentView();
        bannerView.SetBinding(BindingContextProperty, "KioskAppearanceConfig.General.Banner");

        var bannerSelectButton = new Button();
        bannerSelectButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.SelectUIImageCommand));
        bannerSelectButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.General.Banner");

        var borderNameLabel = new Label();
        borderNameLabel.SetBinding(Label.TextProperty, "KioskAppearanceConfig.General.Border.ConfigName");

        // Child order is the display order from top to bottom: palette, then wallpaper, banner and
        // border controls.
        return new VerticalStackLayout
        {
            Children =
            {
                paletteView,
                paletteButton,
                wallPaperConfigButton,
                wallPaperCapacityPicker,
                wallPaperView,
                wallPaperResetButton,
                wallPaperSelectButton,
                bannerNameLabel,
                bannerConfigButton,
                bannerCapacityPicker,
                bannerView,
                bannerSelectButton,
                borderNameLabel
            }
        };
    }
}
