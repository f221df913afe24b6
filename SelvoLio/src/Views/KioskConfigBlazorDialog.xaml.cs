/*
 * Hosts a Blazor web view for kiosk configuration and connects it to the page's view model through
 * a KioskConfigStateService resolved from the app's service container. On navigation the page
 * fills that service with the view model's configs, lookup lists and callbacks, then runs the view
 * model's load and navigation hooks. While the page is showing, replacing either config property
 * refills the service. On disappearing it unsubscribes and clears the service. Callbacks that run
 * view-model UI work or use the clipboard are marshalled to the main thread.
 */
using SelvoLio.Services.Kiosk;
using SelvoLio.ViewModels;
using Brimera.Objects.Kiosk;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskConfigBlazorDialog : ContentPage
{
    public KioskConfigBlazorDialog(KioskConfigDialogModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        // Every URL the embedded view tries to load stays inside the web view instead of going to
        // an external browser.
        BlazorWebView.UrlLoading += (s, e) => e.UrlLoadingStrategy = UrlLoadingStrategy.OpenInWebView;
    }

    /// <summary>
    /// Casts the binding context set in the constructor, so it throws if BindingContext is later
    /// replaced by another type.
    /// </summary>
    KioskConfigDialogModel ViewModel => (KioskConfigDialogModel)BindingContext;

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // The service is refilled on every navigation, before Loaded runs, so it takes the configs
        // as they stand at that moment; later replacements reach it through
        // OnViewModelPropertyChanged.
        SetupStateService();
        // Loaded runs only once per view model; on later navigations IsLoaded skips it and only
        // OnNavigateTo runs.
        if (!ViewModel.IsLoaded)
            ViewModel.Loaded();
        ViewModel.OnNavigateTo();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Removing before adding keeps a single subscription even if OnAppearing runs twice
        // without OnDisappearing in between.
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        ViewModel.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        ViewModel.OnDisappearing();
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        var stateService = IPlatformApplication.Current!.Services.GetRequiredService<KioskConfigStateService>();
        // Pairs with the Setup done on navigation; the page and the Blazor components reach the
        // same instance through the container.
        stateService.Clear();
    }

    void SetupStateService()
    {
        var stateService = IPlatformApplication.Current!.Services.GetRequiredService<KioskConfigStateService>();
        // A null launch context or any unlisted mode gives a null label.
        var uiMode = ViewModel.KioskLaunchContext?.AppearanceMode switch
        {
            EKioskAppearanceMode.Mode1Expert => "Configuration 1",
            EKioskAppearanceMode.Mode2Traditional => "Configuration 2",
            EKioskAppearanceMode.Mode3Retro => "Configuration 3",
            _ => null
        };
        // Lookup lists are built once here, so they show data as of this call. Keyboard names drop
        // blanks and duplicates. openWebSiteFolderAsync is passed as null when
        // CanOpenWebSiteFolder is false.
        stateService.Setup(
            appConfig: ViewModel.KioskAppConfig,
            appearanceConfig: ViewModel.KioskAppearanceConfig,
            isLittleBillLicensed: ViewModel.IsLittleBillLicensed,
            factoryReset: async () => await ViewModel.PerformFactoryResetAsync(),
            exportConfig: async () => await ViewModel.ExportConfigCommand.ExecuteAsync(null),
            importConfig: async () => await ViewModel.ImportFileFromPickerAsync(),
            processImportJson: async json => await ViewModel.ProcessImportJsonAsync(json),
            saveConfig: async () =>
            {
                await MainThread.InvokeOnMainThreadAsync(() => ViewModel.SaveFromBlazorAsync());
            },
            closeDialog: async () =>
            {
                await MainThread.InvokeOnMainThreadAsync(() => ViewModel.CloseCommand.ExecuteAsync(null));
            },
            appearanceModeLabel: uiMode,
            resolveImageUrl: source =>
            {
                try
                {
                    // Sources are relative to the data directory, with both slash kinds turned
                    // into the platform separator. For example, "img\logo.png" on a '/' platform
                    // becomes "<dataDir>/img/logo.png".
                    var fullPath = Path.Combine(
                        Brimera.ApplicationObjects.BusinessContext.Current.GetDataDirPath(),
                        source.Replace("\\", Path.DirectorySeparatorChar.ToString()).Replace("/", Path.DirectorySeparatorChar.ToString()));
                    // A missing file gives an empty string, which is the same result as any
                    // exception below.
                    if(!File.Exists(fullPath))
                        return string.Empty;

                    var bytes = File.ReadAllBytes(fullPath);
                    // The extension is lowercased without its dot. For example, "Photo.JPG" gives
                    // "jpg", which maps to image/jpeg, and unknown extensions fall back to
                    // application/octet-stream.
                    var ext = Path.GetExtension(fullPath).TrimStart('.').ToLower();
                    var mime = ext == "jpg" || ext == "jpeg" ? "image/jpeg"
                             : ext == "png" ? "image/png"
                             : ext == "gif" ? "image/gif"
                             : ext == "webp" ? "image/webp"
                             : ext == "mp4" ? "video/mp4"
                             : ext == "webm" ? "video/webm"
                             : ext == "mov" ? "video/quicktime"
                             : "application/octet-stream";
                    // The whole file is read into memory and embedded as base64, so the returned
                    // string is about 4/3 of the file size.
                    return $"data:{mime};base64,{Convert.ToBase64String(bytes)}";
                }
                catch
                {
                    // Any I/O or path error yields an empty string, so callers cannot tell a
                    // failure from a missing file.
                    return string.Empty;
                }
            },
            saveImageAsync: async (imageKey, bytes, fileName) =>
                await ViewModel.SaveKioskImageForBlazorAsync(imageKey, bytes, fileName),
            sideDishPages: ViewModel.ViewModelService.ProductPageService
                .GetSideDishProductPages()
                .Select(p => (p.Name, p.ProductPageId.ToString()))
                .ToList(),
            keyboardNames: ViewModel.ViewModelService.ConfigDataStore.GetKeyboardNameManager().Config
                .GetAllNames(ViewModel.ViewModelService.ConfigDataStore.GetProductPageOptions())
                .Where(name => !string.IsNullOrWhiteSpace(name))
                .Distinct()
                .ToList(),
            filterTags: ViewModel.ViewModelService.LabelService.GetNamedLabels()
                .Select(l => (l.Name, l.Code))
                .ToList(),
            deleteImageAsync: async (string blobCode) =>
                await ViewModel.ViewModelService.KioskConfigBlobService.DeleteKioskImageAsync(blobCode),
            deleteAllImagesAsync: async () =>
                await ViewModel.ViewModelService.KioskConfigBlobService.DeleteAllKioskImagesAsync(),
            getLocalWebPublishUrl: () =>
            {
                // With no launch context, Mode1Expert is assumed, and the delete callback below
                // uses the same default.
                var mode = ViewModel.KioskLaunchContext?.AppearanceMode ?? EKioskAppearanceMode.Mode1Expert;
                return KioskWebPublishLocalStore.GetLocalIndexBlobUrl(mode);
            },
            deleteLocalWebPublishAsync: async () =>
            {
                var mode = ViewModel.KioskLaunchContext?.AppearanceMode ?? EKioskAppearanceMode.Mode1Expert;
                // The local site copy is removed first, then the stored zip for the same mode is
                // deleted through the blob service.
                KioskWebPublishLocalStore.DeleteSite(mode);
                await ViewModel.ViewModelService.KioskConfigBlobService.DeleteWebSiteZipAsync(mode);
            },
            importWebSiteAsync: async () =>
                await MainThread.InvokeOnMainThreadAsync(ViewModel.ImportWebSiteAsync),
            publishWebSiteAsync: async () =>
                await MainThread.InvokeOnMainThreadAsync(ViewModel.PublishWebSiteAsync),
            copyToClipboardAsync: async (text) =>
                await MainThread.InvokeOnMainThreadAsync(() => Clipboard.SetTextAsync(text)),
            pasteFromClipboardAsync: async () =>
                await MainThread.InvokeOnMainThreadAsync(() => Clipboard.GetTextAsync()),
            detectedScreenSize: KioskScreenSizeHelper.GetLogicalScreenSize(),
            exportPackage: async () => await MainThread.InvokeOnMainThreadAsync(ViewModel.ExportPackageAsync),
            importPackage: async () => await MainThread.InvokeOnMainThreadAsync(ViewModel.ImportPackageAsync),
            listTemplates: async () =>
            {
                // Logger is static, so it is reassigned before each listing call.
                KioskTemplateService.Logger = ViewModel.ViewModelService.Logger;
                return await KioskTemplateService.ListAsync();
            },
            applyTemplate: async id => await MainThread.InvokeOnMainThreadAsync(() => ViewModel.ApplyTemplateAsync(id)),
            loadTemplatePreview: KioskTemplateService.LoadPreviewAsync,
            openWebSiteFolderAsync: KioskConfigDialogModel.CanOpenWebSiteFolder
                ? async () => await MainThread.InvokeOnMainThreadAsync(ViewModel.OpenWebSiteFolderAsync)
                : null);
    }

    void OnViewModelPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only replacement of either config object triggers a refresh, and other property changes
        // are ignored.
        if(e.PropertyName == nameof(KioskConfigDialogModel.KioskAppearanceConfig) ||
           e.PropertyName == nameof(KioskConfigDialogModel.KioskAppConfig))
        {
            // Re-runs the full setup, rebuilding every lookup list and callback, not just the
            // changed config.
            SetupStateService();
        }
    }
}
