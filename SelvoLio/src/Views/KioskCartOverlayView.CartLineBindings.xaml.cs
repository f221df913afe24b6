/*
 * Binds one cart line's delete button and three labels so their content and styling come from
 * whatever object becomes each control's BindingContext. Style values are read from paths under
 * KioskAppearanceConfig.Cart, while text, commands and visibility come from members named on
 * KioskSalesOrderDetailModel. Only the nameof paths are checked by the compiler; the string paths
 * are not, so a renamed property leaves its binding unresolved instead of causing a build error.
 */
using System.Runtime.CompilerServices;
using SelvoLio.ViewModels;
using SelvoLio.Converters;
using Brimera.Common;
using Microsoft.Maui.Controls;

using Brimera.Objects.UIConfig;
namespace SelvoLio.Views;

public partial class KioskCartOverlayView : global::Microsoft.Maui.Controls.ContentView
{
    /// <summary>
    /// Nothing here sets a BindingContext, so the caller must supply one that exposes both the
    /// line-item members and KioskAppearanceConfig, or every path stays unresolved.
    /// </summary>
    private static void ApplyCartLineBindings(Button deleteButton, Label adjectivesLabel, Label modifiersLabel, Label priceLabel)
    {
        deleteButton.SetBinding(Button.CornerRadiusProperty, "KioskAppearanceConfig.Cart.DeleteButton.Border.CornerRadius");
        deleteButton.SetBinding(Button.CommandProperty, nameof(KioskSalesOrderDetailModel.DeleteCommand));
        // The "." path passes the whole BindingContext, the cart line itself, to DeleteCommand as
        // its parameter.
        deleteButton.SetBinding(Button.CommandParameterProperty, ".");
        deleteButton.SetBinding(Button.TextColorProperty, "KioskAppearanceConfig.Cart.DeleteButton.Text.ForeColor");

        adjectivesLabel.SetBinding(Label.TextDecorationsProperty, "KioskAppearanceConfig.Cart.Detail.TextDecorations");
        adjectivesLabel.SetBinding(Label.TextProperty, nameof(KioskSalesOrderDetailModel.AdjectiveComments));
        // Adjectives and modifiers bind to the same Cart.Detail style paths, so changing that
        // config restyles both labels together.
        adjectivesLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(KioskSalesOrderDetailModel.HasAdjectives));
        adjectivesLabel.SetBinding(Label.FontSizeProperty, "KioskAppearanceConfig.Cart.Detail.FontSizeOrDefault");
        adjectivesLabel.SetBinding(VisualElement.BackgroundColorProperty, "KioskAppearanceConfig.Cart.Detail.BackColor");
        adjectivesLabel.SetBinding(Label.TextColorProperty, "KioskAppearanceConfig.Cart.Detail.ForeColor");

        modifiersLabel.SetBinding(Label.TextDecorationsProperty, "KioskAppearanceConfig.Cart.Detail.TextDecorations");
        modifiersLabel.SetBinding(Label.TextProperty, nameof(KioskSalesOrderDetailModel.ModifiersSummary));
        modifiersLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(KioskSalesOrderDetailModel.HasModifiers));
        modifiersLabel.SetBinding(Label.FontSizeProperty, "KioskAppearanceConfig.Cart.Detail.FontSizeOrDefault");
        modifiersLabel.SetBinding(VisualElement.BackgroundColorProperty, "KioskAppearanceConfig.Cart.Detail.BackColor");
        modifiersLabel.SetBinding(Label.TextColorProperty, "KioskAppearanceConfig.Cart.Detail.ForeColor");

        // No converter or string format is given, so the label shows the total's default text
        // form.
        priceLabel.SetBinding(Label.TextProperty, "SalesOrderDetail.OverallTotalDue");
        priceLabel.SetBinding(Label.FontSizeProperty, "KioskAppearanceConfig.Cart.Price.FontSizeOrDefault");
        priceLabel.SetBinding(Label.TextDecorationsProperty, "KioskAppearanceConfig.Cart.Price.TextDecorations");
    }
}
