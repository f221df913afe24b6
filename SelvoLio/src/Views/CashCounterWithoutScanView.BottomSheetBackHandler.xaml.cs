/*
 * Partial page code for the view's back button and for building styles in code. The back button
 * handling asks the main page for the "UnknownBarcodeBottomSheet" and passes it to ShowDialog with
 * false when it is visible. The style builders return new Style objects for a header menu button,
 * a zero-spacing grid and a centered theme-aware label. SetterTarget lets the label's
 * AppThemeBindingExtension be resolved outside XAML.
 */
using SelvoLio.ViewModels;
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class CashCounterWithoutScanView : ContentPage
    {

        protected override bool OnBackButtonPressed()
        {
            // The base call's result is ignored; only the returned true below matters.
            base.OnBackButtonPressed();
            var item = SelvoLio.MainPage.Instance.GetBottomSheet("UnknownBarcodeBottomSheet");
            // ShowDialog is called only when the sheet exists and is visible.
            if (item != null && item is not null && item.IsVisible)
            {
                SelvoLio.MainPage.Instance.ShowDialog("UnknownBarcodeBottomSheet", false, null);
            }
            // Returning true tells MAUI the press was handled, so the page never navigates back
            // through this override.
            return true;
        }

        private Style CreateMenuButtonStyle()
        {
            var icon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = "\uE5D2",
                Size = 36d
            };
            // Black in the light theme, white in the dark theme.
            icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

            // The new style builds on the style found under the HeaderButtonStyle resource key,
            // then adds only the image.
            var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
            style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
            return style;
        }

        private Style CreateGridStyle()
        {
            var style = new Style(typeof(Grid));
            // Margin, padding and both spacings are zeroed so child cells sit edge to edge.
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
            style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            return style;
        }

        private Style CreateLabelStyle()
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });

            var textColor = new Setter { Property = Label.TextColorProperty };
            // Both colors are read straight from the page's own Resources, not through
            // FindResource, so the application-level fallback does not apply here.
            textColor.Value = new AppThemeBindingExtension
            {
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            }.ProvideValue(new SetterTarget(textColor));
            style.Setters.Add(textColor);
            return style;
        }

        private T FindResource<T>(string key)
        {
            // Page resources are searched first, then the application's; with no current
            // application the lookup counts as a miss.
            if (Resources.TryGetValue(key, out var value)
                || (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
            {
                // A value found under the key but of another type makes this cast throw.
                return (T)value;
            }
            return default;
        }

        /// <summary>
        /// Gives ProvideValue a service provider whose target object is the setter, with no target
        /// property.
        /// </summary>
        private sealed class SetterTarget : IServiceProvider, IProvideValueTarget
        {
            private readonly Setter setter;

            public SetterTarget(Setter setter)
            {
                this.setter = setter;
            }

            public object TargetObject => setter;

            public object TargetProperty => null;

            public object GetService(Type serviceType)
            {
                // Only IProvideValueTarget requests are answered; every other service type gets
                // null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
