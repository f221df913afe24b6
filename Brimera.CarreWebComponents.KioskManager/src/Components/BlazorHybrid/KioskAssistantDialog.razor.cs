/*
 * Runs a Blazor step-by-step dialog that lets a kiosk operator choose theme settings. It shows a
 * live, scaled preview of the welcome and order screens, then writes the result into the shared
 * appearance configuration held by KioskConfigStateService. OnInitialized seeds the working state
 * (palette, font, size label, button shape, margin scale, columns, orientation) from that
 * configuration. The step handlers edit it, and ApplyStyler hands it back when the last step is
 * confirmed. Logo and banner uploads write to storage and to the configuration at once, without
 * waiting for ApplyStyler. The render tree is built by hand with fixed sequence numbers and is
 * split into header, stepper, step body, footer and preview helpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Text.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Brimera.CarreWebComponents;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.CarreWebComponents.Services;
using Brimera.ApplicationObjects;
using Brimera.Objects;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid;

/// <summary>
/// AssistantCreate chooses between two flows. One is the full flow of steps 0 to 5. The other
/// starts at step 3 and covers only sizing, layout and summary. The same flag also decides the
/// header title, which summary rows appear and which theme fields ApplyStyler fills from the
/// dialog.
/// </summary>
public class KioskAssistantDialog : ComponentBase
{
    [Parameter]
    public bool AssistantCreate { get; set; } = true;

    /// <summary>
    /// Shared state read and changed by almost every handler: AppearanceConfig, the optional
    /// SaveImageAsync, DeleteImageAsync and SaveConfig delegates (each checked against null before
    /// use), the image URL cache, DeviceName, DetectedScreenSize and the AssistantIsMandatory flag.
    /// </summary>
    [Inject] protected KioskConfigStateService ConfigService { get; set; } = null!;
    [Inject] protected IJSRuntime JS { get; set; } = null!;
    /// <summary>
    /// Used by SelectColor to open the color picker; the picker reports back through a callback
    /// rather than a returned value.
    /// </summary>
    [Inject] protected BlazorDialogService DialogService { get; set; } = null!;

    /// <summary>
    /// Raised by the header close button and the overlay click, both only when the assistant is not
    /// mandatory, and by the "Fermer" button that replaces "Appliquer" after a successful apply.
    /// </summary>
    [Parameter] public EventCallback OnClose { get; set; }
    [Parameter] public EventCallback OnExportAiJson { get; set; }

    /// <summary>
    /// Index into the six-case switch in BuildRenderTree. OnInitialized sets it to FirstStep.
    /// NextStep and PreviousStep keep it between FirstStep and TotalSteps - 1.
    /// </summary>
    protected int CurrentStep = 0;
    protected const int TotalSteps = 6; // 0 to 5

    /// <summary>
    /// Backing field for SelectedTemplateName. Write it only through the property, because the
    /// property setter is what copies the predefined palette into BrandPalette.
    /// </summary>
    private string _SelectedTemplateName = "";
    /// <summary>
    /// Working palette edited by the color rows and the template picker and read by the whole
    /// preview. OnInitialized replaces this instance with Palette.Clone() and then subscribes to
    /// its PropertyChanged. Later changes must therefore mutate this same instance, as CopyFrom and
    /// UpdateColor do. Assigning a new object would leave the re-render handler attached to the old
    /// one.
    /// </summary>
    protected ColorPalette BrandPalette { get; set; } = new ColorPalette();
    
    /// <summary>
    /// Filled from DetectedScreenSize only when the detected width is positive. Otherwise both stay
    /// 0, and ApplyStyler passes 0 for width and height to the theme.
    /// </summary>
    private int _ScreenWidth;
    private int _ScreenHeight;
    /// <summary>
    /// Formats the sample product prices and the sample order total in the order preview.
    /// </summary>
    [Inject] private EstablishmentCurrency StoreCurrency { get;set; }
    /// <summary>
    /// Predefined palette last chosen from the picker; it drives the row of swatches under the
    /// template button and is reset to null when the template name is cleared.
    /// </summary>
    protected ColorPalette? TemplatePreviewPalette;
    /// <summary>
    /// While true, BuildRenderTree appends a KioskPaletteDialog after the overlay; SelectPalette
    /// and the dialog's own close callback set it back to false.
    /// </summary>
    private bool _ShowPalettes;
    /// <summary>
    /// Vrai une fois que <see cref="ApplyStyler"/> a été exécuté avec succès pour
    /// la session courante. Permet de basculer le footer en mode "post-apply" :
    /// plus de bouton "Appliquer", plus de "Retour", la seule action restante est
    /// "Fermer". Évite les boucles confuses "je reviens en arrière, je sors, je
    /// reviens, je clique Appliquer maintenant que j'ai vu l'aperçu du tab commande".
    /// </summary>
    protected bool _HasAppliedStyle;

    /// <summary>
    /// Data URLs of images uploaded during this session. The preview URL properties show them in
    /// preference to the configured sources, so a new upload appears without a round trip to
    /// storage. OnClearLogo and OnClearBanner reset them.
    /// </summary>
    protected string? _CustomLogoPreview;
    protected string? _CustomBannerPreview;

    /// <summary>
    /// Alias of an entry from UIFontFamilyList, or null for the default fonts. Null makes the
    /// preview use "inherit", makes the summary label "Par défaut" and lights the "Par défaut"
    /// chip.
    /// </summary>
    protected string FontFamily = null;
    /// <summary>
    /// Holds a key of FontSizes, not a number. The factor is looked up each time it is needed, and
    /// OnInitialized replaces the initial "Moyen" with the label nearest the configured base font
    /// size.
    /// </summary>
    protected string FontSize = "Moyen";
    protected EKioskThemeButtonShape ButtonShape;
    /// <summary>
    /// Multiplier applied to every padding and gap in the preview and stored as the theme's
    /// MarginScale. A loaded value that matches none of the three chips still survives and is shown
    /// as a number in the summary.
    /// </summary>
    protected double MarginScale = 1.0;
    /// <summary>
    /// Set to 1 to 5 by the layout chips; the preview grid clamps it again to that range before
    /// building the CSS column count.
    /// </summary>
    protected int ProductColumns = 2;
    protected bool IsOrderLayoutVertical = true;
    
    // Aperçu : onglet sélectionné (Attente / Commande)
    protected string _PreviewTab = "welcome";

    /// <summary>
    /// SVG path data passed to Icon, which wraps it in a 24 by 24 viewBox. The three course paths
    /// are shared by the vertical side column and the horizontal tab bar of the order preview.
    /// </summary>
    private const string CloseIconPath = "M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z";
    private const string CheckIconPath = "M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z";
    private const string UploadIconPath = "M19.35 10.04C18.67 6.59 15.64 4 12 4 9.11 4 6.6 5.64 5.35 8.04 2.34 8.36 0 10.91 0 14c0 3.31 2.69 6 6 6h13c2.76 0 5-2.24 5-5 0-2.64-2.05-4.78-4.65-4.96zM14 13v4h-4v-4H7l5-5 5 5h-3z";
    private const string StarterIconPath = "M12 3a9 9 0 0 0-9 9c0 4.97 4.03 9 9 9s9-4.03 9-9a9 9 0 0 0-9-9zm0 16a7 7 0 0 1-7-7c0-2.31 1.13-4.37 2.87-5.65.34.87.89 1.63 1.6 2.21l1.53 1.25V14h2v-3.53l2-1.63c.71-.58 1.26-1.34 1.6-2.21A6.974 6.974 0 0 1 19 12a7 7 0 0 1-7 7z";
    private const string MainCourseIconPath = "M8.1 13.34l2.83-2.83L3.91 3.5a4.008 4.008 0 0 0 0 5.66l4.19 4.18zm6.78-1.81c1.53.71 3.68.21 5.27-1.38 1.91-1.91 2.28-4.65.81-6.12-1.46-1.46-4.2-1.1-6.12.81-1.59 1.59-2.09 3.74-1.38 5.27L3.7 19.87l1.41 1.41L12 14.41l6.88 6.88 1.41-1.41L13.41 13l1.47-1.47z";
    private const string DessertIconPath = "M12 6a2 2 0 1 0 0-4 2 2 0 0 0 0 4zm7 5h-4.18C14.4 9.84 13.3 9 12 9s-2.4.84-2.82 2H5c-1.66 0-3 1.34-3 3v4c0 1.66 1.34 3 3 3h14c1.66 0 3-1.34 3-3v-4c0-1.66-1.34-3-3-3zm1 7c0 .55-.45 1-1 1H5c-.55 0-1-.45-1-1v-4c0-.55.45-1 1-1h14c.55 0 1 .45 1 1v4z";

    public KioskAssistantDialog()
    {
    }

    /// <summary>
    /// Step 3 is the sizing step, so the dimension-only flow starts there and shows three stepper
    /// dots numbered 1 to 3.
    /// </summary>
    protected int FirstStep => AssistantCreate ? 0 : 3;

    /// <summary>
    /// A non-empty name is looked up among the predefined palettes. If one is found, its colors are
    /// copied into BrandPalette and it becomes the swatch preview. An unknown name changes only the
    /// stored name and leaves BrandPalette and TemplatePreviewPalette as they were. An empty or
    /// null name clears only the swatch preview.
    /// </summary>
    protected string SelectedTemplateName
    {
        get => _SelectedTemplateName;
        set
        {
            _SelectedTemplateName = value;
            if (!string.IsNullOrEmpty(value))
            {
                var palette = ColorPalette.GetPredefined(value);
                if (palette != null)
                {
                    BrandPalette.CopyFrom(palette);
                    TemplatePreviewPalette = palette;
                }
            }
            else
            {
                TemplatePreviewPalette = null;
            }
        }
    }

    /// <summary>
    /// Callback given to KioskPaletteDialog. It applies the chosen template and, in the same call,
    /// hides the picker so the next render drops the dialog.
    /// </summary>
    private void SelectPalette(string name)
    {
        SelectedTemplateName = name;
        _ShowPalettes = false;
    }

    /// <summary>
    /// Reads the chosen file into memory, builds a data URL for the preview and, when a welcome
    /// section exists, records the image in the configuration. Storage goes through SaveImageAsync
    /// when that delegate exists; otherwise the file name serves as both source and cache key. Any
    /// exception, including an oversized file, is only logged, and the preview then stays as it
    /// was.
    /// </summary>
    protected async Task OnLogoFileSelected(InputFileChangeEventArgs e)
    {
        var file = e.File;
        if (file == null) return;
        try
        {
            using var ms = new MemoryStream();
            // OpenReadStream throws once the file exceeds 10 * 1024 * 1024 bytes (10 MiB). That
            // lands in the catch below before any configuration or preview field has been touched.
            await file.OpenReadStream(10 * 1024 * 1024).CopyToAsync(ms);
            var bytes = ms.ToArray();
            // An empty browser-reported content type falls back to "image/png" so the data URL
            // still has a media type.
            var mime = !string.IsNullOrEmpty(file.ContentType) ? file.ContentType : "image/png";
            var dataUrl = $"data:{mime};base64,{Convert.ToBase64String(bytes)}";

            // With no welcome section the configuration is left alone, but the code after this
            // block still shows the uploaded image in the preview.
            var welcome = ConfigService.AppearanceConfig?.Welcome;
            if (welcome != null)
            {
                // The first upload creates the logo entry with the welcome-logo key; later uploads
                // reuse it and only replace its Source.
                welcome.Logo ??= new UIImageConfig { ImageKey = KioskImageKey.WelcomeLogo, ConfigName = "Logo de l'écran d'attente" };
                if (ConfigService.SaveImageAsync != null)
                {
                    // The old source is read before saving. It is deleted only after the new blob
                    // code comes back non-empty and differs from it. A failed save keeps the
                    // previous image, and re-saving to the same code does not delete what was just
                    // written.
                    var oldSource = welcome.Logo.Source;
                    var blobCode = await ConfigService.SaveImageAsync(KioskImageKey.WelcomeLogo, bytes, file.Name);
                    if (!string.IsNullOrEmpty(blobCode))
                    {
                        // Stores the uploaded data URL in the service's image cache under the new
                        // blob code.
                        ConfigService.CacheImageUrl(blobCode, dataUrl);
                        if (!string.IsNullOrEmpty(oldSource) && oldSource != blobCode && ConfigService.DeleteImageAsync != null)
                            await ConfigService.DeleteImageAsync(oldSource);

                        welcome.Logo.Source = blobCode;
                    }
                }
                else
                {
                    // Without a save delegate the file name stands in as both the Source and the
                    // cache key, so two uploads with the same name share one cache entry.
                    ConfigService.CacheImageUrl(file.Name, dataUrl);
                    welcome.Logo.Source = file.Name;
                }
            }
            // The preview is refreshed even if the configuration was not changed, and the Attente
            // tab is selected because that is where the logo appears.
            _CustomLogoPreview = dataUrl;
            _PreviewTab = "welcome";
            StateHasChanged();
        }
        catch (Exception ex)
        {
            // Failures are written to standard error only; no message is shown in the dialog.
            Console.Error.WriteLine($"[KioskAssistantDialog] Error uploading logo: {ex.Message}");
        }
    }

    /// <summary>
    /// Deletes the stored logo when both a source and a delete delegate exist, then clears Source.
    /// The Logo object itself stays in the configuration. With the session preview also cleared,
    /// PreviewLogoUrl falls back to its default logo path.
    /// </summary>
    protected async Task OnClearLogo()
    {
        var welcome = ConfigService.AppearanceConfig?.Welcome;
        if (welcome?.Logo != null)
        {
            if (!string.IsNullOrEmpty(welcome.Logo.Source) && ConfigService.DeleteImageAsync != null)
                await ConfigService.DeleteImageAsync(welcome.Logo.Source);

            welcome.Logo.Source = null;
        }
        _CustomLogoPreview = null;
        StateHasChanged();
    }

    /// <summary>
    /// Same sequence as OnLogoFileSelected, applied to the General section. It uses the
    /// general-banner key and selects the Commande tab, where the banner is drawn above the menu.
    /// </summary>
    protected async Task OnBannerFileSelected(InputFileChangeEventArgs e)
    {
        var file = e.File;
        if (file == null) return;
        try
        {
            using var ms = new MemoryStream();
            await file.OpenReadStream(10 * 1024 * 1024).CopyToAsync(ms);
            var bytes = ms.ToArray();
            var mime = !string.IsNullOrEmpty(file.ContentType) ? file.ContentType : "image/png";
            var dataUrl = $"data:{mime};base64,{Convert.ToBase64String(bytes)}";

            var general = ConfigService.AppearanceConfig?.General;
            if (general != null)
            {
                // The first banner upload creates the banner entry; later ones only replace its
                // Source.
                general.Banner ??= new UIImageConfig { ImageKey = KioskImageKey.GeneralBanner, ConfigName = "Bandeau de commande" };
                if (ConfigService.SaveImageAsync != null)
                {
                    // Captured before the save for the same reason as in the logo handler: the old
                    // blob is removed only after a new, different code is returned.
                    var oldSource = general.Banner.Source;
                    var blobCode = await ConfigService.SaveImageAsync(KioskImageKey.GeneralBanner, bytes, file.Name);
                    if (!string.IsNullOrEmpty(blobCode))
                    {
                        ConfigService.CacheImageUrl(blobCode, dataUrl);
                        if (!string.IsNullOrEmpty(oldSource) && oldSource != blobCode && ConfigService.DeleteImageAsync != null)
                            await ConfigService.DeleteImageAsync(oldSource);

                        general.Banner.Source = blobCode;
                    }
                }
                else
                {
                    ConfigService.CacheImageUrl(file.Name, dataUrl);
                    general.Banner.Source = file.Name;
                }
            }
            _CustomBannerPreview = dataUrl;
            _PreviewTab = "order";
            StateHasChanged();
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"[KioskAssistantDialog] Error uploading banner: {ex.Message}");
        }
    }

    /// <summary>
    /// Deletes the stored banner blob when possible and clears Source. Once the session preview is
    /// also gone, PreviewBannerUrl returns null, which removes the banner from the preview and
    /// hides its delete button.
    /// </summary>
    protected async Task OnClearBanner()
    {
        var general = ConfigService.AppearanceConfig?.General;
        if (general?.Banner != null)
        {
            if (!string.IsNullOrEmpty(general.Banner.Source) && ConfigService.DeleteImageAsync != null)
                await ConfigService.DeleteImageAsync(general.Banner.Source);

            general.Banner.Source = null;
        }
        _CustomBannerPreview = null;
        StateHasChanged();
    }

    // Helpers réutilisés par l'aperçu (les 2 onglets utilisent la même forme de bouton/carte)
    protected string GetButtonRadiusCss(int defaultPx = 14)
    {
        // Square gives "0px"; every other shape uses the supplied default, for example 14 gives
        // "14px".
        return ButtonShape == EKioskThemeButtonShape.Square ? "0px" : $"{defaultPx}px";
    }

    protected string GetCardRadiusCss(int defaultPx = 14)
    {
        return ButtonShape == EKioskThemeButtonShape.Square ? "0px" : $"{defaultPx}px";
    }

    protected string GetPreviewFontFamily()
    {
        // A chosen alias such as Foo becomes "'Foo', sans-serif" so the preview degrades to a
        // generic sans-serif; null or empty inherits the dialog's font.
        return string.IsNullOrEmpty(FontFamily) ? "inherit" : $"'{FontFamily}', sans-serif";
    }

    /// <summary>
    /// Fallback order: the welcome title's Text, then its TextFR, then the device name, then a
    /// fixed placeholder.
    /// </summary>
    protected string PreviewTitle
    {
        get
        {
            var title = ConfigService.AppearanceConfig?.Welcome?.Title;
            if (!string.IsNullOrEmpty(title?.Text)) return title.Text;
            if (!string.IsNullOrEmpty(title?.TextFR)) return title.TextFR;
            return ConfigService.DeviceName ?? "Nom de l'établissement";
        }
    }

    /// <summary>
    /// Same fallback order as PreviewTitle, ending with a fixed French call-to-action when neither
    /// text is set.
    /// </summary>
    protected string PreviewButtonText
    {
        get
        {
            var text = ConfigService.AppearanceConfig?.Welcome?.OrderButton?.Text;
            if (!string.IsNullOrEmpty(text?.Text)) return text.Text;
            if (!string.IsNullOrEmpty(text?.TextFR)) return text.TextFR;
            return "Toucher pour commander";
        }
    }

    /// <summary>
    /// Unlike the title and button, this prefers TextFR and falls back to Text. A null result makes
    /// the welcome preview omit the message line entirely.
    /// </summary>
    protected string? PreviewMessage =>
        string.IsNullOrEmpty(ConfigService.AppearanceConfig?.Welcome?.Message?.TextFR)
            ? ConfigService.AppearanceConfig?.Welcome?.Message?.Text
            : ConfigService.AppearanceConfig.Welcome.Message.TextFR;

    /// <summary>
    /// Null when the wallpaper has no ActualSource; otherwise the source is resolved through the
    /// service. Null makes the welcome preview skip the background image.
    /// </summary>
    protected string? PreviewWallpaperUrl =>
        string.IsNullOrEmpty(ConfigService.AppearanceConfig?.Welcome?.WallPaper?.ActualSource) ? null
        : ConfigService.ResolveImageUrl(ConfigService.AppearanceConfig.Welcome.WallPaper.ActualSource);

    /// <summary>
    /// Priority: the image uploaded in this session, then the configured ActualSource resolved
    /// through the service, then the bundled default logo path. This means the result is never
    /// null.
    /// </summary>
    protected string PreviewLogoUrl =>
        !string.IsNullOrEmpty(_CustomLogoPreview) ? _CustomLogoPreview
        : string.IsNullOrEmpty(ConfigService.AppearanceConfig?.Welcome?.Logo?.ActualSource)
            ? "/_content/Brimera.CarreWebComponents/defaults/logo_borne.png"
            : ConfigService.ResolveImageUrl(ConfigService.AppearanceConfig.Welcome.Logo.ActualSource);

    /// <summary>
    /// Priority: the image uploaded in this session, then the configured banner resolved through
    /// the service, else null. A null or empty result hides the banner in the preview, shows the
    /// "Aucun" badge and removes the delete button.
    /// </summary>
    protected string? PreviewBannerUrl =>
        !string.IsNullOrEmpty(_CustomBannerPreview) ? _CustomBannerPreview
        : string.IsNullOrEmpty(ConfigService.AppearanceConfig?.General?.Banner?.ActualSource) ? null
        : ConfigService.ResolveImageUrl(ConfigService.AppearanceConfig.General.Banner.ActualSource);

    // Exemples de produits affichés dans l'aperçu "Commande".
    protected record KioskPreviewProduct(string Name, decimal Price, int ImgIdx, bool IsOutOfStock);
    /// <summary>
    /// ImgIdx selects the CSS class k-product-img-1 to k-product-img-4 in RenderPreviewProduct, and
    /// IsOutOfStock adds the "Épuisé" overlay. With eight entries the preview grid never shows more
    /// than eight cards.
    /// </summary>
    protected static readonly KioskPreviewProduct[] SampleProducts = new[]
    {
        new KioskPreviewProduct("AVOCAT", 10.00m, 1, false),
        new KioskPreviewProduct("NEMS POULET", 5.50m, 2, false),
        new KioskPreviewProduct("NEMS CREVETTES", 5.90m, 3, true),
        new KioskPreviewProduct("GYOZA", 5.90m, 4, false),
        new KioskPreviewProduct("MIX TAPAS", 10.90m, 1, false),
        new KioskPreviewProduct("TEMPURA", 6.50m, 2, false),
        new KioskPreviewProduct("FRAISES", 4.80m, 3, false),
        new KioskPreviewProduct("MOCHI GLACE", 4.20m, 4, false),
    };

    /// <summary>
    /// Array order is the chip order in the sizing step; the Label is also what the summary prints
    /// for the current shape.
    /// </summary>
    protected static readonly (EKioskThemeButtonShape Shape, string Label)[] ButtonShapes = new[]
    {
        (EKioskThemeButtonShape.Rounded, "Arrondi"),
        (EKioskThemeButtonShape.Square, "Carré")
    };

    /// <summary>
    /// Scale values are compared with IsMarginScale, not ==, so a loaded 0.75 still lights the
    /// "Étroites" chip.
    /// </summary>
    protected static readonly (double Scale, string Label)[] MarginScales = new[]
    {
        (0.75, "Étroites"),
        (1.0, "Normales"),
        (1.25, "Généreuses")
    };

    /// <summary>
    /// Each factor is used two ways. The preview multiplies its cqw font sizes by it, and
    /// ApplyStyler stores 24 × factor as the theme's BaseFontSize. For example, "Très grand" gives
    /// 33.6. NearestFontSizeLabel reverses that conversion.
    /// </summary>
    protected static readonly Dictionary<string, double> FontSizes = new()
    {
        { "Petit", 0.85 },
        { "Moyen", 1.00 },
        { "Grand", 1.20 },
        { "Très grand", 1.40 }
    };

    /// <summary>
    /// When no entry matches, FirstOrDefault on a tuple array returns the default tuple, whose
    /// Label is null, so the ?? fallback applies.
    /// </summary>
    protected string ButtonShapeLabel =>
        ButtonShapes.FirstOrDefault(s => s.Shape == ButtonShape).Label ?? "Arrondi";

    /// <summary>
    /// When the scale matches no option, the default tuple's null Label falls through to the number
    /// itself. For example, 1.1 prints "1.1", 0.8 prints "0.8" and 1.0 prints "Normales".
    /// </summary>
    protected string MarginScaleLabel =>
        MarginScales.FirstOrDefault(s => IsMarginScale(s.Scale)).Label ?? MarginScale.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>
    /// A tolerance of 0.01 rather than exact equality, so stored doubles that differ in the last
    /// bits still count as the same option.
    /// </summary>
    protected bool IsMarginScale(double scale) => Math.Abs(MarginScale - scale) < 0.01d;

    protected IReadOnlyList<UIFontEntry> FontFamilies => UIFontFamilyList.All;

    /// <summary>
    /// Looks up the label by alias; a null FontFamily or an alias missing from the list gives "Par
    /// défaut".
    /// </summary>
    protected string FontFamilyLabel =>
        UIFontFamilyList.All.FirstOrDefault(f => f.Alias == FontFamily)?.Label ?? "Par défaut";

    /// <summary>
    /// Turns a stored pixel size back into the nearest size label by dividing by the 24 px base.
    /// For example, 28.8 gives factor 1.2 and "Grand", and 20 gives about 0.83, closest to Petit's
    /// 0.85. A null theme or a non-positive size gives factor 1.0 and "Moyen".
    /// </summary>
    private static string NearestFontSizeLabel(KioskThemeConfig? theme)
    {
        var factor = theme != null && theme.BaseFontSize > 0 ? theme.BaseFontSize / 24.0 : 1.0;
        return FontSizes.OrderBy(s => Math.Abs(s.Value - factor)).First().Key;
    }

    /// <summary>
    /// Seeds every working field from the current appearance configuration, or leaves the field
    /// defaults when there is none. It then picks up the detected screen size and finally hooks
    /// palette changes to re-rendering.
    /// </summary>
    protected override void OnInitialized()
    {
        CurrentStep = FirstStep;
        if (ConfigService.AppearanceConfig != null)
        {
            var theme = ConfigService.AppearanceConfig.Theme;
            // Replaces the default palette object with Clone() of the configured palette; this
            // must happen before the PropertyChanged subscription below, which attaches to
            // whatever instance BrandPalette holds at that moment.
            BrandPalette = ConfigService.AppearanceConfig.Palette.Clone();
            FontFamily = theme?.FontFamily;
            FontSize = NearestFontSizeLabel(theme);
            ButtonShape = theme?.ButtonShape ?? EKioskThemeButtonShape.Rounded;
            // A missing theme or a non-positive stored scale falls back to 1.0, matching the
            // "Normales" chip.
            MarginScale = theme != null && theme.MarginScale > 0 ? theme.MarginScale : 1.0;
            // A missing General section gives two columns and vertical layout, the same values as
            // the field initialisers.
            ProductColumns = ConfigService.AppearanceConfig.General?.ProductColumns ?? 2;
            IsOrderLayoutVertical = ConfigService.AppearanceConfig.General?.IsOrderLayoutVertical ?? true;
        }

        var detectedSize = ConfigService.DetectedScreenSize;
        // The property pattern matches only a non-null size, and the width check keeps a reported
        // zero width from overwriting the fields.
        if (detectedSize is { } screen && screen.Item1 > 0)
        {
            _ScreenWidth = screen.Item1;
            _ScreenHeight = screen.Item2;
        }

        // Any color change on the palette, whether from the text inputs, the color picker or a
        // template copy, triggers a re-render. InvokeAsync puts the render back on the component's
        // dispatcher in case the event is raised from a picker callback; the returned task is
        // discarded.
        BrandPalette.PropertyChanged += (_, _) =>
            _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Stops at the summary step (5); the footer hides the "Suivant" button there, so this guard
    /// only matters for other callers.
    /// </summary>
    protected void NextStep()
    {
        if (CurrentStep < TotalSteps - 1) CurrentStep++;
    }

    /// <summary>
    /// Cannot go below FirstStep, so in dimension-only mode the user can never reach the palette,
    /// images or font steps.
    /// </summary>
    protected void PreviousStep()
    {
        if (CurrentStep > FirstStep) CurrentStep--;
    }

    /// <summary>
    /// Reads the current value of the named color to seed the picker. The names must match those in
    /// UpdateColor and RenderColorRow. An unknown name opens the picker on white, and its result is
    /// then ignored by UpdateColor.
    /// </summary>
    protected void SelectColor(string propName)
    {
        var currentColor = propName switch
        {
            "Primary" => BrandPalette.Primary,
            "Secondary" => BrandPalette.Secondary,
            "Background" => BrandPalette.Background,
            "Surface" => BrandPalette.Surface,
            "Success" => BrandPalette.Success,
            "Danger" => BrandPalette.Danger,
            "Warning" => BrandPalette.Warning,
            "Info" => BrandPalette.Info,
            "OnPrimary" => BrandPalette.OnPrimary,
            "OnSecondary" => BrandPalette.OnSecondary,
            "OnSurface" => BrandPalette.OnSurface,
            "OnBackground" => BrandPalette.OnBackground,
            "Outline" => BrandPalette.Outline,
            "OutlinePrimary" => BrandPalette.OutlinePrimary,
            _ => "#FFFFFF"
        };

        // The callback applies only a confirmed, non-empty color and re-renders through
        // InvokeAsync. BrandPalette is handed to the picker as well.
        DialogService.ShowColorSelectDialog($"Choisir la couleur {propName}", currentColor, (ok, color) =>
        {
            if (ok && !string.IsNullOrEmpty(color))
            {
                UpdateColor(propName, color);
                _ = InvokeAsync(StateHasChanged);
            }
        }, BrandPalette);
    }

    /// <summary>
    /// Writes through the palette's properties so the same instance keeps its PropertyChanged
    /// subscription. Unknown names are ignored, and the value is stored as given, including an
    /// empty string from the text input.
    /// </summary>
    protected void UpdateColor(string propName, string newColor)
    {
        switch (propName)
        {
            case "Primary": BrandPalette.Primary = newColor; break;
            case "Secondary": BrandPalette.Secondary = newColor; break;
            case "Background": BrandPalette.Background = newColor; break;
            case "Surface": BrandPalette.Surface = newColor; break;
            case "Success": BrandPalette.Success = newColor; break;
            case "Danger": BrandPalette.Danger = newColor; break;
            case "Warning": BrandPalette.Warning = newColor; break;
            case "Info": BrandPalette.Info = newColor; break;
            case "OnPrimary": BrandPalette.OnPrimary = newColor; break;
            case "OnSecondary": BrandPalette.OnSecondary = newColor; break;
            case "OnSurface": BrandPalette.OnSurface = newColor; break;
            case "OnBackground": BrandPalette.OnBackground = newColor; break;
            case "Outline": BrandPalette.Outline = newColor; break;
            case "OutlinePrimary": BrandPalette.OutlinePrimary = newColor; break;
        }
    }

    /// <summary>
    /// Builds a KioskThemeConfig from the working fields and applies it to the configuration. It
    /// then sets the order-screen orientation, notifies listeners and saves when a save delegate
    /// exists. Finally it flips the dialog into its post-apply state.
    /// </summary>
    protected async Task ApplyStyler()
    {
        // La palette est écrite dans la config courante via ApplyTheme(...).
        // L'étape couleurs modifie déjà BrandPalette en direct.
        var config = ConfigService.AppearanceConfig;
        if (config != null)
        {
            var theme = config.Theme;
            // In create mode the dialog's font, palette name and a clone of BrandPalette are sent.
            // In dimension mode the font and palette are null and the palette name is taken from
            // the existing theme. Size, shape, margins, columns and screen size are sent in both
            // modes.
            var styler_config = new KioskThemeConfig
            {
                ScreenWidth = _ScreenWidth,
                ScreenHeight = _ScreenHeight,
                FontFamily = AssistantCreate ? FontFamily : null,
                BaseFontSize = 24 * FontSizes.GetValueOrDefault(FontSize, 1.0),
                PaletteName = AssistantCreate ? BrandPalette.Name : theme?.PaletteName,
                Palette = AssistantCreate ? BrandPalette.Clone() : null,
                ProductColumns = ProductColumns,
                ButtonShape = ButtonShape,
                MarginScale = MarginScale
            };

            // Runs before the orientation is written and before NotifyChanged, so listeners see
            // the theme and the layout change together.
            config.ApplyTheme(styler_config);
            if (!AssistantCreate && theme != null)
            {
                styler_config.FontFamily = theme.FontFamily;
                styler_config.Palette = theme.Palette?.Clone();
            }

            // Orientation is not part of KioskThemeConfig, so it is set directly on the General
            // section, and only when that section exists.
            if (config.General != null)
            {
                config.General.IsOrderLayoutVertical = IsOrderLayoutVertical;
            }
            
            // Raised before the optional save, so subscribers see the new configuration even when
            // no SaveConfig delegate is set.
            ConfigService.NotifyChanged();
            
            if (ConfigService.SaveConfig != null)
            {
                await ConfigService.SaveConfig();
            }
        }
        // Set even when there was no configuration to change. From then on the footer hides
        // "Retour" and "Appliquer" and shows only "Fermer", and the summary shows the success
        // note.
        _HasAppliedStyle = true;
        StateHasChanged();
    }

    /// <summary>
    /// Called by the overlay's click handler; clicks inside the dialog never reach it because the
    /// dialog stops propagation. A mandatory assistant cannot be dismissed this way, and the close
    /// task is not awaited.
    /// </summary>
    protected void OnOverlayClick()
    {
        if (!ConfigService.AssistantIsMandatory)
            OnClose.InvokeAsync();
    }

    /// <summary>
    /// Returns only the eight base colors; the text-on and outline colors are left out of the
    /// template swatch strip. A null entry yields an empty background-color in its swatch style.
    /// </summary>
    private static IEnumerable<string?> GetPaletteColors(ColorPalette palette)
    {
        return new[] { palette.Primary, palette.Secondary, palette.Background, palette.Surface, palette.Success, palette.Danger, palette.Warning, palette.Info };
    }

    /// <summary>
    /// Formats with one decimal and the invariant culture, so CSS always gets a dot separator even
    /// under a French culture. For example, 4.5 × 1.25 = 5.625 becomes "5.6".
    /// </summary>
    private static string Fmt(double value) => value.ToString("0.0", CultureInfo.InvariantCulture);

    /// <summary>
    /// Builds raw SVG markup. The extra attributes are inserted verbatim right after the fill
    /// attribute, so they must start with a space, as the side-column icon style does.
    /// </summary>
    private static string Icon(string path, string size, string extraAttributes = "") =>
        $"<svg viewBox=\"0 0 24 24\" width=\"{size}\" height=\"{size}\" fill=\"currentColor\"{extraAttributes}><path d=\"{path}\"></path></svg>";

    /// <summary>
    /// Green pill for an active state and grey pill for an inactive one; the text is inserted as
    /// raw markup.
    /// </summary>
    private static string Badge(string text, bool active) => active
        ? $"<span style=\"font-size:11px;font-weight:600;color:#059669;background:#D1FAE5;padding:2px 8px;border-radius:9999px;white-space:nowrap;\">{text}</span>"
        : $"<span style=\"font-size:11px;font-weight:600;color:#6B7280;background:#E5E7EB;padding:2px 8px;border-radius:9999px;white-space:nowrap;\">{text}</span>";

    /// <summary>
    /// Lays out overlay, dialog, header, a two-column body with the stepper, the current step and
    /// the footer on the left and the preview on the right, and then the optional palette picker.
    /// Sequence numbers are fixed per source position and kept distinct across the helper methods
    /// so the render diff stays stable.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "assistant-overlay");
        // Clicking the dimmed backdrop closes the dialog unless the assistant is mandatory.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOverlayClick));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "assistant-dialog assistant-dialog--wide");
        // Stops click propagation at the dialog box so clicks on its controls do not reach the
        // overlay's close handler.
        builder.AddEventStopPropagationAttribute(5, "onclick", true);

        RenderHeader(builder);

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "assistant-body-2col");

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "assistant-col-steps");
        RenderStepper(builder);

        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "assistant-content");
        // Only steps 0 to 5 have content. CurrentStep is always within that range through NextStep
        // and PreviousStep, so no default case is needed.
        switch (CurrentStep)
        {
            case 0: RenderPaletteStep(builder); break;
            case 1: RenderImagesStep(builder); break;
            case 2: RenderFontStep(builder); break;
            case 3: RenderSizingStep(builder); break;
            case 4: RenderLayoutStep(builder); break;
            case 5: RenderSummaryStep(builder); break;
        }
        builder.CloseElement();

        RenderFooter(builder);
        builder.CloseElement();

        RenderPreview(builder);

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Rendered after the overlay has been closed, as a sibling element. This keeps the
        // picker's clicks away from the overlay's close handler.
        if (_ShowPalettes)
        {
            builder.OpenComponent<KioskPaletteDialog>(521);
            builder.AddComponentParameter(522, "Current", BrandPalette.Name);
            builder.AddComponentParameter(523, "OnSelect", EventCallback.Factory.Create<string>(this, SelectPalette));
            builder.AddComponentParameter(524, "OnClose", EventCallback.Factory.Create(this, () => { _ShowPalettes = false; }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Title text depends on the mode; the close button appears under the same condition that lets
    /// an overlay click close the dialog.
    /// </summary>
    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "assistant-header");
        builder.AddMarkupContent(8, "<div class=\"assistant-header-icon\">"
            + Icon("M19 9l1.25-2.75L23 5l-2.75-1.25L19 1l-1.25 2.75L15 5l2.75 1.25L19 9zm-7.5.5L9 4 6.5 9.5 1 12l5.5 2.5L9 20l2.5-5.5L17 12l-5.5-2.5zM19 15l-1.25 2.75L15 19l2.75 1.25L19 23l1.25-2.75L23 19l-2.75-1.25L19 15z", "22")
            + "</div>");

        builder.OpenElement(9, "div");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "assistant-title");
        builder.AddContent(12, AssistantCreate ? "Assistant de création" : "Assistant de dimension");
        builder.CloseElement();
        builder.AddMarkupContent(14, "<div class=\"assistant-subtitle\">Personnalisation guidée avec aperçu en temps réel</div>");
        builder.CloseElement();

        if (!ConfigService.AssistantIsMandatory)
        {
            builder.OpenElement(15, "button");
            builder.AddAttribute(16, "type", "button");
            builder.AddAttribute(17, "class", "assistant-close");
            builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
            builder.AddMarkupContent(19, Icon(CloseIconPath, "20"));
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Draws one dot per reachable step from FirstStep on. Earlier steps get a check icon and
    /// "done", the current one is "active", and later ones show their number. Numbers count from
    /// FirstStep, so in dimension mode steps 3, 4 and 5 are shown as 1, 2 and 3.
    /// </summary>
    private void RenderStepper(RenderTreeBuilder builder)
    {
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "assistant-stepper");
        for (int step = FirstStep; step < TotalSteps; step++)
        {
            var state = step < CurrentStep ? "done" : step == CurrentStep ? "active" : "";
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "stepper-step " + state);

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "stepper-dot");
            if (step < CurrentStep)
            {
                builder.AddMarkupContent(31, Icon(CheckIconPath, "12"));
            }
            else
            {
                builder.OpenElement(32, "span");
                builder.AddContent(33, step - FirstStep + 1);
                builder.CloseElement();
            }
            builder.CloseElement();

            // Every step but the last gets a connector line, marked done once the user has moved
            // past that step.
            if (step < TotalSteps - 1)
            {
                builder.OpenElement(34, "div");
                builder.AddAttribute(35, "class", "stepper-line " + (step < CurrentStep ? "done" : ""));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Template picker button and swatch strip, then one editable row for each of the fourteen
    /// palette colors. Each row is a separate RenderFragment, so its internal sequence numbers do
    /// not clash with this method's.
    /// </summary>
    private void RenderPaletteStep(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(39, "<div class=\"step-title\">Configuration de la palette de couleurs</div>");

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "template-section");
        builder.AddAttribute(42, "style", "padding:16px;background:#F9FAFB;border:1.5px solid #E5E7EB;border-radius:12px;margin-bottom:16px;display:flex;flex-direction:column;gap:12px;");
        builder.AddMarkupContent(43, "<div style=\"font-weight:600;font-size:14px;color:#4B5563;\">Modèles de palettes prédéfinis</div>");

        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "style", "display:flex;gap:12px;align-items:center;");
        builder.OpenElement(46, "button");
        builder.AddAttribute(47, "type", "button");
        builder.AddAttribute(48, "class", "step-input");
        builder.AddAttribute(49, "style", "flex:1;padding:12px 14px;font-size:14px;background:#FFF;color:#1F2937;cursor:pointer;display:flex;justify-content:space-between;align-items:center;");
        // Opens the palette picker; the choice comes back through SelectPalette.
        builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _ShowPalettes = true; }));
        builder.AddContent(51, string.IsNullOrEmpty(SelectedTemplateName) ? "-- Choisir un modèle --" : SelectedTemplateName);
        builder.AddMarkupContent(53, Icon("M7 10l5 5 5-5z", "18"));
        builder.CloseElement();
        builder.CloseElement();

        // The swatch strip shows the chosen template's base colors; edits made afterwards in the
        // color rows change BrandPalette but not these swatches.
        if (TemplatePreviewPalette != null)
        {
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "style", "margin-top:4px;");
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "style", "display:flex;flex-wrap:wrap;gap:8px;");
            foreach (var color in GetPaletteColors(TemplatePreviewPalette))
            {
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "style", "width:24px;height:24px;border-radius:6px;border:1px solid #D1D5DB;background-color:" + color);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.AddMarkupContent(60, "<div style=\"font-weight:600;font-size:14px;color:#4B5563;margin-bottom:8px;\">Ajuster les couleurs</div>");
        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "style", "display:grid;grid-template-columns:repeat(auto-fill, minmax(210px, 1fr));gap:10px;");
        builder.AddContent(63, RenderColorRow("Primaire", "Primary", BrandPalette.Primary));
        builder.AddContent(65, RenderColorRow("Secondaire", "Secondary", BrandPalette.Secondary));
        builder.AddContent(67, RenderColorRow("Arrière-plan", "Background", BrandPalette.Background));
        builder.AddContent(69, RenderColorRow("Surface", "Surface", BrandPalette.Surface));
        builder.AddContent(71, RenderColorRow("Succès", "Success", BrandPalette.Success));
        builder.AddContent(73, RenderColorRow("Danger", "Danger", BrandPalette.Danger));
        builder.AddContent(75, RenderColorRow("Avertissement", "Warning", BrandPalette.Warning));
        builder.AddContent(77, RenderColorRow("Information", "Info", BrandPalette.Info));
        builder.AddContent(79, RenderColorRow("Texte sur Primaire", "OnPrimary", BrandPalette.OnPrimary));
        builder.AddContent(81, RenderColorRow("Texte sur Secondaire", "OnSecondary", BrandPalette.OnSecondary));
        builder.AddContent(83, RenderColorRow("Texte sur Surface", "OnSurface", BrandPalette.OnSurface));
        builder.AddContent(85, RenderColorRow("Texte sur Arrière-plan", "OnBackground", BrandPalette.OnBackground));
        builder.AddContent(87, RenderColorRow("Contour", "Outline", BrandPalette.Outline));
        builder.AddContent(89, RenderColorRow("Contour accentué", "OutlinePrimary", BrandPalette.OutlinePrimary));
        builder.CloseElement();
    }

    /// <summary>
    /// Two upload panels, one for the welcome logo and one for the order banner. Each panel has a
    /// status badge, a thumbnail, a hidden file input wrapped in a label, and a reset or delete
    /// button.
    /// </summary>
    private void RenderImagesStep(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(90, "<div class=\"step-title\">Identité visuelle : Logo &amp; Bandeau</div>");
        builder.AddMarkupContent(91, "<div style=\"font-size:13px;color:#6B7280;margin-bottom:16px;\">Personnalisez le logo de votre écran d'attente et le bandeau de l'écran de commande.</div>");

        // Logo de l'écran d'attente
        builder.OpenElement(92, "div");
        builder.AddAttribute(93, "class", "template-section");
        builder.AddAttribute(94, "style", "padding:14px 16px;background:#F9FAFB;border:1.5px solid #E5E7EB;border-radius:12px;margin-bottom:16px;");

        builder.OpenElement(95, "div");
        builder.AddAttribute(96, "style", "display:flex;justify-content:space-between;align-items:center;margin-bottom:12px;gap:8px;flex-wrap:wrap;");
        builder.AddMarkupContent(97, "<div style=\"font-weight:700;font-size:14px;color:#1F2937;display:flex;align-items:center;gap:8px;\"><svg viewBox=\"0 0 24 24\" width=\"18\" height=\"18\" fill=\"var(--kiosk-accent)\" style=\"flex-shrink:0;\"><path d=\"M21 19V5c0-1.1-.9-2-2-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2zM8.5 13.5l2.5 3.01L14.5 12l4.5 6H5l3.5-4.5z\"></path></svg><span>Logo écran d'attente</span></div>");
        // The badge counts a logo as custom when there is a session upload or a configured
        // ActualSource.
        var hasCustomLogo = !string.IsNullOrEmpty(_CustomLogoPreview) || !string.IsNullOrEmpty(ConfigService.AppearanceConfig?.Welcome?.Logo?.ActualSource);
        if (hasCustomLogo)
            builder.AddMarkupContent(98, Badge("Personnalisé", true));
        else
            builder.AddMarkupContent(99, Badge("Par défaut", false));
        builder.CloseElement();

        builder.OpenElement(101, "div");
        builder.AddAttribute(102, "style", "display:flex;gap:14px;align-items:center;margin-bottom:12px;");
        builder.OpenElement(103, "div");
        builder.AddAttribute(104, "style", "width:68px;height:68px;border-radius:10px;background:#FFFFFF;border:1px solid #D1D5DB;display:flex;align-items:center;justify-content:center;overflow:hidden;flex-shrink:0;box-shadow:inset 0 1px 2px rgba(0,0,0,0.05);padding:6px;");
        builder.OpenElement(105, "img");
        builder.AddAttribute(106, "src", PreviewLogoUrl);
        builder.AddAttribute(107, "style", "max-width:100%;max-height:100%;object-fit:contain;");
        builder.AddAttribute(108, "alt", "Logo");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(110, "<div style=\"flex:1;min-width:0;font-size:12px;color:#4B5563;line-height:1.4;\">Visible au centre de l'écran d'accueil avant le démarrage d'une commande.</div>");
        builder.CloseElement();

        builder.OpenElement(112, "div");
        builder.AddAttribute(113, "style", "display:flex;gap:8px;align-items:center;flex-wrap:wrap;");
        builder.OpenElement(114, "label");
        builder.AddAttribute(115, "class", "btn-upload-file");
        builder.AddAttribute(116, "style", "flex:1;min-width:150px;");
        builder.AddMarkupContent(117, Icon(UploadIconPath, "16") + " ");
        builder.AddMarkupContent(118, "<span>Choisir un logo</span> ");
        // The InputFile is stretched over its container with zero opacity, so a click on the
        // styled label lands on the real file chooser.
        builder.OpenComponent<InputFile>(119);
        builder.AddComponentParameter(120, "accept", "image/png,image/jpeg,image/webp,image/svg+xml");
        builder.AddComponentParameter(121, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnLogoFileSelected));
        builder.AddComponentParameter(122, "style", "position:absolute;inset:0;opacity:0;cursor:pointer;width:100%;height:100%;");
        builder.CloseComponent();
        builder.CloseElement();

        // The reset button appears when there is a session upload or a configured Source, and it
        // calls OnClearLogo.
        if (!string.IsNullOrEmpty(_CustomLogoPreview) || !string.IsNullOrEmpty(ConfigService.AppearanceConfig?.Welcome?.Logo?.Source))
        {
            builder.OpenElement(123, "button");
            builder.AddAttribute(124, "type", "button");
            builder.AddAttribute(125, "class", "btn-clear-file");
            builder.AddAttribute(126, "style", "flex:0 0 auto;");
            builder.AddAttribute(127, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClearLogo));
            builder.AddMarkupContent(128, Icon(CloseIconPath, "14") + " ");
            builder.AddMarkupContent(129, "<span>Réinitialiser</span>");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        // Bandeau de l'écran de commande
        var bannerUrl = PreviewBannerUrl;
        // The banner URL read just above is computed once and then drives the badge, the thumbnail
        // and the delete button, so all three agree within one render.
        builder.OpenElement(130, "div");
        builder.AddAttribute(131, "class", "template-section");
        builder.AddAttribute(132, "style", "padding:14px 16px;background:#F9FAFB;border:1.5px solid #E5E7EB;border-radius:12px;margin-bottom:16px;");

        builder.OpenElement(133, "div");
        builder.AddAttribute(134, "style", "display:flex;justify-content:space-between;align-items:center;margin-bottom:12px;gap:8px;flex-wrap:wrap;");
        builder.AddMarkupContent(135, "<div style=\"font-weight:700;font-size:14px;color:#1F2937;display:flex;align-items:center;gap:8px;\"><svg viewBox=\"0 0 24 24\" width=\"18\" height=\"18\" fill=\"var(--kiosk-accent)\" style=\"flex-shrink:0;\"><path d=\"M4 6H2v14c0 1.1.9 2 2 2h14v-2H4V6zm16-4H8c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V4c0-1.1-.9-2-2-2zm-1 9H9V9h10v2zm-4 4H9v-2h6v2zm4-8H9V5h10v2z\"></path></svg><span>Bandeau de commande</span></div>");
        if (!string.IsNullOrEmpty(bannerUrl))
            builder.AddMarkupContent(136, Badge("Bandeau actif", true));
        else
            builder.AddMarkupContent(137, Badge("Aucun", false));
        builder.CloseElement();

        builder.OpenElement(139, "div");
        builder.AddAttribute(140, "style", "width:100%;height:52px;border-radius:8px;background:#FFFFFF;border:1px solid #D1D5DB;display:flex;align-items:center;justify-content:center;overflow:hidden;box-shadow:inset 0 1px 2px rgba(0,0,0,0.05);position:relative;margin-bottom:10px;");
        if (!string.IsNullOrEmpty(bannerUrl))
        {
            builder.OpenElement(141, "img");
            builder.AddAttribute(142, "src", bannerUrl);
            builder.AddAttribute(143, "style", "width:100%;height:100%;object-fit:cover;");
            builder.AddAttribute(144, "alt", "Bandeau");
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(145, "<span style=\"font-size:11px;font-weight:500;color:#9CA3AF;text-align:center;padding:4px;line-height:1.2;\">Aucun bandeau configuré</span>");
        }
        builder.CloseElement();

        builder.AddMarkupContent(147, "<div style=\"font-size:12px;color:#4B5563;margin-bottom:10px;line-height:1.4;\">Bannière panoramique affichée en haut du menu de commande.</div>");

        builder.OpenElement(148, "div");
        builder.AddAttribute(149, "style", "display:flex;gap:8px;align-items:center;flex-wrap:wrap;");
        builder.OpenElement(150, "label");
        builder.AddAttribute(151, "class", "btn-upload-file");
        builder.AddAttribute(152, "style", "flex:1;min-width:160px;");
        builder.AddMarkupContent(153, Icon(UploadIconPath, "16") + " ");
        builder.AddMarkupContent(154, "<span>Choisir un bandeau</span> ");
        builder.OpenComponent<InputFile>(155);
        builder.AddComponentParameter(156, "accept", "image/png,image/jpeg,image/webp,image/svg+xml");
        builder.AddComponentParameter(157, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnBannerFileSelected));
        builder.AddComponentParameter(158, "style", "position:absolute;inset:0;opacity:0;cursor:pointer;width:100%;height:100%;");
        builder.CloseComponent();
        builder.CloseElement();

        if (!string.IsNullOrEmpty(bannerUrl))
        {
            builder.OpenElement(159, "button");
            builder.AddAttribute(160, "type", "button");
            builder.AddAttribute(161, "class", "btn-clear-file");
            builder.AddAttribute(162, "style", "flex:0 0 auto;");
            builder.AddAttribute(163, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClearBanner));
            builder.AddMarkupContent(164, Icon(CloseIconPath, "14") + " ");
            builder.AddMarkupContent(165, "<span>Supprimer</span>");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// A "Par défaut" chip that sets FontFamily to null, followed by one chip per font in
    /// UIFontFamilyList. The active chip is the one whose alias equals FontFamily.
    /// </summary>
    private void RenderFontStep(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(166, "<div class=\"step-title\">Police d'écriture</div>");
        builder.OpenElement(167, "div");
        builder.AddAttribute(168, "class", "step-chips");

        builder.OpenElement(169, "button");
        builder.AddAttribute(170, "type", "button");
        builder.AddAttribute(171, "class", "chip " + (FontFamily == null ? "chip--active" : ""));
        builder.AddAttribute(172, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { FontFamily = null; }));
        builder.AddMarkupContent(173, "<span class=\"chip-title\">Par défaut</span>");
        builder.AddMarkupContent(174, "<span class=\"chip-sub\">Polices de conception inchangées</span>");
        builder.CloseElement();

        foreach (var font in FontFamilies)
        {
            builder.OpenElement(175, "button");
            builder.AddAttribute(176, "type", "button");
            builder.AddAttribute(177, "class", "chip " + (FontFamily == font.Alias ? "chip--active" : ""));
            // Each chip is drawn in its own font so the user sees the typeface before choosing it.
            builder.AddAttribute(178, "style", "font-family:'" + font.Alias + "', sans-serif; font-size:16px;");
            builder.AddAttribute(179, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { FontFamily = font.Alias; }));
            builder.AddContent(180, font.Label);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Three chip rows for text size, button shape and margins. The loop values are copied into
    /// locals before the click lambdas capture them.
    /// </summary>
    private void RenderSizingStep(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(181, "<div class=\"step-title\">Taille des textes</div>");
        builder.OpenElement(182, "div");
        builder.AddAttribute(183, "class", "step-chips");
        foreach (var size in FontSizes)
        {
            var label = size.Key;
            builder.OpenElement(184, "button");
            builder.AddAttribute(185, "type", "button");
            builder.AddAttribute(186, "class", "chip " + (FontSize == label ? "chip--active" : ""));
            builder.AddAttribute(187, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { FontSize = label; }));
            builder.AddContent(188, label);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.AddMarkupContent(189, "<div class=\"step-title step-title--next\">Forme des boutons</div>");
        builder.OpenElement(190, "div");
        builder.AddAttribute(191, "class", "step-chips");
        foreach (var shape in ButtonShapes)
        {
            var option = shape;
            builder.OpenElement(192, "button");
            builder.AddAttribute(193, "type", "button");
            builder.AddAttribute(194, "class", "chip chip--sm " + (ButtonShape == option.Shape ? "chip--active" : ""));
            builder.AddAttribute(195, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ButtonShape = option.Shape; }));
            builder.AddContent(196, option.Label);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.AddMarkupContent(197, "<div class=\"step-title step-title--next\">Marges</div>");
        builder.OpenElement(198, "div");
        builder.AddAttribute(199, "class", "step-chips");
        foreach (var margin in MarginScales)
        {
            var option = margin;
            builder.OpenElement(200, "button");
            builder.AddAttribute(201, "type", "button");
            builder.AddAttribute(202, "class", "chip chip--sm " + (IsMarginScale(option.Scale) ? "chip--active" : ""));
            builder.AddAttribute(203, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { MarginScale = option.Scale; }));
            builder.AddContent(204, option.Label);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Orientation chips and product-column chips. Both values feed the preview directly and are
    /// only written to the configuration by ApplyStyler.
    /// </summary>
    private void RenderLayoutStep(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(205, "<div class=\"step-title\">Écran de commande</div>");
        builder.OpenElement(206, "div");
        builder.AddAttribute(207, "class", "step-chips");

        builder.OpenElement(208, "button");
        builder.AddAttribute(209, "type", "button");
        builder.AddAttribute(210, "class", "chip " + (IsOrderLayoutVertical ? "chip--active" : ""));
        builder.AddAttribute(211, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { IsOrderLayoutVertical = true; }));
        builder.AddContent(212, "Vertical");
        builder.CloseElement();

        builder.OpenElement(214, "button");
        builder.AddAttribute(215, "type", "button");
        builder.AddAttribute(216, "class", "chip " + (!IsOrderLayoutVertical ? "chip--active" : ""));
        builder.AddAttribute(217, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { IsOrderLayoutVertical = false; }));
        builder.AddContent(218, "Horizontal");
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(219, "<div class=\"step-title\" style=\"margin-top:20px;\">Nombre de colonnes produit</div>");
        builder.OpenElement(220, "div");
        builder.AddAttribute(221, "class", "step-chips");
        // The offered range 1 to 5 matches the clamp in the preview grid.
        foreach (var columns in new[] { 1, 2, 3, 4, 5 })
        {
            builder.OpenElement(222, "button");
            builder.AddAttribute(223, "type", "button");
            builder.AddAttribute(224, "class", "chip chip--sm " + (ProductColumns == columns ? "chip--active" : ""));
            builder.AddAttribute(225, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ProductColumns = columns; }));
            builder.AddContent(226, columns);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Uses six consecutive sequence numbers starting at sequence, so callers space their starts at
    /// least six apart. The label goes in as raw markup, while the value goes through AddContent
    /// and is escaped.
    /// </summary>
    private static void RenderSummaryRow(RenderTreeBuilder builder, int sequence, string label, string value, string valueStyle = "font-weight:600;color:#111827;")
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "style", "display:flex;justify-content:space-between;align-items:center;");
        builder.AddMarkupContent(sequence + 2, $"<span style=\"color:#6B7280;\">{label}</span>");
        builder.OpenElement(sequence + 3, "span");
        builder.AddAttribute(sequence + 4, "style", valueStyle);
        builder.AddContent(sequence + 5, value);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Same six-number layout as RenderSummaryRow, but styled through CSS classes instead of inline
    /// styles.
    /// </summary>
    private static void RenderSummaryClassRow(RenderTreeBuilder builder, int sequence, string label, string value)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "step-summary-row");
        builder.AddMarkupContent(sequence + 2, $"<span class=\"step-summary-label\">{label}</span>");
        builder.OpenElement(sequence + 3, "span");
        builder.AddAttribute(sequence + 4, "class", "step-summary-value");
        builder.AddContent(sequence + 5, value);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Lists the current choices. The palette, logo, banner and font rows appear only in create
    /// mode, because dimension mode neither offers nor applies those settings. It ends with a note
    /// that changes to success once the style has been applied.
    /// </summary>
    private void RenderSummaryStep(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(227, "<div class=\"step-title\">Résumé des personnalisations</div>");
        builder.OpenElement(228, "div");
        builder.AddAttribute(229, "class", "step-summary-container");
        builder.AddAttribute(230, "style", "display:flex;flex-direction:column;gap:10px;background:#F9FAFB;padding:14px 16px;border-radius:12px;margin-bottom:16px;border:1.5px solid #E5E7EB;font-family:'Inter',sans-serif;font-size:13px;color:#374151;");

        if (AssistantCreate)
        {
            builder.OpenElement(231, "div");
            builder.AddAttribute(232, "style", "display:flex;justify-content:space-between;align-items:center;");
            builder.AddMarkupContent(233, "<span style=\"color:#6B7280;\">Palette de couleurs :</span>");
            builder.OpenElement(234, "span");
            builder.AddAttribute(235, "style", "font-weight:600;display:inline-flex;align-items:center;gap:8px;color:#111827;");
            builder.OpenElement(236, "span");
            // A dot filled with the primary color, followed by the palette name and the primary
            // color's text value.
            builder.AddAttribute(237, "style", "width:14px;height:14px;border-radius:50%;background-color:" + BrandPalette.Primary + ";border:1px solid rgba(0,0,0,0.12);");
            builder.CloseElement();
            builder.AddContent(239, BrandPalette.Name);
            builder.AddContent(240, " (");
            builder.AddContent(241, BrandPalette.Primary);
            builder.AddMarkupContent(242, ")");
            builder.CloseElement();
            builder.CloseElement();

            // This check looks at the configured Source, whereas the images step badge looks at
            // ActualSource.
            var hasCustomLogo = !string.IsNullOrEmpty(_CustomLogoPreview) || !string.IsNullOrEmpty(ConfigService.AppearanceConfig?.Welcome?.Logo?.Source);
            RenderSummaryRow(builder, 244, "Logo d'accueil :", hasCustomLogo ? "Personnalisé" : "Logo par défaut");
            RenderSummaryRow(builder, 251, "Bandeau de commande :", !string.IsNullOrEmpty(PreviewBannerUrl) ? "Bandeau personnalisé" : "Aucun");
            RenderSummaryRow(builder, 258, "Police :", FontFamilyLabel,
                "font-weight:600;color:#111827;" + (FontFamily != null ? "font-family:'" + FontFamily + "', sans-serif;" : ""));
        }

        // Rows shown in both modes. The sequence starts 264, 271, 278, 285 and 292 each leave room
        // for the six numbers a row uses.
        RenderSummaryRow(builder, 264, "Taille des textes :", FontSize);
        RenderSummaryClassRow(builder, 271, "Forme des boutons :", ButtonShapeLabel);
        RenderSummaryClassRow(builder, 278, "Marges :", MarginScaleLabel);
        RenderSummaryRow(builder, 285, "Écran de commande :", IsOrderLayoutVertical ? "Vertical" : "Horizontal");
        RenderSummaryRow(builder, 292, "Colonnes produits :", ProductColumns.ToString());
        builder.CloseElement();

        if (_HasAppliedStyle)
        {
            builder.AddMarkupContent(298, "<div class=\"step-prompt-note\" style=\"margin-top:16px;background:#ECFDF5;border:1.5px solid #A7F3D0;display:flex;align-items:center;gap:8px;padding:12px;border-radius:8px;\"><svg viewBox=\"0 0 24 24\" width=\"16\" height=\"16\" fill=\"#10B981\" style=\"flex-shrink:0;\"><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"></path></svg><span style=\"color:#065F46;font-weight:600;font-size:13px;\">Le style a été appliqué et sauvegardé avec succès !</span></div>");
        }
        else
        {
            builder.AddMarkupContent(299, "<div class=\"step-prompt-note\" style=\"margin-top:16px;background:#FFFBEB;border:1.5px solid #FDE68A;display:flex;align-items:center;gap:8px;padding:12px;border-radius:8px;\"><svg viewBox=\"0 0 24 24\" width=\"16\" height=\"16\" fill=\"#D97706\" style=\"flex-shrink:0;\"><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z\"></path></svg><span style=\"color:#92400E;font-weight:600;font-size:13px;\">Cliquez sur \"Appliquer le style\" pour modifier la configuration de votre borne.</span></div>");
        }
    }

    /// <summary>
    /// Left slot: "Retour" once past the first step, until the style is applied. Right slot:
    /// "Suivant" before the last step, then "Appliquer le style", then "Fermer" after a successful
    /// apply.
    /// </summary>
    private void RenderFooter(RenderTreeBuilder builder)
    {
        builder.OpenElement(301, "div");
        builder.AddAttribute(302, "class", "assistant-footer");

        // After an apply the back button is hidden, so the user cannot step back and apply again.
        if (CurrentStep > FirstStep && !_HasAppliedStyle)
        {
            builder.OpenElement(303, "button");
            builder.AddAttribute(304, "type", "button");
            builder.AddAttribute(305, "class", "assistant-btn assistant-btn--back");
            builder.AddAttribute(306, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PreviousStep));
            builder.AddMarkupContent(307, Icon("M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z", "16") + " Retour");
            builder.CloseElement();
        }
        else
        {
            // An empty div takes the back button's slot so the footer keeps the same number of
            // children.
            builder.AddMarkupContent(308, "<div></div>");
        }

        if (CurrentStep < TotalSteps - 1)
        {
            builder.OpenElement(309, "button");
            builder.AddAttribute(310, "type", "button");
            builder.AddAttribute(311, "class", "assistant-btn assistant-btn--next");
            builder.AddAttribute(312, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NextStep));
            builder.AddMarkupContent(313, "Suivant ");
            builder.AddMarkupContent(314, Icon("M12 4l-1.41 1.41L16.17 11H4v2h12.17l-5.58 5.59L12 20l8-8z", "16"));
            builder.CloseElement();
        }
        else if (!_HasAppliedStyle)
        {
            // On the summary step, until ApplyStyler succeeds, the main action applies and saves
            // the style.
            builder.OpenElement(315, "button");
            builder.AddAttribute(316, "type", "button");
            builder.AddAttribute(317, "class", "assistant-btn assistant-btn--apply");
            builder.AddAttribute(318, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ApplyStyler));
            builder.AddMarkupContent(319, "Appliquer le style ");
            builder.AddMarkupContent(320, Icon(CheckIconPath, "16"));
            builder.CloseElement();
        }
        else
        {
            // After applying, the only way forward is to close, which raises OnClose.
            builder.OpenElement(321, "button");
            builder.AddAttribute(322, "type", "button");
            builder.AddAttribute(323, "class", "assistant-btn assistant-btn--next");
            builder.AddAttribute(324, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClose.InvokeAsync()));
            builder.AddMarkupContent(325, "Fermer");
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the tab bar and a scaled kiosk mock-up. Every size is in cqw units of the .kiosk
    /// element, whose container-type is inline-size, so the mock-up scales with the preview's
    /// width. Palette colors, radii, font, size factor and margin scale are computed once and
    /// shared with the local render functions below.
    /// </summary>
    private void RenderPreview(RenderTreeBuilder builder)
    {
        builder.OpenElement(327, "div");
        builder.AddAttribute(328, "class", "assistant-col-preview");

        builder.OpenElement(329, "div");
        builder.AddAttribute(330, "class", "assistant-preview-bar");
        builder.OpenElement(331, "div");
        builder.AddAttribute(332, "class", "assistant-preview-tabs");

        builder.OpenElement(333, "button");
        builder.AddAttribute(334, "type", "button");
        // The tab buttons only change _PreviewTab; the next render picks the matching local
        // function.
        builder.AddAttribute(335, "class", "assistant-preview-tab-btn " + (_PreviewTab == "welcome" ? "active" : ""));
        builder.AddAttribute(336, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _PreviewTab = "welcome"; }));
        builder.AddMarkupContent(337, "Attente");
        builder.CloseElement();

        builder.OpenElement(339, "button");
        builder.AddAttribute(340, "type", "button");
        builder.AddAttribute(341, "class", "assistant-preview-tab-btn " + (_PreviewTab == "order" ? "active" : ""));
        builder.AddAttribute(342, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _PreviewTab = "order"; }));
        builder.AddMarkupContent(343, "Commande");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(345, "div");
        builder.AddAttribute(346, "class", "assistant-preview-meta");
        // Shows "9:16 Vertical" or "16:10 Horizontal" and the column count, matching the aspect
        // ratio of the kiosk wrapper below.
        builder.AddContent(347, IsOrderLayoutVertical ? "9:16 Vertical" : "16:10 Horizontal");
        builder.AddMarkupContent(348, " · ");
        builder.AddContent(349, ProductColumns);
        builder.AddMarkupContent(350, " col");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(352, "div");
        builder.AddAttribute(353, "class", "assistant-preview-kiosk-wrap");

        // Empty palette entries fall back to fixed default colors so the mock-up still renders
        // while a palette is incomplete.
        var backgroundColor = !string.IsNullOrEmpty(BrandPalette.Background) ? BrandPalette.Background : "#FBF8F3";
        var surfaceColor = !string.IsNullOrEmpty(BrandPalette.Surface) ? BrandPalette.Surface : "#FFFFFF";
        var primaryColor = !string.IsNullOrEmpty(BrandPalette.Primary) ? BrandPalette.Primary : "#EA580C";
        var onPrimaryColor = !string.IsNullOrEmpty(BrandPalette.OnPrimary) ? BrandPalette.OnPrimary : "#FFFFFF";
        var onSurfaceColor = !string.IsNullOrEmpty(BrandPalette.OnSurface) ? BrandPalette.OnSurface : "#111827";
        var outlineColor = !string.IsNullOrEmpty(BrandPalette.Outline) ? BrandPalette.Outline : "#E5E7EB";
        var buttonRadius = GetButtonRadiusCss(14);
        var cardRadius = GetCardRadiusCss(14);
        var previewFont = GetPreviewFontFamily();
        // fontScale multiplies every preview font size and spacing multiplies every padding and
        // gap. For example, "Grand" with a button text base of 3.4 gives 4.08, printed as
        // "4.1cqw".
        var fontScale = FontSizes.GetValueOrDefault(FontSize, 1.0);
        var spacing = MarginScale > 0 ? MarginScale : 1.0;
        // A vertical layout keeps a 9:16 box sized by height; a horizontal one uses 16:10 sized by
        // width, up to 580 px.
        var wrapStyle = IsOrderLayoutVertical
            ? "aspect-ratio:9/16;height:100%;max-height:calc(100% - 6px);width:auto;max-width:100%;"
            : "aspect-ratio:16/10;width:100%;max-width:min(580px, 100%);height:auto;max-height:100%;";

        builder.OpenElement(354, "div");
        builder.AddAttribute(355, "class", "kiosk-wrap");
        builder.AddAttribute(356, "style", wrapStyle);
        builder.OpenElement(357, "div");
        builder.AddAttribute(358, "class", "kiosk");
        builder.AddAttribute(359, "style", "background:" + backgroundColor + ";container-type:inline-size;position:relative;font-family:" + previewFont + ";display:flex;flex-direction:column;min-height:0;overflow:hidden;");

        // Only "welcome" selects the welcome screen; anything else draws the order screen.
        if (_PreviewTab == "welcome")
            RenderWelcomePreview();
        else
            RenderOrderPreview();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Draws the optional wallpaper absolutely behind a centred column holding the logo, the
        // order button in the primary colors and the optional message.
        void RenderWelcomePreview()
        {
            if (!string.IsNullOrEmpty(PreviewWallpaperUrl))
            {
                builder.OpenElement(360, "img");
                builder.AddAttribute(361, "src", PreviewWallpaperUrl);
                builder.AddAttribute(362, "style", "position:absolute;inset:0;width:100%;height:100%;object-fit:cover;");
                builder.AddAttribute(363, "alt");
                builder.CloseElement();
            }

            builder.OpenElement(364, "div");
            // The gap scales with the margin setting. For example, at the narrow scale 0.75 it is
            // 4.5 × 0.75 = 3.375, printed as "3.4cqw".
            builder.AddAttribute(365, "style", "position:relative;flex:1;display:flex;flex-direction:column;justify-content:center;align-items:center;padding:8% 6% 8%;gap:" + Fmt(4.5 * spacing) + "cqw;z-index:2;");

            builder.OpenElement(366, "img");
            builder.AddAttribute(367, "src", PreviewLogoUrl);
            builder.AddAttribute(368, "style", "max-height:36cqw;max-width:75cqw;width:auto;height:auto;object-fit:contain;align-self:center;");
            builder.AddAttribute(369, "alt", "Logo");
            builder.CloseElement();

            builder.OpenElement(371, "div");
            builder.AddAttribute(372, "style", "width:88%;padding:" + Fmt(2.2 * spacing) + "cqw 3cqw;border-radius:" + buttonRadius + ";background:" + primaryColor + ";color:" + onPrimaryColor + ";display:flex;align-items:center;justify-content:center;box-shadow:0 4px 14px rgba(0,0,0,0.15);box-sizing:border-box;");
            builder.OpenElement(373, "span");
            builder.AddAttribute(374, "style", "display:block;width:100%;white-space:normal;word-wrap:break-word;word-break:break-word;font-size:" + Fmt(3.4 * fontScale) + "cqw;font-weight:700;text-align:center;");
            builder.AddContent(375, PreviewButtonText);
            builder.CloseElement();
            builder.CloseElement();

            if (!string.IsNullOrEmpty(PreviewMessage))
            {
                builder.OpenElement(376, "span");
                builder.AddAttribute(377, "style", "font-size:" + Fmt(2.0 * fontScale) + "cqw;color:" + onSurfaceColor + ";opacity:0.75;line-height:1.3;text-align:center;");
                builder.AddContent(378, PreviewMessage);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        // Draws the optional banner and then one of two menu layouts. The vertical layout has a
        // category side column with a grid of at least four products. The horizontal layout has a
        // category tab bar with at least six. Both end with the order footer.
        void RenderOrderPreview()
        {
            builder.OpenElement(379, "div");
            builder.AddAttribute(380, "style", "flex:1;display:flex;flex-direction:column;z-index:2;position:relative;min-height:0;overflow:hidden;");

            var bannerUrl = PreviewBannerUrl;
            if (!string.IsNullOrEmpty(bannerUrl))
            {
                builder.OpenElement(381, "div");
                // The banner strip is taller in the vertical layout (11cqw against 8cqw) and never
                // shrinks, so the product area absorbs the remaining height.
                builder.AddAttribute(382, "style", "height:" + (IsOrderLayoutVertical ? "11cqw" : "8cqw") + ";background:" + surfaceColor + ";border-bottom:1px solid " + outlineColor + ";display:flex;align-items:center;justify-content:center;position:relative;overflow:hidden;flex-shrink:0;");
                builder.OpenElement(383, "img");
                builder.AddAttribute(384, "src", bannerUrl);
                builder.AddAttribute(385, "style", "position:absolute;inset:0;width:100%;height:100%;object-fit:cover;");
                builder.AddAttribute(386, "alt");
                builder.CloseElement();
                builder.CloseElement();
            }

            // The vertical layout puts the categories in a 23cqw side column. The first category
            // is drawn in the primary colors to show the selected state, and the others use the
            // surface style.
            if (IsOrderLayoutVertical)
            {
                builder.OpenElement(387, "div");
                builder.AddAttribute(388, "style", "flex:1;display:flex;overflow:hidden;min-height:0;background:" + backgroundColor + ";");

                builder.OpenElement(389, "div");
                builder.AddAttribute(390, "style", "width:23cqw;background:" + surfaceColor + ";border-right:1px solid " + outlineColor + ";padding:" + Fmt(1.4 * spacing) + "cqw 1cqw;display:flex;flex-direction:column;gap:" + Fmt(1.2 * spacing) + "cqw;flex-shrink:0;overflow-y:auto;");
                var sideIconStyle = " style=\"display:block;margin:0 auto 0.4cqw;\"";
                var sideFont = Fmt(2.1 * fontScale);

                builder.OpenElement(391, "div");
                builder.AddAttribute(392, "style", "padding:1.4cqw 0.8cqw;border-radius:" + cardRadius + ";background:" + primaryColor + ";color:" + onPrimaryColor + ";font-size:" + sideFont + "cqw;font-weight:700;text-align:center;box-shadow:0 2px 6px rgba(0,0,0,0.12);");
                builder.AddMarkupContent(393, Icon(StarterIconPath, "4.2cqw", sideIconStyle) + " ENTREE");
                builder.CloseElement();

                var inactiveSideStyle = "padding:1.4cqw 0.8cqw;border-radius:" + cardRadius + ";background:" + surfaceColor + ";border:1px solid " + outlineColor + ";color:" + onSurfaceColor + ";font-size:" + sideFont + "cqw;font-weight:700;text-align:center;";
                builder.OpenElement(395, "div");
                builder.AddAttribute(396, "style", inactiveSideStyle);
                builder.AddMarkupContent(397, Icon(MainCourseIconPath, "4.2cqw", sideIconStyle) + " PLAT");
                builder.CloseElement();

                builder.OpenElement(399, "div");
                builder.AddAttribute(400, "style", inactiveSideStyle);
                builder.AddMarkupContent(401, Icon(DessertIconPath, "4.2cqw", sideIconStyle) + " DESSERT");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(403, "div");
                builder.AddAttribute(404, "style", "flex:1;display:flex;flex-direction:column;overflow:hidden;min-height:0;");
                // Chips take sequences 405 to 413, and the grid takes 415 plus up to 438 through
                // its products. The horizontal branch starts at 439, so the two branches never
                // share numbers.
                RenderFilterChips(405, 1.0);
                RenderProductGrid(415, 4, true);
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // The horizontal layout puts the categories in a scrolling tab bar above the chips
                // and the grid; its sequence numbers, from 439 through 488, stay below the
                // footer's 489.
                builder.OpenElement(439, "div");
                builder.AddAttribute(440, "style", "flex:1;display:flex;flex-direction:column;overflow:hidden;min-height:0;background:" + backgroundColor + ";");

                builder.OpenElement(441, "div");
                builder.AddAttribute(442, "style", "background:" + surfaceColor + ";border-bottom:1px solid " + outlineColor + ";padding:" + Fmt(0.8 * spacing) + "cqw 1.5cqw;display:flex;flex-direction:row;gap:" + Fmt(1.0 * spacing) + "cqw;overflow-x:auto;overflow-y:hidden;flex-shrink:0;");
                var tabFont = Fmt(1.9 * fontScale);

                builder.OpenElement(443, "div");
                builder.AddAttribute(444, "style", "flex:0 0 auto;padding:0.6cqw 1.8cqw;border-radius:" + cardRadius + ";background:" + primaryColor + ";color:" + onPrimaryColor + ";font-size:" + tabFont + "cqw;font-weight:700;display:flex;align-items:center;gap:0.8cqw;");
                builder.AddMarkupContent(445, Icon(StarterIconPath, "2.6cqw") + " ENTREE");
                builder.CloseElement();

                var inactiveTabStyle = "flex:0 0 auto;padding:0.6cqw 1.8cqw;border-radius:" + cardRadius + ";background:" + surfaceColor + ";border:1px solid " + outlineColor + ";color:" + onSurfaceColor + ";font-size:" + tabFont + "cqw;font-weight:700;display:flex;align-items:center;gap:0.8cqw;";
                builder.OpenElement(447, "div");
                builder.AddAttribute(448, "style", inactiveTabStyle);
                builder.AddMarkupContent(449, Icon(MainCourseIconPath, "2.6cqw") + " PLAT");
                builder.CloseElement();

                builder.OpenElement(451, "div");
                builder.AddAttribute(452, "style", inactiveTabStyle);
                builder.AddMarkupContent(453, Icon(DessertIconPath, "2.6cqw") + " DESSERT");
                builder.CloseElement();
                builder.CloseElement();

                RenderFilterChips(455, 0.8);
                RenderProductGrid(465, 6, false);
                builder.CloseElement();
            }

            RenderOrderFooter();
            builder.CloseElement();
        }

        // Two pills, "Aucun filtre" in the primary colors and "Allergènes" in the surface colors.
        // The top padding is a parameter so each layout can set its own (1.0 vertical, 0.8
        // horizontal), and the side and bottom padding follow the margin scale.
        void RenderFilterChips(int sequence, double topPadding)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "style", "padding:" + Fmt(topPadding * spacing) + "cqw " + Fmt(1.4 * spacing) + "cqw " + Fmt(0.4 * spacing) + "cqw;display:flex;justify-content:flex-start;align-items:center;gap:1.2cqw;flex-shrink:0;");

            builder.OpenElement(sequence + 2, "span");
            builder.AddAttribute(sequence + 3, "style", "padding:0.4cqw 1.8cqw;border-radius:9999px;background:" + primaryColor + ";color:" + onPrimaryColor + ";font-size:" + Fmt(1.8 * fontScale) + "cqw;font-weight:700;box-shadow:0 1px 3px rgba(0,0,0,0.12);");
            builder.AddContent(sequence + 4, "Aucun filtre");
            builder.CloseElement();

            builder.OpenElement(sequence + 6, "span");
            builder.AddAttribute(sequence + 7, "style", "padding:0.4cqw 1.8cqw;border-radius:9999px;background:" + surfaceColor + ";border:1px solid " + outlineColor + ";color:" + onSurfaceColor + ";font-size:" + Fmt(1.8 * fontScale) + "cqw;font-weight:600;");
            builder.AddMarkupContent(sequence + 8, "Allergènes");
            builder.CloseElement();
            builder.CloseElement();
        }

        // Card count is twice the column count, raised to the layout's minimum and capped at the
        // eight samples. For example, vertical with 1 column gives max(2, 4) = 4 cards, vertical
        // with 3 columns gives 6, and 5 columns gives min(8, 10) = 8.
        void RenderProductGrid(int sequence, int minimumCount, bool vertical)
        {
            builder.OpenElement(sequence, "div");
            // The clamp keeps the CSS column count between 1 and 5 even if ProductColumns was
            // loaded outside that range.
            builder.AddAttribute(sequence + 1, "style", "flex:1;padding:0 " + Fmt(1.4 * spacing) + "cqw " + Fmt(1.4 * spacing) + "cqw;display:grid;grid-template-columns:repeat(" + Math.Clamp(ProductColumns, 1, 5) + ", 1fr);gap:" + Fmt(1.4 * spacing) + "cqw;align-content:start;overflow-y:auto;min-height:0;");
            var count = Math.Min(SampleProducts.Length, Math.Max(ProductColumns * 2, minimumCount));
            for (int index = 0; index < count; index++)
            {
                RenderPreviewProduct(SampleProducts[index], sequence + 2, vertical);
            }
            builder.CloseElement();
        }

        // A card with an info badge, a CSS-class image, the uppercased name, the formatted price
        // and, for out-of-stock items, a rotated overlay. It uses offsets up to sequence + 21,
        // which is why the grid's next neighbour starts 24 numbers later.
        void RenderPreviewProduct(KioskPreviewProduct product, int sequence, bool vertical)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "style", "position:relative;background:" + surfaceColor + ";border-radius:" + cardRadius + ";border:1px solid " + outlineColor + ";padding:" + Fmt(1.2 * spacing) + "cqw;display:flex;flex-direction:column;align-items:center;box-shadow:0 1px 4px rgba(0,0,0,0.04);overflow:hidden;");

            builder.OpenElement(sequence + 2, "div");
            builder.AddAttribute(sequence + 3, "style", "position:absolute;top:0.8cqw;right:0.8cqw;width:2.2cqw;height:2.2cqw;border-radius:50%;background:" + primaryColor + ";color:" + onPrimaryColor + ";display:flex;align-items:center;justify-content:center;font-size:" + Fmt(1.3 * fontScale) + "cqw;font-weight:800;font-family:serif;z-index:2;");
            builder.AddContent(sequence + 4, "i");
            builder.CloseElement();

            builder.OpenElement(sequence + 6, "div");
            builder.AddAttribute(sequence + 7, "class", "k-product-img-" + product.ImgIdx);
            // The image is a background from the k-product-img-N class; its corner radius is 0.7
            // times the card radius, so square buttons also give square images.
            builder.AddAttribute(sequence + 8, "style", "width:100%;aspect-ratio:" + (vertical ? "1.1" : "1.2") + ";border-radius:calc(" + cardRadius + " * 0.7);background-size:contain;background-repeat:no-repeat;background-position:center;margin-bottom:0.6cqw;");
            builder.CloseElement();

            builder.OpenElement(sequence + 10, "div");
            builder.AddAttribute(sequence + 11, "style", "font-size:" + Fmt((vertical ? 2.0 : 1.9) * fontScale) + "cqw;font-weight:800;color:" + onSurfaceColor + ";text-align:center;text-transform:uppercase;line-height:1.2;" + (vertical ? "letter-spacing:0.02em;" : "") + "white-space:nowrap;overflow:hidden;text-overflow:ellipsis;max-width:100%;");
            builder.AddContent(sequence + 12, product.Name);
            builder.CloseElement();

            builder.OpenElement(sequence + 14, "div");
            builder.AddAttribute(sequence + 15, "style", "margin-top:" + (vertical ? "0.5" : "0.4") + "cqw;padding:0.35cqw 1.8cqw;border-radius:9999px;background:" + primaryColor + ";color:" + onPrimaryColor + ";font-size:" + Fmt((vertical ? 1.9 : 1.8) * fontScale) + "cqw;font-weight:700;");
            builder.AddContent(sequence + 16, StoreCurrency.Format(product.Price));
            builder.CloseElement();

            // The translucent overlay ignores pointer events and sits above the card content
            // (z-index 3).
            if (product.IsOutOfStock)
            {
                builder.OpenElement(sequence + 17, "div");
                builder.AddAttribute(sequence + 18, "style", "position:absolute;inset:0;background:rgba(120,120,120,0.48);display:flex;align-items:center;justify-content:center;pointer-events:none;z-index:3;");
                builder.OpenElement(sequence + 19, "span");
                builder.AddAttribute(sequence + 20, "style", "transform:rotate(-18deg);color:#FFF;font-weight:900;font-size:" + Fmt((vertical ? 2.6 : 2.4) * fontScale) + "cqw;text-shadow:0 2px 8px rgba(0,0,0,0.7);");
                builder.AddMarkupContent(sequence + 21, "Épuisé");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        // Draws the order summary pill with a fixed sample item count and total, a cancel link, a
        // round icon button at the bottom left and the "CGV" link at the bottom right. Its
        // vertical padding follows the margin scale.
        void RenderOrderFooter()
        {
            builder.OpenElement(489, "div");
            builder.AddAttribute(490, "style", "padding:" + Fmt(1.0 * spacing) + "cqw 2cqw " + Fmt(0.8 * spacing) + "cqw;display:flex;flex-direction:column;align-items:center;gap:" + Fmt(0.6 * spacing) + "cqw;background:" + backgroundColor + ";border-top:1px solid " + outlineColor + ";flex-shrink:0;position:relative;");

            builder.OpenElement(491, "div");
            builder.AddAttribute(492, "style", "position:relative;width:78cqw;height:6.8cqw;border-radius:9999px;background:" + primaryColor + ";display:flex;align-items:center;justify-content:center;box-shadow:0 4px 14px rgba(0,0,0,0.15);box-sizing:border-box;");

            builder.OpenElement(493, "div");
            builder.AddAttribute(494, "style", "position:absolute;left:1.0cqw;top:50%;transform:translateY(-50%);width:4.8cqw;height:4.8cqw;border-radius:50%;background:#FFFFFF;color:#111827;display:flex;align-items:center;justify-content:center;font-weight:800;font-size:" + Fmt(2.3 * fontScale) + "cqw;box-shadow:0 1px 3px rgba(0,0,0,0.15);");
            builder.AddMarkupContent(495, "3");
            builder.CloseElement();

            builder.OpenElement(497, "span");
            builder.AddAttribute(498, "style", "font-size:" + Fmt(2.5 * fontScale) + "cqw;font-weight:700;color:" + onPrimaryColor + ";letter-spacing:0.02em;");
            builder.AddMarkupContent(499, "Ma commande");
            builder.CloseElement();

            builder.OpenElement(501, "div");
            builder.AddAttribute(502, "style", "position:absolute;right:1.0cqw;top:50%;transform:translateY(-50%);padding:0.35cqw 1.8cqw;border-radius:9999px;background:#FFFFFF;color:#111827;display:flex;align-items:center;justify-content:center;font-weight:800;font-size:" + Fmt(2.1 * fontScale) + "cqw;box-shadow:0 1px 3px rgba(0,0,0,0.15);");
            // A fixed sample total formatted with the store currency, so the preview shows the
            // real currency format.
            builder.AddContent(503, StoreCurrency.Format(29.70m));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(505, "span");
            builder.AddAttribute(506, "style", "font-size:" + Fmt(1.8 * fontScale) + "cqw;font-weight:600;color:" + primaryColor + ";text-decoration:underline;cursor:pointer;");
            builder.AddMarkupContent(507, "Annuler ma commande");
            builder.CloseElement();

            builder.OpenElement(509, "div");
            builder.AddAttribute(510, "style", "position:absolute;left:2cqw;bottom:" + Fmt(0.8 * spacing) + "cqw;width:5.2cqw;height:5.2cqw;border-radius:50%;background:#FFFFFF;border:1px solid " + outlineColor + ";display:flex;align-items:center;justify-content:center;box-shadow:0 1px 3px rgba(0,0,0,0.08);");
            builder.OpenElement(511, "svg");
            builder.AddAttribute(512, "viewBox", "0 0 24 24");
            builder.AddAttribute(513, "width", "3.2cqw");
            builder.AddAttribute(514, "height", "3.2cqw");
            builder.AddAttribute(515, "fill", primaryColor);
            builder.AddMarkupContent(516, "<circle cx=\"12\" cy=\"4\" r=\"2\"></circle><path d=\"M19 13v-2c-1.54.02-3.09-.75-4.07-1.83l-1.29-1.43c-.17-.19-.38-.34-.61-.45-.01 0-.01-.01-.02-.01H13c-.35-.2-.75-.3-1.19-.26C10.76 7.11 10 8.04 10 9.09V15c0 1.1.9 2 2 2h5v5h2v-5.5c0-1.1-.9-2-2-2h-3v-3.45c1.29 1.07 3.25 1.94 5 1.95zm-6.17 5c-.41 1.16-1.52 2-2.83 2-1.660-3-1.34-3-3 0-1.31.84-2.41 2-2.83V12.1c-2.28.46-4 2.48-4 4.9 0 2.76 2.24 5 5 5 2.42 0 4.44-1.72 4.9-4h-2.07z\"></path>".Replace("-1.660-3", "-1.66 0-3"));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(518, "span");
            builder.AddAttribute(519, "style", "position:absolute;right:2.4cqw;bottom:" + Fmt(1.2 * spacing) + "cqw;font-size:" + Fmt(1.8 * fontScale) + "cqw;font-weight:700;color:" + primaryColor + ";cursor:pointer;");
            builder.AddMarkupContent(520, "CGV");
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Returns a fragment for one color: title and description, a swatch, a text input bound to the
    /// value and a "Choisir" button that opens the picker. The propName must be one of the names
    /// handled by SelectColor and UpdateColor for the row to be editable.
    /// </summary>
    private RenderFragment RenderColorRow(string title, string propName, string colorValue) => builder =>
    {
        var description = propName switch
        {
            "Primary" => "Boutons principaux, titres",
            "Secondary" => "Actions secondaires",
            "Background" => "Fond de page",
            "Surface" => "Cartes, modales",
            "Success" => "Validations",
            "Danger" => "Erreurs, suppressions",
            "Warning" => "Alertes, stock faible",
            "Info" => "Aide, messages informatifs",
            "OnPrimary" => "Texte sur Primary",
            "OnSecondary" => "Texte sur Secondary",
            "OnSurface" => "Texte sur Surface",
            "OnBackground" => "Texte sur Background",
            "Outline" => "Bordures, séparateurs",
            "OutlinePrimary" => "Bordures mises en avant, jauges",
            _ => ""
        };

        // Les couleurs "texte sur" sont présentées sur le fond qu'elles accompagnent.
        var swatchBackground = propName switch
        {
            "OnPrimary" => BrandPalette.Primary,
            "OnSecondary" => BrandPalette.Secondary,
            "OnSurface" => BrandPalette.Surface,
            "OnBackground" => BrandPalette.Background,
            _ => "#FFFFFF"
        };

        // The swatch frame uses the paired background for text-on colors and white for the others,
        // so a text color is judged against the surface it will sit on.
        builder.OpenElement(525, "div");
        builder.AddAttribute(526, "class", "color-config-card");
        builder.AddAttribute(527, "style", "display:flex;flex-direction:column;gap:4px;padding:4px 0;");

        builder.OpenElement(528, "div");
        builder.AddAttribute(529, "class", "color-info");
        builder.AddAttribute(530, "style", "display:flex;gap:4px;align-items:baseline;flex-wrap:wrap;");
        builder.OpenElement(531, "span");
        builder.AddAttribute(532, "class", "color-title");
        builder.AddAttribute(533, "style", "font-weight:600;font-size:13px;color:#1F2937;");
        builder.AddContent(534, title);
        builder.CloseElement();
        builder.OpenElement(536, "span");
        builder.AddAttribute(537, "class", "color-desc");
        builder.AddAttribute(538, "style", "font-size:11px;color:#9CA3AF;");
        builder.AddContent(539, "- ");
        builder.AddContent(540, description);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(542, "div");
        builder.AddAttribute(543, "class", "color-controls");
        builder.AddAttribute(544, "style", "display:flex;gap:8px;align-items:center;width:100%;");

        builder.OpenElement(545, "div");
        builder.AddAttribute(546, "class", "color-swatch-border");
        // The 2 px padding lets the frame's background show around the inner swatch.
        builder.AddAttribute(547, "style", "width:36px;height:36px;border-radius:8px;border:1.5px solid #E5E7EB;padding:2px;background-color:" + swatchBackground + ";flex-shrink:0;box-sizing:border-box;");
        builder.OpenElement(548, "div");
        builder.AddAttribute(549, "class", "color-swatch");
        builder.AddAttribute(550, "style", "width:100%;height:100%;border-radius:5px;background-color:" + colorValue + ";");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(552, "input");
        builder.AddAttribute(553, "type", "text");
        builder.AddAttribute(554, "class", "step-input");
        builder.AddAttribute(555, "style", "flex:1;min-width:60px;max-width:100px;font-family:monospace;padding:6px 8px;font-size:12px;border-radius:8px;border:1.5px solid #E5E7EB;background:#FFF;color:#1F2937;height:36px;box-sizing:border-box;");
        builder.AddAttribute(556, "value", colorValue);
        // Committed on change rather than on each keystroke. A null value becomes an empty string,
        // which is stored as is.
        builder.AddAttribute(557, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => UpdateColor(propName, e.Value?.ToString() ?? "")));
        builder.CloseElement();

        builder.OpenElement(559, "button");
        builder.AddAttribute(560, "type", "button");
        builder.AddAttribute(561, "class", "btn-outline");
        builder.AddAttribute(562, "style", "margin:0;padding:0 12px;font-size:12px;height:36px;line-height:34px;border:1.5px solid #E5E7EB;background:#FFF;color:#4B5563;border-radius:8px;cursor:pointer;box-sizing:border-box;font-family:inherit;font-weight:500;flex-shrink:0;");
        // Opens the color picker for this row; the result comes back through SelectColor's
        // callback into UpdateColor.
        builder.AddAttribute(563, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectColor(propName)));
        builder.AddMarkupContent(564, "Choisir");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    };
}
