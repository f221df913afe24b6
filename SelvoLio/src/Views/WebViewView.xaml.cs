using Microsoft.Maui.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
#if WINDOWS
using Microsoft.UI.Xaml.Controls;
#endif
using SelvoLio.ViewModels;
using SelvoLio.Services;
using Brimera.CarreWebComponents.KioskManager;
using Brimera.Objects;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using RenriLia.Plus.ApiClient;
using Newtonsoft.Json;

#if WINDOWS
using Microsoft.UI.Xaml;
using Windows.Media.Capture;
using Windows.Media.SpeechSynthesis;
#endif

namespace SelvoLio.Views;

public partial class WebViewView : ContentPage
{
    private readonly WebViewViewModel _ViewModel;
    private bool _IsNativeFileBridgeInitialized;
    
    #region Trusted Origin Validation for Navigation
    /// <summary>
    /// Last page URL that passed the trusted-host check.
    /// </summary>
    private string? _TrustedPageUrl;

    // Hands-free voice mode: the agent's streamed answer (and spoken customer /
    // menu text) is narrated aloud instead of just written. One synthesis runs at
    // a time — a new request cancels the previous one.
    private CancellationTokenSource? _Speech;
    private Locale? _FrenchLocale;
    #endregion

    /// <summary>
    /// Flag to track if this is the first navigation (initial page load)
    /// </summary>
    private bool _IsFirstNavigation = true;

    public WebViewView(WebViewViewModel viewModel)
    {
        InitializeComponent();
        _ViewModel = viewModel;
        BindingContext = viewModel;

        // Wire up WebView events
        WebView.Navigating += OnWebViewNavigating;
        WebView.Navigated += OnWebViewNavigated;
        WebView.HandlerChanged += OnWebViewHandlerChanged;
    }

    protected override void OnDisappearing()
    {
        // Unsubscribe from WebView events
        WebView.Navigating -= OnWebViewNavigating;
        WebView.Navigated -= OnWebViewNavigated;

        _ViewModel.OnDisappearing();
        base.OnDisappearing();
    }

    /// <summary>
    /// Validate each WebView navigation against the trusted-origin allowlist.
    /// Cancelling here prevents the engine from loading a disallowed URL at all.
    /// </summary>
    private void OnWebViewNavigating(object? sender, WebNavigatingEventArgs e)
    {
        if (!Services.WebViewTrust.IsKnownUrl(e.Url))
        {
            e.Cancel = true;
            return;
        }

        _TrustedPageUrl = e.Url;
        LoadingOverlay.IsVisible = true;
    }

    /// <summary>
    /// Handle WebView navigation events - hide loading indicator, or go backwards if trigger page reached
    /// </summary>
    private async void OnWebViewNavigated(object? sender, WebNavigatedEventArgs e)
    {
        LoadingOverlay.IsVisible = false;
        
        if (e.Result != WebNavigationResult.Success)
        {
            // Page failed to load - check if this is a kiosk page with HideNavigationBar
            if (_ViewModel.WebViewUrl?.HideNavigationBar == true)
            {
                _ViewModel.GoBackwardCommand.Execute(null);
            }
            return;
        }

        CheckForGoBackwardTrigger(e.Url);
    }

    /// <summary>
    /// Check if the navigated URL matches the GoBackwardTriggerPage and navigate back if so.
    /// Skips the first navigation (initial load) to allow MainPage to be reached first.
    /// </summary>
    private void CheckForGoBackwardTrigger(string? navigatedUrl)
    {
        var triggerPage = _ViewModel.WebViewUrl?.GoBackwardTriggerPage;
        if (string.IsNullOrWhiteSpace(triggerPage))
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(navigatedUrl))
        {
            return;
        }

        try
        {
            var navigatedUri = new Uri(navigatedUrl);
            var navigatedPath = navigatedUri.AbsolutePath.TrimStart('/');
            var triggerPath = triggerPage.TrimStart('/');

            if (navigatedPath.Equals(triggerPath, StringComparison.OrdinalIgnoreCase))
            {
                if (_IsFirstNavigation)
                {
                    // First navigation - allow MainPage to be reached first
                    _IsFirstNavigation = false;
                    return;
                }

                _ViewModel.GoBackwardCommand.Execute(null);
            }
            else
            {
                // On a different page, allow future navigations to trigger go-back
                _IsFirstNavigation = false;
            }
        }
        catch (Exception)
        {
        }
    }

    private void ViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(WebViewViewModel.WebViewUrl))
        {
            _IsFirstNavigation = true;
            ApplyWebViewSource();
        }
    }

    private void ApplyWebViewSource()
    {
        var url = _ViewModel.WebViewUrl?.Url;
        if (string.IsNullOrWhiteSpace(url))
        {
            return;
        }

        WebView.Source = new UrlWebViewSource { Url = url };

        var userAgent = _ViewModel.WebViewUrl?.UserAgent;
        if (!string.IsNullOrWhiteSpace(userAgent))
        {
            WebView.UserAgent = userAgent;
        }
    }

    /// <summary>
    /// Handle WebView handler changed - set up native JavaScript bridge
    /// </summary>
    private void OnWebViewHandlerChanged(object? sender, EventArgs e)
    {
        SetupNativeFileBridge();
    }

    /// <summary>
    /// Set up native JavaScript bridge for file system access using Windows WebView2.
    /// </summary>
    private void SetupNativeFileBridge()
    {
#if WINDOWS
        if (_IsNativeFileBridgeInitialized)
        {
            return;
        }

        // MAUI WebView on WinUI uses WebView2
        var platformView = WebView.Handler?.PlatformView;
        
        // Try to get WebView2 from platform view
        var webView2 = platformView as Microsoft.UI.Xaml.Controls.WebView2;
        if (webView2 != null)
        {
           _IsNativeFileBridgeInitialized = true;

            // Usually CoreWebView2 is already initialized at this point
            if (webView2.CoreWebView2 != null)
            {
                webView2.CoreWebView2.WebMessageReceived += OnWindowsWebMessageReceived;
            }
            else
            {
                // If not, wait for the initialization event
                webView2.CoreWebView2Initialized += (s, args) =>
                {
                    webView2.CoreWebView2.WebMessageReceived += OnWindowsWebMessageReceived;
                };
            }
        }
#endif
    }

#if WINDOWS
    /// <summary>
    /// Handle WebMessageReceived event from WebView2 on Windows.
    /// </summary>
    private void OnWindowsWebMessageReceived(object? sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs e)
    {
        var message = e.TryGetWebMessageAsString();
        if (!string.IsNullOrWhiteSpace(message))
        {
            FireAndForget.Forget(HandleNativeFileMessage(message), nameof(OnWindowsWebMessageReceived));
        }
    }
#endif
    
    private static void HandleVoiceMessage(bool on)
    {
    }

    private static Task<bool> SpeakHandsFreeAsync(
        string text, CancellationToken cancellationToken, Action nearEnd)
        => Task.FromResult(false);

    /// <summary>
    /// Stop any current synthesis and speak the new text. The WebView narrates the
    /// streamed answer sentence by sentence; these are sequential calls, and cancelling
    /// here cuts the previous sentence off. The completion callback is the one JS hears.
    /// </summary>
    private async Task SpeakAsync(string text)
    {
        _Speech?.Cancel();
        _Speech?.Dispose();
        var speech = _Speech = new CancellationTokenSource();

        bool ended = false;
        try
        {
            if (!string.IsNullOrWhiteSpace(text)
                && !await SpeakHandsFreeAsync(text, speech.Token, () =>
                {
                    ended = true;
                    NotifySpeechEndAsync();
                }))
            {
                _FrenchLocale ??= (await TextToSpeech.Default.GetLocalesAsync())
                    .FirstOrDefault(l => l.Language.StartsWith("fr", StringComparison.OrdinalIgnoreCase));

                await TextToSpeech.Default.SpeakAsync(text!, new SpeechOptions { Locale = _FrenchLocale }, speech.Token);
            }
        }
        catch (OperationCanceledException)
        {
            // Expected: a newer sentence (or the WebView navigating away) cancelled us.
            // Fall through rather than returning, so a completed speak still notifies.
            if (speech.IsCancellationRequested && speech != _Speech)
                return;
        }
        catch (Exception ex)
        {
        }

        if (!ended)
            await NotifySpeechEndAsync();
    }

    private Task NotifySpeechEndAsync() => MainThread.InvokeOnMainThreadAsync(async () =>
    {
        try
        {
            await WebView.EvaluateJavaScriptAsync("window.agentSpeech && agentSpeech.onNativeEnd && agentSpeech.onNativeEnd()");
        }
        catch (Exception)
        {
        }
    });
}
