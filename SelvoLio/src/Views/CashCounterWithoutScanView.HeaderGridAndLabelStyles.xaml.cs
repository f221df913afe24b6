/*
 * Builds styles for this page from its resource dictionary: a themed content grid, a header grid
 * layered over a shared header style, and a themed label with a disabled look. Colour lookups read
 * the page's resources when each method runs, so those keys must already be present then. The
 * header style instead defers its margin and padding to dynamic resources.
 */
namespace SelvoLio.Views
{
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Internals;
    using Microsoft.Maui.Graphics;

    public partial class CashCounterWithoutScanView : ContentPage
    {
        private sealed partial class bkm(CashCounterWithoutScanView __root)
        {
            internal object CreateContentGridStyle()
            {
                Style style = new Style(typeof(Grid));
                // The indexer lookup plus cast fails at once if a key is absent or its value is
                // not a Color, so resources must be loaded before this runs.
                Color lightBackground = (Color)__root.Resources["Gray025"];
                Color darkBackground = (Color)__root.Resources["Gray600"];
                style.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = lightBackground, Dark = darkBackground })
                });
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
                style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
                return style;
            }

            internal object CreateHeaderGridStyle()
            {
                Style style = new Style(typeof(Grid));
                // BasedOn pulls in every setter of the shared HeaderGridStyle; the setters added
                // below win wherever they set the same property.
                style.BasedOn = (Style)__root.Resources["HeaderGridStyle"];
                // DynamicResource is resolved when the style is applied and tracked afterwards, so
                // a later change to the safe-area margin resource updates headers already on
                // screen.
                style.Setters.Add(new Setter
                {
                    Property = View.MarginProperty,
                    Value = new DynamicResource("PageHeaderSafeAreaMargin")
                });
                style.Setters.Add(new Setter
                {
                    Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
                    Value = new DynamicResource("PageHeaderSafeAreaPadding")
                });
                return style;
            }

            internal Style CreateLabelStyle()
            {
                Style style = new Style(typeof(Label));

                Color lightText = (Color)__root.Resources["Gray900"];
                Color darkText = (Color)__root.Resources["White"];
                style.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = lightText, Dark = darkText })
                });
                style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
                style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
                // Font size comes from the field double3 rather than a literal, so it is shared
                // wherever that field is used.
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = double3 });

                // The empty Normal state matters: moving from Disabled back to Normal clears the
                // Disabled setters, so the text colour returns to the themed value set above.
                VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(new VisualState { Name = "Normal" });

                // While disabled, the text switches to a lighter colour in light theme and a
                // darker one in dark theme, so it stands out less.
                VisualState disabled = new VisualState { Name = "Disabled" };
                Color lightDisabledText = (Color)__root.Resources["Gray300"];
                Color darkDisabledText = (Color)__root.Resources["Gray600"];
                disabled.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = lightDisabledText, Dark = darkDisabledText })
                });
                commonStates.States.Add(disabled);

                VisualStateGroupList stateGroups = new VisualStateGroupList();
                stateGroups.Add(commonStates);
                // Placing the state groups in a setter gives every label that uses this style the
                // visual states without declaring them itself.
                style.Setters.Add(new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = stateGroups
                });
                return style;
            }
        }
    }
}
