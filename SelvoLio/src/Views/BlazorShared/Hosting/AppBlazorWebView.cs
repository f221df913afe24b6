using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.FileProviders;

namespace SelvoLio.Views.BlazorShared.Hosting;

/// <summary>
/// BlazorWebView de production : sert <c>blob/</c> depuis le dossier data de la
/// station en complement du file provider par defaut (<c>_content</c>, <c>wwwroot</c>).
/// </summary>
public class AppBlazorWebView : BlazorWebView
{
    public override IFileProvider CreateFileProvider(string contentRootDir)
    {
        // The blob provider is listed first, so a blob/ path is looked up in the data folder
        // before the default content.
        return new CompositeFileProvider(
            new BlobFileProvider(),
            base.CreateFileProvider(contentRootDir));
    }
}
