/*
 * Builds the overlay's whole visual tree in code once InitializeComponent has run, so every
 * binding resolves against whatever BindingContext the host assigns. That context must expose
 * Title, Message, HasMessage, Items, CancelCommand and a ColorPalette. Each entry in Items becomes
 * a row from CreateItemRow. Tapping a row sends that entry to the ToggleCommand of the nearest
 * ancestor view model.
 */
namespace SelvoLio.Views;

using System;
using System.Globalization;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

/// <summary>
/// Reusable multi-select choice overlay. Each row is bound to
/// <see cref="MultiSelectChoiceItem.IsChecked"/>, so many items per screen can be
/// toggled at once, either through the row's switch or by tapping the row.
/// </summary>
public partial class MultiSelectChoiceOverlayView : ContentView
{
    public MultiSelectChoiceOverlayView()
    {
        InitializeComponent();
        BuildLayout();
    }

    /// <summary>
    /// Assigning Content at the end replaces any content InitializeComponent set, so this must run
    /// after it.
    /// </summary>
    private void BuildLayout()
    {
        var card = new Border { StrokeThickness = 2 };
        // Stroke needs a Brush, so the palette value goes through PaletteBrushConverter, while the
        // BackgroundColor bindings take the value directly.
        card.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Primary", converter: new PaletteBrushConverter()));
        card.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Background"));

        var header = new Grid
        {
            Padding = new Thickness(16, 12),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        header.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary"));

        var title = new Label { FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
        title.SetBinding(Label.TextProperty, new Binding("Title"));
        title.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnPrimary"));
        header.Add(title, 0, 0);

        var cancel = new Button { Text = "✕", BackgroundColor = Colors.Transparent };
        cancel.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
        cancel.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnPrimary"));
        header.Add(cancel, 1, 0);

        var message = new Label { Margin = new Thickness(16, 12, 16, 0) };
        message.SetBinding(Label.TextProperty, new Binding("Message"));
        message.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface"));
        message.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasMessage"));

        // The factory runs once for each row the CollectionView realizes, so every item gets its
        // own controls and bindings.
        var items = new CollectionView { ItemTemplate = new DataTemplate(() => CreateItemRow()) };
        items.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));

        // Header and message rows size to their content, and the list's star row takes the
        // remaining height. When HasMessage is false the hidden message takes no space.
        var body = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };
        body.Add(header, 0, 0);
        body.Add(message, 0, 1);
        body.Add(items, 0, 2);

        card.Content = body;
        Content = card;
    }

    /// <summary>
    /// Each row's BindingContext is one item, so item bindings read IsChecked directly. The command
    /// has to be found on an ancestor instead.
    /// </summary>
    private static View CreateItemRow()
    {
        var row = new Grid
        {
            Padding = new Thickness(16, 8),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)
            }
        };

        var toggle = new Switch();
        // Switch.IsToggled binds two-way by default, so flipping the switch writes IsChecked back
        // to the item.
        toggle.SetBinding(Switch.IsToggledProperty, new Binding("IsChecked"));
        row.Add(toggle, 0, 0);

        // This mark and the hollow mark bind to IsChecked with opposite sense, so exactly one of
        // them shows.
        var checkedMark = new Label { Text = "✓", VerticalOptions = LayoutOptions.Center };
        checkedMark.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsChecked"));
        row.Add(checkedMark, 1, 0);

        var tap = new TapGestureRecognizer();
        // Walks up the visual tree to the first ancestor whose BindingContext is a
        // MultiSelectChoiceOverlayViewModel, because the row's own context is the item.
        tap.SetBinding(
            TapGestureRecognizer.CommandProperty,
            new Binding(
                "ToggleCommand",
                source: new RelativeBindingSource(
                    RelativeBindingSourceMode.FindAncestorBindingContext,
                    typeof(MultiSelectChoiceOverlayViewModel))));
        // The "." path passes the row's item itself as the toggle parameter.
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        row.GestureRecognizers.Add(tap);

        var uncheckedMark = new Label { Text = "○", VerticalOptions = LayoutOptions.Center };
        uncheckedMark.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsChecked", converter: new InvertedBoolConverter()));
        row.Add(uncheckedMark, 2, 0);

        return row;
    }

    /// <summary>
    /// Only string values that Color.TryParse accepts become a SolidColorBrush. Any other value,
    /// including null, yields null, so the border gets no brush.
    /// </summary>
    private sealed class PaletteBrushConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
            => value is string hex && Color.TryParse(hex, out var color) ? new SolidColorBrush(color) : null;

        /// <summary>
        /// Returns null because the stroke is display-only and is never written back.
        /// </summary>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
            => null;
    }
}
