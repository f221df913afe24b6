// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: a popup shows
// over the current page as a modal page and goes away when closed. Holds only what the app calls.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Views;

public class Popup : ContentView
{
    /// <summary>Whether a tap outside the popup closes it.</summary>
    public bool CanBeDismissedByTappingOutsideOfPopup { get; set; } = true;

    internal ContentPage Host { get; set; }

    public async Task CloseAsync()
    {
        var host = Host;
        Host = null;
        if (host is not null && host.Navigation.ModalStack.LastOrDefault() == host)
            await host.Navigation.PopModalAsync(false);
    }

    internal ContentPage CreateHost()
    {
        var outside = new Grid { BackgroundColor = Color.FromRgba(0, 0, 0, 0.4) };
        var tap = new TapGestureRecognizer();
        tap.Tapped += async (_, _) =>
        {
            if (CanBeDismissedByTappingOutsideOfPopup)
                await CloseAsync();
        };
        outside.GestureRecognizers.Add(tap);

        HorizontalOptions = LayoutOptions.Center;
        VerticalOptions = LayoutOptions.Center;
        Host = new ContentPage
        {
            BackgroundColor = Colors.Transparent,
            Content = new Grid { Children = { outside, this } }
        };
        return Host;
    }
}
