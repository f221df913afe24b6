using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using SelvoLio.Services;
using SelvoLio.Views;

namespace SelvoLio.ViewModels;

/// <summary>
/// Navigation parameter for the web page viewer, passed in under the "WebViewUrl" query key.
/// </summary>
public class WebViewUrl
{
    public string Url { get; set; } = string.Empty;

    public string UserAgent { get; set; } = string.Empty;

    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Defaults to the root path "/".
    /// </summary>
    public string GoBackwardTriggerPage { get; set; } = "/";

    public bool HideNavigationBar { get; set; }
}

[QueryProperty(nameof(WebViewUrl), "WebViewUrl")]
public partial class WebViewViewModel : BaseBusinessPageViewModel
{
    [ObservableProperty]
    private WebViewUrl _webViewUrl;

    public WebViewViewModel(ViewModelService viewModelService)
        : base(viewModelService)
    {
    }

    // The page the app opens here is the origin the web view trusts.
    partial void OnWebViewUrlChanged(WebViewUrl value) => WebViewTrust.Trust(value?.Url);

    // The page's name label (ViewModelName) is read again.
    public void NotifyPageName() => OnPropertyChanged(nameof(ViewModelName));

    // The shell's navigation bar stays hidden over the web page, as the page asks in its layout.
    public Task EnsureNavigationBarHiddenAsync()
    {
        if (Shell.Current?.CurrentPage is { } page)
            Shell.SetNavBarIsVisible(page, false);
        return Task.CompletedTask;
    }

    [RelayCommand]
    private async Task GoBackward()
    {
        await ViewModelService.GoBackwardAsync();
    }
}
