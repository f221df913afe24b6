/*
 * Kiosk home page state: on appearing it loads the kiosk configuration and builds a name-sorted
 * list of launchable entries, a web kiosk entry and one entry per visible appearance format,
 * depending on two config flags. Which formats are visible lives in device preferences; toggling
 * one rewrites the preference and rebuilds the list. Launching a format may first run a mandatory
 * setup assistant that shares a state service with the blob storage callbacks. After that, the
 * user picks a launch mode and a start workflow runs. Selecting a default format changes the
 * loaded config and saves it through the blob service.
 */
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using SelvoLio.Views;
using SelvoLio.Resources.Languages;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects.UIConfig;

namespace SelvoLio.ViewModels;

public partial class KioskHomeViewModel : BaseBusinessPageViewModel
{
    // Market start countdown timespan
    [ObservableProperty]
    private TimeSpan _startDecountTimeSpan;

    // Configuration
    [ObservableProperty]
    private KioskAppConfig? _kioskAppConfig;

    // Tracker
    [ObservableProperty]
    private bool _isConfigChangeTrackerEnabled = true;

    [ObservableProperty]
    private ObservableCollection<ApplicationObject> _applicationObjects = new ObservableCollection<ApplicationObject>();

    [ObservableProperty]
    private bool _optionsVisible;

    public KioskHomeViewModel(ViewModelService viewModelService)
        : base(viewModelService)
    {
    }

    public override void Loaded()
    {
        base.Loaded();

        // Keep the live field in sync with the persisted toggle before appearing.
        IsConfigChangeTrackerEnabled = BaseKioskPageViewModel.IsConfigChangeTrackerEnabled;
    }

    // Triggers when user is back to this page from another page.
    public override void OnAppearing()
    {
        OnAppearingAsync().Forget(nameof(OnAppearing));
    }

    private async Task OnAppearingAsync()
    {
        // Busy is cleared in finally so a failed load doesn't leave the page stuck; the list is
        // rebuilt only after a successful load, since an exception skips the rebuild.
        BusyMessage = AppRes.Loading;
        IsBusy = true;

        try
        {
            // Load the kiosk configuration before building the interface on this page.
            KioskAppConfig = await ViewModelService.KioskConfigBlobService.GetKioskAppConfigAsync();
        }
        finally
        {
            IsBusy = false;
        }

        BuildApplicationObjects();
    }

    private void BuildApplicationObjects()
    {
        // With no config loaded, the existing list is left as it is.
        if (KioskAppConfig == null) return;

        var apps = new List<ApplicationObject>();

        if (KioskAppConfig.WebKioskEnabled)
        {
            apps.Add(new ApplicationObject(
                name: "Web kiosk",
                isPaidApplication: false,
                darkImage: "kioskwebapp.png",
                lightImage: "kioskwebapp.png",
                goToCallback: () => GoToWebKiosk().Forget(nameof(BuildApplicationObjects))
            ));
        }

        if (KioskAppConfig.AppKioskEnabled)
        {
            // Each callback captures its own loop variable, so each entry launches the format it
            // was built for.
            foreach (var mode in VisibleModes)
            {
                apps.Add(new ApplicationObject(
                    name: GetFormatName(mode),
                    isPaidApplication: false,
                    darkImage: "kiosknativeapp.png",
                    lightImage: "kiosknativeapp.png",
                    goToCallback: () => LaunchBlazor(mode).Forget(nameof(BuildApplicationObjects))
                ));
            }
        }

        // Entries are sorted by display name, so "Kiosk Format 1", "Kiosk Format 2" come before
        // "Web kiosk".
        ApplicationObjects.Clear();
        foreach (var item in apps.OrderBy(it => it.Name))
            ApplicationObjects.Add(item);
    }

    // Displayed as "Kiosk Format 1", "Kiosk Format 2", ...
    internal static string GetFormatName(EKioskAppearanceMode mode) => $"Kiosk Format {(int)mode + 1}";

    // User-facing label for the per-format display options.
    public string VisibleFormatsLabel =>
        Brimera.ApplicationObjects.BusinessContext.Current.CurrentLanguage != Brimera.ApplicationObjects.EAppLanguage.FRENCH
            ? "Displayed formats:"
            : "Formats affichés :";

    /// Stored as a comma-separated list in preferences; an absent or empty value
    /// falls back to the first mode only.
    public static IReadOnlyList<EKioskAppearanceMode> VisibleModes
    {
        get
        {
            // Entries can be enum names or numbers; unparseable or undefined ones are dropped,
            // duplicates removed and the rest sorted. For example "2,0,2,abc,99" gives modes 0 and
            // 2. When nothing survives, DefaultIfEmpty yields the enum's default value, so the
            // list is never empty.
            string raw = Microsoft.Maui.Storage.Preferences.Default.Get("KioskVisibleAppearanceModes", string.Empty);
            return raw.Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(part => Enum.TryParse(part, out EKioskAppearanceMode parsed) && Enum.IsDefined(parsed) ? parsed : (EKioskAppearanceMode?)null)
                .OfType<EKioskAppearanceMode>()
                .Distinct()
                .OrderBy(it => it)
                .DefaultIfEmpty()
                .ToArray();
        }
    }

    public void SetFormatVisible(EKioskAppearanceMode mode, bool visible)
    {
        // The mode is removed and appended again only if it should be visible. The stored order
        // can differ from the read order, which is re-sorted on read.
        var modes = VisibleModes.Where(it => it != mode).Concat(visible ? new[] { mode } : Array.Empty<EKioskAppearanceMode>()).ToArray();
        // Hiding the only visible format yields an empty list and returns without saving, so at
        // least one format always stays visible.
        if (modes.Length == 0) return;
        Microsoft.Maui.Storage.Preferences.Default.Set("KioskVisibleAppearanceModes", string.Join(",", modes));
        BuildApplicationObjects();
        // VisibleModes has no backing field, so the change is announced by hand to make bindings
        // read preferences again.
        OnPropertyChanged(nameof(VisibleModes));
    }

    private async Task LaunchBlazor(EKioskAppearanceMode appearanceMode)
    {
        // The assistant is awaited before the launch-mode choice, so a first launch always
        // completes setup before the kiosk starts.
        await RunFirstLaunchAssistantAsync(appearanceMode);

        // One choice per launch-mode value, with the enum kept in Tag so the callback can read it
        // back without parsing.
        var choice = EnumHelper<EKioskLaunchMode>.AllValues
                .Select(
                it => new ChoiceItem()
                {
                    Value = it.ToString(),
                    Name = it.GetDisplayName(),
                    Tag = it
                })
                .ToArray();

        await ViewModelService.ShowChoiceOverlayAsync(
            "Choisir",
            "Choisir le mode de démarrage",
            null!,
            choice,
            1,
            (dialogResult, choice) =>
            {
                if (dialogResult == true)
                {
                    // Only the SETTING launch mode starts the workflow in configuration mode; any
                    // other choice starts it normally, and a cancelled dialog starts nothing.
                    InternalLaunchMode(appearanceMode, (EKioskLaunchMode)choice!.Tag! == EKioskLaunchMode.SETTING);
                }
            });
    }

    /// Opens the setup assistant the first time a format is launched, detected by the
    /// format having no theme and its palette still being exactly the factory default.
    /// The launch flow then runs afterwards regardless of the outcome.
    private async Task RunFirstLaunchAssistantAsync(EKioskAppearanceMode appearanceMode)
    {
        var blobService = ViewModelService.KioskConfigBlobService;
        var appearancesConfig = await blobService.GetKioskAppearancesConfigAsync();

        // Never auto-launch when the read failed: the config then holds local disk
        // defaults, which can't be distinguished from a palette never customised.
        if (blobService.AppearancesLoadFailed) return;

        // A null palette is not treated as factory, so such a format skips the assistant.
        var appearance = appearancesConfig.GetAppearance(appearanceMode);
        if (appearance.Theme != null || !IsFactoryPalette(appearance.Palette)) return;

        // Completed by the assistant through the close callback below.
        var closed = new TaskCompletionSource();

        // Shared state read by the assistant: save, close callback and image restore/upload/delete.
        var state = ViewModelService.ServiceProvider.GetRequiredService<Brimera.CarreWebComponents.KioskManager.Services.KioskConfigStateService>();
        state.Setup(
            KioskAppConfig, appearance,
            saveConfig: async () =>
            {
                await blobService.SaveKioskAppearancesConfigAsync(appearancesConfig);
            },
            closeDialog: () =>
            {
                closed.TrySetResult();
                return Task.CompletedTask;
            },
            resolveImageUrl: (source) =>
            {
                // source is a blob code: read from local disk cache to keep preview working offline.
                try
                {
                    var ctx = Brimera.ApplicationObjects.BusinessContext.Current;
                    // Both slash styles are converted to the platform separator before joining
                    // under the data directory.
                    var filePath = System.IO.Path.Combine(ctx.GetDataDirPath(), source.Replace("\\", System.IO.Path.DirectorySeparatorChar.ToString()).Replace("/", System.IO.Path.DirectorySeparatorChar.ToString()));
                    if (!System.IO.File.Exists(filePath)) return string.Empty;
                    var bytes = System.IO.File.ReadAllBytes(filePath);
                    var ext = System.IO.Path.GetExtension(filePath).TrimStart('.').ToLower();
                    // The MIME type comes from the extension, case-insensitively, e.g. "logo.PNG"
                    // gives "image/png"; unknown extensions get a generic binary type.
                    var mime = ext == "jpg" || ext == "jpeg" ? "image/jpeg" : ext == "png" ? "image/png" : ext == "gif" ? "image/gif" : ext == "webp" ? "image/webp" : "application/octet-stream";
                    return $"data:{mime};base64,{System.Convert.ToBase64String(bytes)}";
                }
                catch { return string.Empty; }
            },
            saveImageAsync: async (imageKey, bytes, fileName) =>
            {
                // Keys are prefixed with the format name, so each format stores its images
                // separately.
                var prefixedKey = new UIImageKey(imageKey.BlobCategory, $"{appearanceMode}/{imageKey.Key}");
                var result = await blobService.SaveKioskImageAsync(prefixedKey, bytes, fileName);
                // A failed or null result returns an empty code rather than throwing.
                return result?.IsSuccess == true ? result.Data?.Code ?? string.Empty : string.Empty;
            },
            deleteImageAsync: async (blobCode) =>
            {
                await blobService.DeleteKioskImageAsync(blobCode);
            },
            detectedScreenSize: KioskScreenSizeHelper.GetLogicalScreenSize());
        // The flag is set after Setup so that Setup's values are in place before the assistant is
        // marked mandatory.
        state.AssistantIsMandatory = true;
        try
        {
            // Opening the dialog returns as soon as the page is pushed, so wait for the
            // assistant's own completion signal before closing it.
            await ViewModelService.OpenDialogAsync(new KioskAssistantBlazorDialog());
            // If the assistant never calls closeDialog, this await does not complete and the
            // launch does not continue.
            await closed.Task;
            await ViewModelService.CloseDialogAsync();
        }
        finally
        {
            // State is cleared even when opening or closing the dialog throws, so the next launch
            // starts from a fresh Setup.
            state.Clear();
        }
    }

    private static bool IsFactoryPalette(ColorPalette? palette) =>
        palette is not null && PaletteColors(palette).SequenceEqual(PaletteColors(KioskAppearanceConfig.DefaultPalette), StringComparer.OrdinalIgnoreCase);

    private static string[] PaletteColors(ColorPalette palette) => new[]
    {
        palette.Primary, palette.Secondary, palette.Background, palette.Surface,
        palette.SurfaceVariant, palette.Success, palette.Danger, palette.Warning,
        palette.Info, palette.OnPrimary, palette.OnSecondary, palette.OnSurface,
        palette.OnBackground, palette.Outline, palette.OutlinePrimary,
    };

    private void InternalLaunchMode(EKioskAppearanceMode appearanceMode, bool isConfigMode)
    {
        var workFlow = new StartKioskWorkFlow(ViewModelService, isConfigMode, appearanceMode, this, false);
        // The completion callback is empty, so nothing on this page reacts when the workflow ends.
        workFlow.Run(_ =>
        {
        });
    }

    private async Task GoToWebKiosk()
    {
        var webViewUrl = new WebViewUrl()
        {
            Url = "https://menu.example/menu/store-1/eatin/1",
            UserAgent = "",
            HideNavigationBar = true
        };
        // The URL settings are passed as a navigation parameter under the "WebViewUrl" key for the
        // target view to read.
        await ViewModelService.GotoAsync("WebViewView", new Dictionary<string, object> { { "WebViewUrl", webViewUrl } }, true);
    }

    [RelayCommand]
    private void GoToSettings()
    {
        ViewModelService.GotoAsync("SettingsHomeView", true);
    }

    [RelayCommand]
    private void GoBackward()
    {
        ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    private void GotoApp(ApplicationObject applicationObject)
    {
        // Entries are built with a callback, so a null callback makes the tap do nothing.
        applicationObject.GoToCallback?.Invoke();
    }

    [RelayCommand]
    private void ShowOptions()
    {
        // Each call flips the options panel between shown and hidden.
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    public async Task SetDefaultAppearanceModeAsync(EKioskAppearanceMode mode)
    {
        if (KioskAppConfig == null)
            return;

        // Choosing the current default does nothing, so no save call is made.
        if (KioskAppConfig.DefaultAppearanceMode == mode)
            return;

        // The in-memory config is changed and announced before saving, so bindings update at once.
        KioskAppConfig.DefaultAppearanceMode = mode;
        OnPropertyChanged(nameof(KioskAppConfig));

        await CallApiAsync(async () =>
        {
            return await ViewModelService.KioskConfigBlobService.SaveKioskAppConfigAsync(KioskAppConfig);
        },
        nameof(SetDefaultAppearanceModeAsync),
        apiResult =>
        {
        },
        async (errMsg, ex) =>
        {
            // A fallback message is shown when the error text is null.
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "Erreur", errMsg ?? "Échec de sauvegarde");
        },
        isBusy: true);
    }

    partial void OnIsConfigChangeTrackerEnabledChanged(bool value)
    {
        // Persists the global toggle for kiosk-side configuration tracking.
        BaseKioskPageViewModel.SetConfigChangeTrackerEnabled(value);
    }
}
