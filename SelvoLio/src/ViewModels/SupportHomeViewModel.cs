/*
 * Drives the support home page. Each time the page appears, it rebuilds a tile list and adds a
 * chatbot tile only when back-office developer mode is enabled. Activating that tile asks the QnA
 * bot provider for a token and builds the chat address from it. That address goes into ChatUrl for
 * the embedded WebView when this instance is the launcher tool on the POS host page. Otherwise it
 * opens in the system browser. ChatUrl is cleared by the close command and whenever the page
 * disappears.
 */
using System.Collections.ObjectModel;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.TechnicalServices;
using SelvoLio.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;


namespace SelvoLio.ViewModels;

public partial class SupportHomeViewModel : BaseBusinessPageViewModel
{
    ILogger<SupportHomeViewModel> _logger;
    private readonly IQnABotRequestProvider _QnABotRequestProvider;

    [ObservableProperty]
    private ObservableCollection<ApplicationObject> applicationObjects;

    /// <summary>URL de la page d'assistance ouverte dans la WebView (<c>null</c> = aucune).</summary>
    [ObservableProperty]
    private string? chatUrl;

    public IQnABotRequestProvider QnABotRequestProvider => _QnABotRequestProvider;

    public SupportHomeViewModel(ViewModelService viewModelService, IQnABotRequestProvider qnABotRequestProvider, ILogger<SupportHomeViewModel> logger)
        :base(viewModelService)
    {
        _logger = logger;
        _QnABotRequestProvider = qnABotRequestProvider;

        ApplicationObjects = [];
    }

    [RelayCommand]
    void CloseChat() => ChatUrl = null;

    public override void OnDisappearing()
    {
        ChatUrl = null; // masque le panneau chatbot quand on quitte la page
        base.OnDisappearing();
    }

    public override void Loaded()
    {
        base.Loaded();
    }

    public override void OnAppearing()
    {
        // Clearing first keeps repeated appearances from stacking duplicate chatbot tiles.
        ApplicationObjects.Clear();
        
        // GetService yields null when no developer-mode service is registered, and the
        // null-conditional check below then treats that as disabled.
        var devMode = ViewModelService.ServiceProvider.GetService(typeof(IBackOfficeDeveloperMode)) as IBackOfficeDeveloperMode;
        if (devMode?.IsEnabled == true)
        {
            ApplicationObjects.Add(new ApplicationObject("Chatbot", false, "chatbotsupportapp.png", "chatbotsupportapp.png", async () =>
            {
                await ShowChatAZBotDialog();
            }));
        }
    }

    /// <summary>
    /// Affiche l'assistance (chatbot AZBot).
    /// Depuis la page support elle-même (<see cref="SelvoLio.Views.BlazorShared.BlazorHostSession.LauncherToolViewModel"/>)
    /// affichée dans <see cref="SelvoLio.Views.PosHostView"/>, l'URL est mise à <see cref="ChatUrl"/>
    /// plutôt qu'ouverte dans un navigateur externe. Sinon, ouverture en navigateur externe.
    /// </summary>
    private async Task ShowChatAZBotDialog()
    {
        // Re-entry guard, so a second tap while a token request is pending returns at once. The
        // finally block resets IsBusy, including after the early returns inside the try.
        if (IsBusy) return;
        IsBusy = true;
        BusyMessage = "Connexion à l'assistance… / Connecting to support…";
        try
        {
            try
            {
                var chatBotResponse = await QnABotRequestProvider.GetTokenAsync(EHttpClientConfiguration.Server);
                // Both a failed call and a success with an empty token end here with an alert, and
                // no address is built.
                if (!chatBotResponse.IsSuccess || string.IsNullOrEmpty(chatBotResponse.Data))
                {
                    await ViewModelService.DisplayAlertAsync(
                        "Assistance indisponible / Support unavailable",
                        chatBotResponse.ErrorMessage ?? "Jeton absent / Missing token",
                        AppRes.Close);
                    return;
                }
                // The token is escaped so characters such as '+', '/' or '=' cannot break the
                // query string.
                var url = "https://support-portal.example/setup/support/chatqna/index.html?t=" + Uri.EscapeDataString(chatBotResponse.Data);
                var sp = ViewModelService.ServiceProvider;
                // Both conditions must hold: the Blazor host session's launcher tool must be this
                // very instance, and Shell's current page must be PosHostView. A null
                // Shell.Current makes the result false.
                bool onPosPage = ReferenceEquals(sp.GetRequiredService<BlazorHostSession>().LauncherToolViewModel, this)
                    && Shell.Current?.CurrentPage is PosHostView;
                if (onPosPage)
                {
                    // The WebView bound to ChatUrl then shows the chat, and the external browser
                    // is skipped.
                    ChatUrl = url;
                    return;
                }
                await Browser.Default.OpenAsync(new Uri(url), new BrowserLaunchOptions
                {
                    LaunchMode = BrowserLaunchMode.SystemPreferred,
                    TitleMode = BrowserTitleMode.Hide,
                    Flags = BrowserLaunchFlags.None
                });
            }
            catch (Exception ex)
            {
                // Exceptions from the token request, the service lookup or the browser launch are
                // logged and shown as an alert instead of escaping the tile callback.
                _logger.LogError(ex, "Échec de connexion à l'assistance");
                await ViewModelService.DisplayAlertAsync("Assistance indisponible / Support unavailable", ex.Message, AppRes.Close);
            }
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand]
    async Task GoBackward()
    {
        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    void GotoApp(ApplicationObject applicationObject)
    {
        // A tile without a callback does nothing.
        applicationObject.GoToCallback?.Invoke();
    }

    [RelayCommand]
    async Task GotoSettings()
    {
        await ViewModelService.GotoAsync("SettingsView", true);
        // Checked after GotoAsync completes. When a Web API connection is in use but no Web API
        // user name is set, navigation steps back once more.
        if (string.IsNullOrEmpty(BusinessContext.Current.WebApiUserName) && BusinessContext.Current.UseWebApiConnection)
        {
            await ViewModelService.GoBackwardAsync();
        }
    }
}
