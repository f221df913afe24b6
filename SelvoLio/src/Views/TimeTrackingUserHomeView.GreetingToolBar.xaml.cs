using SelvoLio.Converters;
using RenriLia.Plus.ApiClient;
using Microsoft.Maui.Graphics;
using System.Runtime.CompilerServices;
using System.Text.Json;
#if WINDOWS
using Windows.Graphics;
#endif
#if WINDOWS
using Windows.Graphics.Imaging;
#endif
#if WINDOWS
using Windows.Media.Capture.Core;
#endif
#if WINDOWS
using Windows.Media.Effects;
#endif
#if WINDOWS
using Windows.Media.FaceAnalysis;
#endif
#if WINDOWS
using Windows.Media.MediaProperties;
#endif
#if WINDOWS
using Windows.Storage.Streams;
#endif
#if WINDOWS
using WinRT;
#endif

namespace SelvoLio.Views;

public partial class TimeTrackingUserHomeView : ContentPage
{
    View CreateGreetingToolBar()
    {
        // La chaîne de format est récupérée depuis votre classe TimeTrackingRes
        var greetingLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            TextColor = (Color)Resources["TimerLabelColor"],
            FontSize = 32
        };
        // The login is bound through the page's binding context, so the greeting updates when
        // SelectedUser changes.
        greetingLabel.SetBinding(Label.TextProperty, new Binding("SelectedUser.Login", stringFormat: SelvoLio.Views.TimeTracking.TimeTrackingRes.GreetingFormat));

        var readyLabel = new Label
        {
            Text = SelvoLio.Views.TimeTracking.TimeTrackingRes.ReadyToClockIn,
            FontSize = 18
        };
        // The colour is resolved from the page resources once here; later changes to the "Black"
        // resource do not reach this label.
        readyLabel.SetAppThemeColor(Label.TextColorProperty, (Color)Resources["Black"], Colors.White);
        // On utilise l'inverse : si on NE démarre PAS le service, on affiche qu'on est prêt à pointer
        readyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStartService", converter: (InverseBoolConverter)Resources["InverseBoolConverter"]));

        // Phones get a smaller font because this text is longer than the ready message.
        var onDutyLabel = new Label()
        {
            Text = SelvoLio.Views.TimeTracking.TimeTrackingRes.CurrentlyOnDutyWithCheck,
            FontSize = new OnIdiom<double> { Phone = 14, Default = 18 }
        };
        onDutyLabel.SetAppThemeColor(Label.TextColorProperty, (Color)Resources["Black"], Colors.White);
        // Bound to the same property as readyLabel through the inverse converter, so exactly one
        // status line shows at a time.
        onDutyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStartService"));

        return new VerticalStackLayout
        {
            Margin = new Thickness(0, 0, 0, 40),
            Spacing = 15,
            Children =
            {
                greetingLabel,
                readyLabel,
                onDutyLabel
            }
        };
    }

    ControlTemplate CreateEffectTemplate()
    {
        // The factory delegate runs once per control that applies the template, so each gets its
        // own visual tree.
        return new ControlTemplate(CreateEffectTemplateContent);
    }
}
