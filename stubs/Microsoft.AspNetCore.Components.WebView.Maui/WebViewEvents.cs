// Stand-in for the Microsoft.AspNetCore.Components.WebView.Maui package, which no registry here
// serves: the event arguments of BlazorWebView, in the namespace the app names for them.
namespace Microsoft.AspNetCore.Components.WebView;

public enum UrlLoadingStrategy
{
    OpenExternally,
    OpenInWebView,
    CancelLoad
}

public class UrlLoadingEventArgs : EventArgs
{
    public UrlLoadingEventArgs(Uri url)
    {
        Url = url;
    }

    public Uri Url { get; }

    public UrlLoadingStrategy UrlLoadingStrategy { get; set; } = UrlLoadingStrategy.OpenInWebView;
}

public class BlazorWebViewInitializingEventArgs : EventArgs
{
}

public class BlazorWebViewInitializedEventArgs : EventArgs
{
}
