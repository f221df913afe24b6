// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: showing a popup
// over a page. Holds only what the app calls.
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Extensions;

public static class PopupExtensions
{
    /// <summary>Shows the popup over the page; it stays until its CloseAsync is called (or a tap outside closes it).</summary>
    public static void ShowPopup(this Page page, Popup popup) =>
        _ = page.Navigation.PushModalAsync(popup.CreateHost(), false);
}
