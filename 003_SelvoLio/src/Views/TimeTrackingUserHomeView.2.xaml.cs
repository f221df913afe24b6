using Brimera.Objects;
using SelvoLio.Converters;
using SelvoLio.Helpers;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackingUserHomeView : ContentPage
{
    public TimeTrackingUserHomeView()
    {
        // Resources are added before InitializeComponent so that StaticResource lookups in the
        // XAML find these keys while the page is being built; moving this call after it would make
        // those lookups fail at load time.
        AddPageResources();
        InitializeComponent();

        // The view model comes from the IoC container rather than being created here; a missing
        // registration fails at construction with an exception instead of leaving a page with no
        // binding context.
        BindingContext = IoC.Instance.GetService<TimeTrackingUserHomeViewModel>()
            ?? throw new InvalidOperationException("TimeTrackingUserHomeViewModel non configure.");
    }

    /// <summary>
    /// Keys must be unique: Resources.Add throws if a key is already present, so calling this twice
    /// or declaring the same key in XAML breaks construction.
    /// </summary>
    private void AddPageResources()
    {
        Resources.Add("HeaderBackgroundColor", Color.FromArgb("#172C44"));
        Resources.Add("HeaderTextColor", Colors.White);
        // Eight-digit hex values are read as alpha first, so "#33000000" is black at 0x33/255,
        // about 20% opacity.
        Resources.Add("OverlayBrush", new SolidColorBrush(Color.FromArgb("#33000000")));
        Resources.Add("HeaderSecondaryColor", Color.FromArgb("#22425C"));
        Resources.Add("PageBackgroundColor", Color.FromArgb("#EBEBEB"));
        Resources.Add("PrimaryTextColor", Colors.Black);
        Resources.Add("AccentColor", Color.FromArgb("#2E7CAF"));
        Resources.Add("InverseBoolConverter", new InverseBoolConverter());
        Resources.Add("DisabledColor", Color.FromArgb("#919191"));
        Resources.Add("SuccessColor", Color.FromArgb("#4CAF50"));
        Resources.Add("BorderColor", Color.FromArgb("#C8C8C8"));
        Resources.Add("SecondaryTextColor", Color.FromArgb("#6E6E6E"));
        Resources.Add("ActiveTaskBackgroundColor", Color.FromArgb("#F0FDF4"));
        Resources.Add("ActiveTaskTextColor", Color.FromArgb("#1B5E20"));
        Resources.Add("CardShadowBrush", new SolidColorBrush(Color.FromArgb("#140D1E36")));
        Resources.Add("SelectedBorderColor", Color.FromArgb("#B3D4F0"));
        Resources.Add("TitleTextColor", Color.FromArgb("#153E5C"));
        Resources.Add("ShadowColor", Color.FromArgb("#14000000"));
        Resources.Add("ErrorBackgroundColor", Color.FromArgb("#FFF5F5"));
        Resources.Add("ErrorColor", Color.FromArgb("#E24B4A"));
        Resources.Add("StartButtonColor", Color.FromArgb("#66BB6A"));
        Resources.Add("StartButtonPressedColor", Color.FromArgb("#388E3C"));
        Resources.Add("TaskStatusToBackgroundColorConverter", new TaskStatusToBackgroundColorConverter());
        Resources.Add("MutedColor", Color.FromArgb("#808080"));
        Resources.Add("HeaderOverlayColor", Color.FromArgb("#30FFFFFF"));
        Resources.Add("LightGreenColor", Color.FromArgb("#90EE90"));
    }
}
