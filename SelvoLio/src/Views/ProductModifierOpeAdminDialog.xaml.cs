/*
 * Builds a page whose menu rows are assembled in code, each a 60-unit-high pressable view. A tap
 * on a row runs a command found through a binding path, and the row shows an icon that follows the
 * app theme plus a label styled from application resources.
 */
using SelvoLio.Behaviors;
using SelvoLio.Controls;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views;

public partial class ProductModifierOpeAdminDialog : ContentPage
{ 
    public ProductModifierOpeAdminDialog()
    {
        InitializeComponent();
    }

    private static ContentView CreateMenuItem(string commandPath, string lightIcon, string darkIcon, string text)
    {
        var menuItem = new ContentView { Padding = new Thickness(0), HeightRequest = 60 };
        menuItem.Behaviors.Add(new PressTouchBehavior());
        var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        // The path resolves against the binding context the row inherits, so the command comes
        // from whatever object the page is bound to.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        menuItem.GestureRecognizers.Add(tap);

        var itemGrid = new Grid
        {
            Margin = new Thickness(0, 0, 0, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star)
            }
        };
        var icon = new Image { Style = FindResource("ImageMenuOption") as Style };
        // The image source switches between the two icons whenever the app theme changes.
        icon.SetAppTheme<ImageSource>(Image.SourceProperty, lightIcon, darkIcon);
        itemGrid.Add(icon);
        itemGrid.Add(new Label { Style = FindResource("LabelMenuOption") as Style, Text = text });

        menuItem.Content = itemGrid;
        return menuItem;
    }

    private static object? FindResource(string key)
    {
        // Yields null when no application exists or the key is absent, so the callers' `as Style`
        // leaves the default style.
        return Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value) ? value : null;
    }

}
