/*
 * Builds in code the view for one group of text items: a bordered grid with a print button in a
 * fixed 48-unit top row above a list of the group's items. Its binding context is left to the
 * host, which must supply an object exposing DisplayedTextItems.
 */
using System.Runtime.CompilerServices;
using Brimera.Objects;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.Objects.Services;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration.WindowsSpecific;
using SelvoLio.ViewModels;
using Application = Microsoft.Maui.Controls.Application;

namespace SelvoLio.Views;

public partial class MultiTextItemsDialog : ContentPage
{
    private Border CreateTextItemsGroupView()
    {
        var container = new Border
        {
            Margin = new Thickness(4, 0, 4, 4),
            Padding = new Thickness(4),
            HorizontalOptions = LayoutOptions.Center,
            MaximumWidthRequest = 412,
            Stroke = Brush.Transparent
        };

        var layout = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(48)),
                new RowDefinition(GridLength.Star)
            }
        };

        var printButton = new Button
        {
            Margin = new Thickness(0, 2, 2, 2),
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 48
        };
        Grid.SetRow(printButton, 0);
        // Ancestor level 1 takes the nearest ancestor whose binding context is a
        // MultiTextItemsDialogModel, so the command comes from the dialog rather than from the
        // group.
        printButton.SetBinding(Button.CommandProperty,
            new Binding("PrintCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(MultiTextItemsDialogModel), 1)));
        // The "." path passes the button's own binding context, meaning the group, to
        // PrintCommand.
        printButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
        // Light and dark themes get the same image.
        printButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty,
            ImageSource.FromFile("imprimante_blanc.png"),
            ImageSource.FromFile("imprimante_blanc.png"));
        layout.Children.Add(printButton);

        var textItemsView = new CollectionView
        {
            Margin = new Thickness(0),
            ItemTemplate = FindDataTemplate("TextItemDataTemplate")
        };
        Grid.SetRow(textItemsView, 1);
        textItemsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("DisplayedTextItems"));
        layout.Children.Add(textItemsView);

        container.Content = layout;
        return container;
    }

    private DataTemplate FindDataTemplate(string key)
    {
        // Page resources win over application resources; with no current Application, the "??
        // false" makes the lookup fail and null is returned.
        if (Resources.TryGetValue(key, out var value) || (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
            return value as DataTemplate;
        return null;
    }
}
