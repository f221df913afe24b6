/*
 * WebViewTrust keeps static state: Trust records the host of a URL, and IsKnownUrl checks later
 * URLs against it. The page test runs on UiHost.Current through ui.Run. It drives the page's
 * lifecycle and reads its web view by reflection, then raises a navigation and reads back whether
 * it was cancelled.
 */
using System.Reflection;
using Brimera.Tests.App.Views;
using Microsoft.Maui.Controls;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Xunit;

namespace Brimera.Tests.ViewsD;

/// <summary>The web view follows only the host of the page the app opened, and saves files a page sends under one safe name.</summary>
[Collection(DispatcherCollection.Name)]
public class WebViewTrustTests
{
    [Fact]
    public void Only_the_opened_pages_host_is_trusted()
    {
        // Only the host counts; the path is ignored.
        WebViewTrust.Trust("https://menu.trust-test.example/menu/store-1");

        // The host matches regardless of case, and any path on it is accepted.
        Assert.True(WebViewTrust.IsKnownUrl("https://MENU.trust-test.example/cart"));
        // A sibling subdomain is refused, so matching is on the whole host, not the parent domain.
        Assert.False(WebViewTrust.IsKnownUrl("https://evil.trust-test.example/cart"));
        // The file scheme is refused even though its path begins with the trusted host's name.
        Assert.False(WebViewTrust.IsKnownUrl("file:///menu.trust-test.example/etc/passwd"));
    }

    [Fact]
    public void The_web_page_left_and_shown_again_still_cancels_a_host_it_does_not_trust()
    {
        var ui = UiHost.Current;
        bool cancelled = ui.Run(() =>
        {
            // Appearing, disappearing and appearing again are invoked through Page's non-public
            // methods, checking that the navigation guard survives the cycle.
            var page = new WebViewView(new WebViewViewModel(null!));
            // As the shell does when another page covers this one and is then closed.
            foreach (string step in new[] { "OnAppearing", "OnDisappearing", "OnAppearing" })
                typeof(Page).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic, Type.EmptyTypes)!.Invoke(page, null);
            // Reads a private field named "WebView"; renaming that field breaks this test.
            var webView = (WebView)typeof(WebViewView).GetField("WebView", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(page)!;
            const string url = "https://elsewhere.trust-test.example/";
            // A NewPage navigation to a host never trusted; SendNavigating raises it as the
            // control would, and a handler sets Cancel.
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            ((IWebViewController)webView).SendNavigating(navigating);
            return navigating.Cancel;
        });

        Assert.True(cancelled);
    }

    [Fact]
    public void A_sent_file_name_keeps_its_last_segment_only()
    {
        // Backslash segments and ".." are dropped, keeping only the last name.
        Assert.Equal("export.csv", WebViewTrust.SafeFileName(@"..\..\export.csv"));
        // Nothing is left to use as a name, so the result is null.
        Assert.Null(WebViewTrust.SafeFileName("../.."));
    }
}
