// Stand-in for the Microsoft.AspNetCore.Components.WebView.Maui package, which no registry here
// serves. There is no native web view on net10.0: BlazorWebView keeps what a view sets (host page,
// root components, start path, file provider) and has its events for whoever serves the root
// components to a browser (the app's start). Holds only what the app calls.
using Microsoft.Extensions.FileProviders;
using Microsoft.Maui.Controls;

namespace Microsoft.AspNetCore.Components.WebView.Maui;

public class BlazorWebView : View
{
    public static readonly BindableProperty HostPageProperty =
        BindableProperty.Create(nameof(HostPage), typeof(string), typeof(BlazorWebView));

    public static readonly BindableProperty StartPathProperty =
        BindableProperty.Create(nameof(StartPath), typeof(string), typeof(BlazorWebView), "/");

    /// <summary>Path of the host page, relative to the app's content (e.g. <c>wwwroot/index.html</c>).</summary>
    public string HostPage
    {
        get => (string)GetValue(HostPageProperty);
        set => SetValue(HostPageProperty, value);
    }

    /// <summary>Path the view navigates to first.</summary>
    public string StartPath
    {
        get => (string)GetValue(StartPathProperty);
        set => SetValue(StartPathProperty, value);
    }

    public RootComponentsCollection RootComponents { get; } = new();

    public event EventHandler<BlazorWebViewInitializingEventArgs> BlazorWebViewInitializing;

    public event EventHandler<BlazorWebViewInitializedEventArgs> BlazorWebViewInitialized;

    public event EventHandler<UrlLoadingEventArgs> UrlLoading;

    internal void RaiseInitializing() => BlazorWebViewInitializing?.Invoke(this, new BlazorWebViewInitializingEventArgs());

    internal void RaiseInitialized() => BlazorWebViewInitialized?.Invoke(this, new BlazorWebViewInitializedEventArgs());

    /// <summary>The files the host page and the components load; by default those under the content root.</summary>
    public virtual IFileProvider CreateFileProvider(string contentRootDir) =>
        Directory.Exists(contentRootDir) ? new PhysicalFileProvider(Path.GetFullPath(contentRootDir)) : new NullFileProvider();
}

public class RootComponentsCollection : System.Collections.ObjectModel.ObservableCollection<RootComponent>
{
}

public class RootComponent
{
    /// <summary>CSS selector of the host page element the component renders into.</summary>
    public string Selector { get; set; }

    public Type ComponentType { get; set; }

    public IDictionary<string, object> Parameters { get; set; }
}
