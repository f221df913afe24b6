/*
 * Builds a vertical stack of three identical rows for the top, center and bottom order panels.
 * Each row binds by path against the inherited binding context: a name entry, a button that hands
 * the panel object to a command, and a capacity picker.
 */
using System;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class OrderTabContent : ScrollView
{

    private static View CreateOrderPanels()
    {
        return new VerticalStackLayout
        {
            Children =
            {
                CreatePanelSection("TopPanel"),
                CreatePanelSection("CenterPanel"),
                CreatePanelSection("BottomPanel")
            }
        };
    }

    private static View CreatePanelSection(string panelName)
    {
        // The path is relative to the binding context, so "TopPanel" yields
        // "KioskAppearanceConfig.Order.TopPanel".
        string panelPath = "KioskAppearanceConfig.Order." + panelName;

        var nameEntry = new Entry();
        nameEntry.SetBinding(Entry.TextProperty, new Binding(panelPath + ".ConfigName", BindingMode.TwoWay));

        var configureButton = new Button { Text = "..." };
        configureButton.SetBinding(Button.CommandProperty, new Binding("OpenUIBorderConfigurationCommand"));
        // The command parameter is the bound panel object itself, not the panel name.
        configureButton.SetBinding(Button.CommandParameterProperty, new Binding(panelPath));

        // The picker lists every UIBorderCapacity value, and SelectedItem writes the chosen value
        // back two-way.
        var capacityPicker = new Picker { ItemsSource = Enum.GetValues<UIBorderCapacity>() };
        capacityPicker.SetBinding(Picker.SelectedItemProperty, new Binding(panelPath + ".Capacity", BindingMode.TwoWay));

        return new HorizontalStackLayout
        {
            Children =
            {
                nameEntry,
                configureButton,
                capacityPicker
            }
        };
    }
}
