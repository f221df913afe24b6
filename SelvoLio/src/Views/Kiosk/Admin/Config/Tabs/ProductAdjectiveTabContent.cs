/*
 * Builds the product adjective tab's controls in code. Back-button image and text editors are
 * opened through view-model commands, and header and body panel controls are stacked beneath them.
 * All binding paths are relative, so they resolve against an inherited BindingContext that exposes
 * these commands and KioskAppearanceConfig.ProductAdjective.
 */
using SelvoLio.ViewModels;
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Controls;
using System;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

/// <summary>
/// Tab content for Product Adjective configuration.
/// </summary>
public partial class ProductAdjectiveTabContent : ScrollView
{
  private View CreateBackButtonAndPanelsSection()
  {
    var backButtonImageButton = new Button();
    backButtonImageButton.SetBinding(Button.CommandProperty,
      new Binding(nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand)));
    // The bound image object becomes the command parameter, so the opened editor works on that
    // object.
    backButtonImageButton.SetBinding(Button.CommandParameterProperty,
      new Binding("KioskAppearanceConfig.ProductAdjective.BackButton.Image"));

    var backButtonTextButton = new Button();
    backButtonTextButton.SetBinding(Button.CommandProperty,
      new Binding(nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand)));
    backButtonTextButton.SetBinding(Button.CommandParameterProperty,
      new Binding("KioskAppearanceConfig.ProductAdjective.BackButton.Text"));

    var layout = new VerticalStackLayout
    {
      Children =
      {
        backButtonImageButton,
        backButtonTextButton
      }
    };

    // Panels are appended after the two back-button controls, header before body, each adding four
    // controls.
    AddPanelSection(layout, "KioskAppearanceConfig.ProductAdjective.HeaderPanel");
    AddPanelSection(layout, "KioskAppearanceConfig.ProductAdjective.BodyPanel");

    return layout;
  }

  private static void AddPanelSection(Layout layout, string panelPath)
  {
    var nameEntry = new Entry();
    nameEntry.SetBinding(Entry.TextProperty, new Binding(panelPath + ".ConfigName"));

    var borderButton = new Button();
    borderButton.SetBinding(Button.CommandProperty,
      new Binding(nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand)));
    borderButton.SetBinding(Button.CommandParameterProperty, new Binding(panelPath));

    var borderPreview = new ContentView();
    // The preview's BindingContext becomes the panel itself, so anything inside it binds relative
    // to the panel rather than the dialog model.
    borderPreview.SetBinding(BindableObject.BindingContextProperty, new Binding(panelPath));

    // Lists every UIBorderCapacity value.
    var capacityPicker = new Picker { ItemsSource = Enum.GetValues(typeof(UIBorderCapacity)) };
    capacityPicker.SetBinding(Picker.SelectedItemProperty, new Binding(panelPath + ".Capacity"));

    layout.Children.Add(nameEntry);
    layout.Children.Add(borderButton);
    layout.Children.Add(borderPreview);
    layout.Children.Add(capacityPicker);
  }
}
