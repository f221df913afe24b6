using SelvoLio.Services;
using Xunit;

namespace Brimera.Tests.ViewsD;

/// <summary>The web view follows only the host of the page the app opened, and saves files a page sends under one safe name.</summary>
public class WebViewTrustTests
{
    [Fact]
    public void Only_the_opened_pages_host_is_trusted()
    {
        WebViewTrust.Trust("https://menu.trust-test.example/menu/store-1");

        Assert.True(WebViewTrust.IsKnownUrl("https://MENU.trust-test.example/cart"));
        Assert.False(WebViewTrust.IsKnownUrl("https://evil.trust-test.example/cart"));
        Assert.False(WebViewTrust.IsKnownUrl("file:///menu.trust-test.example/etc/passwd"));
    }

    [Fact]
    public void A_sent_file_name_keeps_its_last_segment_only()
    {
        Assert.Equal("export.csv", WebViewTrust.SafeFileName(@"..\..\export.csv"));
        Assert.Null(WebViewTrust.SafeFileName("../.."));
    }
}
