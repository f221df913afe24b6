/*
 * Builds, in code, the item template for the machine choice list: a bordered card showing a name
 * and a description. The text bindings read the card's own BindingContext, while colours and the
 * tap command come from the nearest ancestor ChoiceMachineOverlayViewModel through
 * ViewModelSource. PaletteBinding wraps that source for one-time colour reads, and FindResource
 * supplies font sizes from the view's resources, falling back to the application's. A "Selected"
 * visual state enlarges and recolours the card.
 */
using System.Diagnostics.CodeAnalysis;
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views.Common.Overlays;

/// <summary>
/// Overlay affiché au-dessus de la caisse lorsqu'elle est en mode multi-machine
/// et que la machine cible (ou l'utilisateur) doit choisir explicitement sur
/// quelle machine appliquer l'action courante.
/// </summary>
[SuppressMessage("Layout", "MAUI0002:Inefficient gesture recognizers", Justification = "Per-card decorator (Border + StrokeShape + VisualStateManager + drop shadow) — wrapping in a Button would require substantial XAML restructuring with no measurable benefit on small choice lists.")]
[SuppressMessage("Layout", "MAUI0001:Prefer CollectionView for lists", Justification = "Choice machines list is bounded and never grows beyond a few items.")]
public partial class ChoiceMachineOverlayView : ContentView
{
    /// <summary>
    /// Carte d'une machine proposée au choix (gabarit d'élément de la liste).
    /// </summary>
    private Border CreateMachineCard()
    {
        var card = new Border
        {
            Padding = new Thickness(0),
            Margin = new Thickness(8),
        };
        // Palette bindings are OneTime, so colours are read once when the card binds; later
        // palette changes do not reach existing cards.
        card.SetBinding(VisualElement.BackgroundColorProperty, PaletteBinding("ColorPalette.Surface"));
        // The palette outline is a string turned into a brush by the converter from this view's
        // own Resources, so that key must exist there or the lookup fails.
        card.SetBinding(Border.StrokeProperty, new Binding(
            "ColorPalette.Outline",
            BindingMode.OneTime,
            (StringToBrushConverter)Resources["StringToBrushConverter"],
            source: ViewModelSource()));
        card.StrokeThickness = 1.5;
        card.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(12) };

        // Normal sets scale and opacity back to 1, so a card leaving Selected shrinks from 1.03 to
        // its normal size.
        var normal = new VisualState { Name = "Normal" };
        normal.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1d });
        normal.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });

        var selected = new VisualState { Name = "Selected" };
        // These setter values are bindings, so the selected colours also come from the view
        // model's palette rather than being fixed.
        selected.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = PaletteBinding("ColorPalette.SurfaceVariant") });
        selected.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = PaletteBinding("ColorPalette.Primary") });
        selected.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 3d });
        selected.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1.03 });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(normal);
        commonStates.States.Add(selected);
        VisualStateManager.GetVisualStateGroups(card).Add(commonStates);

        var content = new Grid
        {
            Padding = new Thickness(16, 14),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)),
            RowSpacing = 4,
        };
        content.Behaviors.Add(new PressTouchBehavior());

        var tap = new TapGestureRecognizer();
        // The command comes from the overlay's view model, while "." passes the card's own
        // BindingContext as the parameter, so SelectedCommand receives the tapped machine item.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectedCommand", source: ViewModelSource()));
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        tap.NumberOfTapsRequired = 1;
        content.GestureRecognizers.Add(tap);

        var nameLabel = new Label();
        Grid.SetRow(nameLabel, 0);
        // Name and Description have no source, so they bind to the item the card was created for.
        nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
        // The unboxing cast needs the key to resolve to a double; a missing key makes FindResource
        // return null and the cast throws.
        nameLabel.FontSize = (double)FindResource("FontSizeLarge");
        nameLabel.FontAttributes = FontAttributes.Bold;
        nameLabel.HorizontalOptions = LayoutOptions.Center;
        nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
        nameLabel.SetBinding(Label.TextColorProperty, PaletteBinding("ColorPalette.OnSurface"));
        content.Children.Add(nameLabel);

        var descriptionLabel = new Label();
        Grid.SetRow(descriptionLabel, 1);
        descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
        descriptionLabel.FontSize = (double)FindResource("FontSizeSmall");
        descriptionLabel.HorizontalOptions = LayoutOptions.Center;
        descriptionLabel.Opacity = 0.7;
        descriptionLabel.SetBinding(Label.TextColorProperty, PaletteBinding("ColorPalette.Success"));
        content.Children.Add(descriptionLabel);

        card.Content = content;
        return card;
    }

    /// <summary>
    /// Walks up the tree to the first ancestor whose BindingContext is a
    /// ChoiceMachineOverlayViewModel, so bindings inside the item card can reach the overlay's view
    /// model instead of the item.
    /// </summary>
    private static RelativeBindingSource ViewModelSource() =>
        new(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ChoiceMachineOverlayViewModel), 1);

    private static Binding PaletteBinding(string path) =>
        new(path, BindingMode.OneTime, source: ViewModelSource());

    /// <summary>
    /// Looks in this view's resources first, then in the application's; returns null when neither
    /// has the key or there is no current application.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}
