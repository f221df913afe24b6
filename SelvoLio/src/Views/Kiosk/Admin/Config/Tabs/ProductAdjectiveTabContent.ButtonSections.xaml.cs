/*
 * Builds, in code, the admin controls for the product-adjective appearance settings: one text
 * button for the product item buttons, then one section each for the cancel and back buttons.
 * Every control binds by string path into the inherited binding context. Each config button runs a
 * KioskConfigDialogModel command by name and passes it the config object found at its path. Only
 * the cancel section also gets image and text buttons.
 */
using SelvoLio.ViewModels;
using Brimera.Objects.Config;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using System;
using System.Linq;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductAdjectiveTabContent : ScrollView
{
    /// <summary>
    /// Root of every binding path below; these paths are plain strings, so renaming a config
    /// property is not checked by the compiler.
    /// </summary>
    private const string ProductAdjectivePath = "KioskAppearanceConfig.ProductAdjective";

    public ProductAdjectiveTabContent()
    {
        InitializeComponent();

        // Controls are appended only when the XAML root is a Layout; otherwise nothing is added.
        if (Content is Layout layout)
        {
            layout.Add(CreateConfigButton("Text",
                nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand),
                ProductAdjectivePath + ".ProductItemButton.Text"));
            layout.Add(CreateButtonSection(ProductAdjectivePath + ".CancelButton", true));
            layout.Add(CreateButtonSection(ProductAdjectivePath + ".BackButton", false));
        }
    }

    private static View CreateButtonSection(string buttonPath, bool withImageAndText)
    {
        var section = new VerticalStackLayout();

        var title = new Label();
        title.SetBinding(Label.TextProperty, buttonPath + ".ConfigName");
        section.Add(title);

        section.Add(CreateConfigButton("Border",
            nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand),
            buttonPath + ".Border"));

        var settings = new VerticalStackLayout();
        // Visibility of the capacity settings follows the button object itself, passed through
        // IsNotNullConverter.
        settings.SetBinding(VisualElement.IsVisibleProperty,
            new Binding(buttonPath, converter: new SelvoLio.Converters.IsNotNullConverter()));

        var capacityPicker = new Picker
        {
            ItemsSource = Enum.GetValues<UIButtonCapacity>().ToList()
        };
        // TwoWay writes the picked enum value back into the button's Capacity.
        capacityPicker.SetBinding(Picker.SelectedItemProperty, new Binding(buttonPath + ".Capacity", BindingMode.TwoWay));
        settings.Add(capacityPicker);
        section.Add(settings);

        if (withImageAndText)
        {
            section.Add(CreateConfigButton("Image",
                nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand),
                buttonPath + ".Image"));
            section.Add(CreateConfigButton("Text",
                nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand),
                buttonPath + ".Text"));
        }

        return section;
    }

    private static Button CreateConfigButton(string text, string commandPath, string parameterPath)
    {
        var button = new Button { Text = text };
        // The command is looked up by name on the binding context, and its parameter is the config
        // object at parameterPath.
        button.SetBinding(Button.CommandProperty, commandPath);
        button.SetBinding(Button.CommandParameterProperty, parameterPath);
        return button;
    }
}
