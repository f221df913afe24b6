/*
 * Builds three styles in code from the page's own resources and sizes an illustration image to the
 * page. The header grid style is layered on the existing HeaderGridStyle. The label style uses
 * theme-aware colors and greys out text in a Disabled visual state. The page style applies to
 * derived page types. Style builders index Resources directly, so every key they read must be
 * present with the expected type before they are called. OnSizeChanged reruns the image sizing on
 * each size change.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class SupportHomeView : ContentPage
{
    private Style CreateHeaderGridStyle()
    {
        var style = new Style(typeof(Grid))
        {
            BasedOn = (Style)Resources["HeaderGridStyle"]
        };
        // DynamicResource makes the margin and padding follow later changes to the safe-area
        // resources instead of copying their values once.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
        return style;
    }

    private Style CreateLabelStyle()
    {
        var style = new Style(typeof(Label));

        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray900"], Dark = (Color)Resources["White"] })
        });
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });

        // The empty Normal state lets the element leave Disabled and fall back to the style's base
        // text color.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray300"], Dark = (Color)Resources["Gray600"] })
        });
        commonStates.States.Add(disabledState);

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);

        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
        return style;
    }

    private Style CreatePageStyle()
    {
        var style = new Style(typeof(Page))
        {
            ApplyToDerivedTypes = true
        };
        // Turning off iOS safe-area handling hands insets to the PageSafeAreaPadding resource
        // instead.
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, Value = false });
        style.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["White"], Dark = (Color)Resources["Black"] })
        });
        return style;
    }

    private void UpdateIllustrationImage()
    {
        // Before the first layout, Width and Height are not yet positive, so sizing waits for a
        // later size change.
        if (IllustrationImage == null || Width <= 0 || Height <= 0)
            return;

        // Calculer 30% de la hauteur de l'écran
        double targetWidth = Width * 0.30;
        // For a 1000x600 landscape page, targetWidth is 300 and targetHeight is 126. scaledWidth
        // is about 152, which fits, so the result is 151 by 126. For 400x800 portrait, 120 by 240
        // gives scaledWidth near 289, which is too wide, so the height becomes about 99.
        double targetHeight = Width < Height ? Height * 0.3 : Height * 0.21;

        // Obtenir la taille naturelle de l'image (1024x849)
        var aspectRatio = 1024.0 / 849;

        // Calculer les dimensions pour maintenir le ratio
        double scaledWidth = targetHeight * aspectRatio;  // Approcher avec 30% hauteur comme base

        // Si la largeur dépasse l'espace disponible, recalculer depuis la largeur
        if (scaledWidth > targetWidth)
        {
            targetHeight = targetWidth / aspectRatio;
        }
        else
        {
            targetWidth = scaledWidth;
        }

        // The int casts truncate the fractional part, for example 151.97 becomes 151.
        IllustrationImage.WidthRequest = (int)targetWidth;
        IllustrationImage.HeightRequest = (int)targetHeight;
    }

    private void OnSizeChanged(object? sender, EventArgs e)
    {
        UpdateIllustrationImage();
    }
}
