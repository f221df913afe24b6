#if ANDROID
using Android.Views;
#endif

namespace SelvoLio.Views;

public partial class TimeTrackingUserLoginView : ContentPage
{
    public TimeTrackingUserLoginView()
    {
        InitializeComponent();
        Resources.Add(new Style(typeof(Button))
        {
            Setters = {
            new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Black"], Dark = (Color)Resources["White"] }) },
            new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray100"], Dark = (Color)Resources["Gray600"] }) },
            new Setter { Property = Button.FontFamilyProperty, Value = (string)Resources["DefaultFontFamily"] },
            new Setter { Property = Button.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] },
            new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
            new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) },
            new Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new Thickness(0) },
            new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = new VisualStateGroupList
                {
                    new VisualStateGroup
                    {
                        Name = "CommonStates",
                        States =
                        {
                            new VisualState
                            {
                                Name = "Normal"
                            },
                            new VisualState
                            {
                                Name = "Disabled",
                                Setters =
                                {
                                    new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray400"], Dark = (Color)Resources["Gray200"] }) },
                                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray600"] }) }
                                }
                            },
                            new VisualState
                            {
                                Name = "Pressed",
                                Setters =
                                {
                                    new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray950"], Dark = (Color)Resources["Gray200"] }) },
                                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Ripple"], Dark = (Color)Resources["Ripple"] }) }
                                }
                            },
                        }
                    }
                }
            }
        }
        });
    }

#if ANDROID
    protected override void OnAppearing()
    {
        base.OnAppearing();

        SelvoLio.Core.ApplicationSectors.UniqueBrimeraSectorData.Instance.ApplicationWindowSize = new Size(720, 1280);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Invoke the method to update the display size
        SelvoLio.Core.ApplicationSectors.UniqueBrimeraSectorData.Instance.UpdateDisplaySize();
    }
#endif
}
