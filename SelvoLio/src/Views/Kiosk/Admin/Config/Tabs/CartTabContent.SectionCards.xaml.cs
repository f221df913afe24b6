/*
 * Builds the cart tab of the kiosk configuration dialog entirely in code: a title and three
 * section cards, stacked vertically. Each card comes from ConfigSection, which binds a caption and
 * an Entry to one cart config object through a string path. CommandButton wires each button to a
 * command on KioskConfigDialogModel by property name. Every binding path resolves against the
 * dialog model that the constructor sets as BindingContext, which the child views inherit.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CartTabContent : ScrollView
{
    /// <summary>
    /// The string paths below, such as "KioskAppearanceConfig.Cart.Qty", resolve against dlg, so
    /// they must match property names on KioskConfigDialogModel.
    /// </summary>
    public CartTabContent(KioskConfigDialogModel dlg)
    {
        BindingContext = dlg;

        // =====================================================================
        // Titre de l'onglet Panier
        // =====================================================================
        var titre = new Label
        {
            Text = "🛒  Panier",
            FontSize = 22,
            FontFamily = "TrebuchetBold",
            TextColor = Colors.White,
            HorizontalTextAlignment = TextAlignment.Start,
            VerticalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(0, 00, 0, 0)
        };
        // The AutomationId gives UI tests a fixed identifier for the tab title.
        titre.AutomationId = "Cart_Tab_Title";

        // =====================================================================
        // Compteur de quantité
        // =====================================================================
        var qtySection = ConfigSection("KioskAppearanceConfig.Cart.Qty", false,
            CommandButton("Texte", nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand), "KioskAppearanceConfig.Cart.Qty"));

        // =====================================================================
        // Détail des lignes
        // =====================================================================
        var detailSection = ConfigSection("KioskAppearanceConfig.Cart.Detail", true,
            CommandButton("Bordure", nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand)),
            CommandButton("Image", nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand)),
            CommandButton("Texte", nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand), "KioskAppearanceConfig.Cart.Detail"));

        // =====================================================================
        // Libellé du total
        // =====================================================================
        var totalSection = ConfigSection("KioskAppearanceConfig.Cart.TotalLabel", true,
            CommandButton("Bordure", nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand)),
            CommandButton("Image", nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand)),
            CommandButton("Texte", nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand), "KioskAppearanceConfig.Cart.TotalLabel"));

        // =====================================================================
        // Assemblage
        // =====================================================================
        Content = new VerticalStackLayout
        {
            Padding = new Thickness(24),
            Spacing = 16,
            Children = { titre, qtySection, detailSection, totalSection }
        };
    }

    /// <summary>
    /// Builds a card from a caption, an editable text entry and a row holding the given buttons.
    /// All of them bind beneath configPath.
    /// </summary>
    static View ConfigSection(string configPath, bool withForeColor, params View[] buttons)
    {
        var caption = new Label
        {
            FontSize = 16,
            FontFamily = "TrebuchetBold",
            TextColor = Colors.White
        };
        // For configPath "KioskAppearanceConfig.Cart.TotalLabel" this binds to
        // "KioskAppearanceConfig.Cart.TotalLabel.ConfigName".
        caption.SetBinding(Label.TextProperty, $"{configPath}.ConfigName");

        var texte = new Entry { TextColor = Colors.White };
        // When this binding is set, it replaces the white colour from the initializer; when
        // withForeColor is false, the white stays.
        if (withForeColor)
            texte.SetBinding(Entry.TextColorProperty, $"{configPath}.ForeColor");
        // Entry.Text binds two-way by default, so typing here writes back to the config object's
        // Text property.
        texte.SetBinding(Entry.TextProperty, $"{configPath}.Text");

        var boutons = new HorizontalStackLayout { Spacing = 8 };
        // Buttons are added in argument order. With no buttons passed, the card shows an empty
        // row.
        foreach (var bouton in buttons)
            boutons.Children.Add(bouton);

        // The ARGB strings give a low-alpha white fill and a slightly more opaque white outline.
        return new Border
        {
            BackgroundColor = Color.FromArgb("#12FFFFFF"),
            Stroke          = Color.FromArgb("#24FFFFFF"),
            StrokeShape     = new RoundRectangle { CornerRadius = 10 },
            Padding         = new Thickness(14, 12),
            Content         = new VerticalStackLayout
            {
                Spacing = 8,
                Children = { caption, texte, boutons }
            }
        };
    }

    /// <summary>
    /// commandPath names a command property on the binding context, which is why callers use
    /// nameof. When parameterPath is null, CommandParameter is left unbound.
    /// </summary>
    static Button CommandButton(string text, string commandPath, string? parameterPath = null)
    {
        var bouton = new Button { Text = text };
        bouton.SetBinding(Button.CommandProperty, commandPath);
        if (parameterPath is not null)
            bouton.SetBinding(Button.CommandParameterProperty, parameterPath);
        return bouton;
    }
}
