/*
 * A Blazor dialog that edits one image configuration on its view model: square size presets,
 * background colour, stretch mode, and the upload of an image or video file. A picked file is
 * checked by extension or MIME type, read fully into memory under a size cap, and saved through
 * the config service under the config's ImageKey. The code returned by the save becomes the new
 * Source, and the previous source is deleted and dropped from the cache. A local blob preview URL
 * is created and revoked through the JS `mediaPrev` functions. Property changes on the view model
 * or its config trigger a re-render.
 */
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.KioskManager.Models;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid;

public partial class UIImageDialog : ComponentBase, IDisposable
{
    /// <summary>
    /// Must be set before OnInitialized, which dereferences both ViewModel and
    /// ViewModel.ImageConfig.
    /// </summary>
    [Parameter] public UIImageDialogModel ViewModel { get; set; } = null!;
    [Inject] private IJSRuntime JS { get; set; } = null!;
    [Inject] private KioskConfigStateService ConfigService { get; set; } = null!;
    [Inject] private BlazorDialogService DialogService { get; set; } = null!;

    /// <summary>
    /// Copied once in OnInitialized, so later changes to ViewModel.IsAdvancedMode are not reflected
    /// here.
    /// </summary>
    private bool _IsAdvancedMode;

    /// <summary>
    /// The blob URL this component owns; it is revoked before being replaced and again on Dispose.
    /// </summary>
    private string? _LocalPreviewUrl;

    /// <summary>
    /// SetImageSize applies each Dimension to both width and height, and IsCurrentSize matches a
    /// preset within 35 px.
    /// </summary>
    private readonly ImageSizeOption[] _ImageSizes = new[]
    {
        new ImageSizeOption("Très petite", 80),
        new ImageSizeOption("Petite", 140),
        new ImageSizeOption("Moyenne", 220),
        new ImageSizeOption("Grande", 300),
        new ImageSizeOption("Pleine", 420),
    };

    private record ImageSizeOption(string Label, int Dimension);

    /// <summary>
    /// The "N" format gives 32 hex digits without hyphens, so each dialog instance gets its own
    /// element id.
    /// </summary>
    private readonly string _ImageInputId = "img-input-" + Guid.NewGuid().ToString("N");
    private readonly string _VideoInputId = "vid-input-" + Guid.NewGuid().ToString("N");

    private void SetImageSize(int dim)
    {
        ViewModel.ImageConfig.Width = dim;
        ViewModel.ImageConfig.Height = dim;
        StateHasChanged();
    }

    private void SetBackColor(string hex)
    {
        // The "Transparent" choice is stored as null, meaning no background colour.
        string? newColor = (hex == "Transparent") ? null : hex;
        ViewModel.ImageConfig.BackColor = newColor;
        StateHasChanged();
    }

    /// <summary>
    /// Falls back to Height, then to 220, when Width is unset. A width of 200 matches Moyenne
    /// (|200-220| = 20), while 110 matches both Très petite and Petite (30 each).
    /// </summary>
    private bool IsCurrentSize(int dim) => Math.Abs((ViewModel.ImageConfig.Width ?? ViewModel.ImageConfig.Height ?? 220) - dim) <= 35;

    private IEnumerable<ColorOption> GetBgColorOptions()
    {
        // The palette may be null; Surface and Primary are added only when they are non-empty.
        var palette = ConfigService.AppearanceConfig?.Palette;
        var list = new List<ColorOption>
        {
            new("Transparent", "Transparent"),
            new("Blanc", "#FFFFFF"),
            new("Noir", "#111111")
        };

        if (!string.IsNullOrEmpty(palette?.Surface)) list.Add(new("Surface", palette.Surface));
        if (!string.IsNullOrEmpty(palette?.Primary)) list.Add(new("Primaire", palette.Primary));

        return ColorOptionHelper.Deduplicate(list);
    }

    private static bool IsLightColor(string hex) => ColorOptionHelper.IsLightColor(hex);

    // --- cycle de vie ---
    public void Dispose()
    {
        // Dispose is synchronous, so the revoke call is started and its task discarded.
        if (!string.IsNullOrEmpty(_LocalPreviewUrl))
            _ = JS.InvokeVoidAsync("mediaPrev.revokeBlobUrl", _LocalPreviewUrl);
    }

    protected override void OnInitialized()
    {
        _IsAdvancedMode = ViewModel.IsAdvancedMode;
        // The handlers go through InvokeAsync so a change raised outside the renderer's context
        // still re-renders safely.
        ViewModel.PropertyChanged += (_, __) => _ = InvokeAsync(StateHasChanged);
        ViewModel.ImageConfig.PropertyChanged += (_, __) => _ = InvokeAsync(StateHasChanged);
    }

    // ============================================================
    // UPLOAD
    // ============================================================

    private const string AcceptedImageFormats = ".jpg, .jpeg, .png, .gif, .webp";
    private const string AcceptedVideoFormats = ".mp4, .webm, .mov";

    /// <summary>
    /// The default HashSet comparer is case-sensitive, so ".JPG" fails the extension check and
    /// falls back to the MIME check.
    /// </summary>
    private static readonly HashSet<string> _AllowedImageExtensions = new()
    {
        ".jpg", ".jpeg", ".png", ".gif", ".webp"
    };
    private static readonly HashSet<string> _AllowedImageMimeTypes = new()
    {
        "image/jpeg", "image/png", "image/gif", "image/webp"
    };
    private static readonly HashSet<string> _AllowedVideoExtensions = new()
    {
        ".mp4", ".webm", ".mov"
    };
    private static readonly HashSet<string> _AllowedVideoMimeTypes = new()
    {
        "video/mp4", "video/webm", "video/quicktime"
    };

    private bool _IsUploading;
    private string? _FileValidationError;

    private async Task HandleFileSelected(InputFileChangeEventArgs e)
    {
        _FileValidationError = null;

        if (!IsSupportedFormat(e.File, _AllowedImageExtensions, _AllowedImageMimeTypes))
        {
            _FileValidationError = "Format non supporte. Formats acceptes : .jpg, .jpeg, .png, .gif, .webp.";
            await InvokeAsync(StateHasChanged);
            return;
        }

        // The image cap is 20 × 1024 × 1024 = 20,971,520 bytes.
        await UploadFile(e.File, 20 * 1024 * 1024);
    }

    private async Task HandleVideoSelected(InputFileChangeEventArgs e)
    {
        _FileValidationError = null;

        Console.WriteLine($"[UIImageDialog] Video selected: {e.File.Name} | ContentType: {e.File.ContentType} | Size: {e.File.Size}");

        if (!IsSupportedFormat(e.File, _AllowedVideoExtensions, _AllowedVideoMimeTypes))
        {
            _FileValidationError = "Format non supporte. Formats acceptes : .mp4, .webm, .mov.";
            await InvokeAsync(StateHasChanged);
            return;
        }

        // The video cap is 200 MiB = 209,715,200 bytes.
        await UploadFile(e.File, 200 * 1024 * 1024, isVideo: true);
    }

    private async Task SetLocalPreview(string inputId)
    {
        // Revoking the previous URL first keeps only one preview blob URL alive at a time.
        if (!string.IsNullOrEmpty(_LocalPreviewUrl))
            await JS.InvokeVoidAsync("mediaPrev.revokeBlobUrl", _LocalPreviewUrl);

        _LocalPreviewUrl = await JS.InvokeAsync<string>("mediaPrev.createBlobUrl", inputId);
        await InvokeAsync(StateHasChanged);
    }

    private async Task HandleClearImage()
    {
        await ViewModel.ClearImage();
        await InvokeAsync(StateHasChanged);
    }

    private async Task UploadFile(IBrowserFile file, long maxBytes, bool isVideo = false)
    {
        // The flag is set and rendered before the read, so the UI shows progress; the finally
        // block clears it whatever the outcome.
        _IsUploading = true;
        await InvokeAsync(StateHasChanged);

        try
        {
            using var ms = new MemoryStream();
            // OpenReadStream throws when the file exceeds maxBytes, and the catch below shows that
            // message in _FileValidationError.
            await file.OpenReadStream(maxBytes).CopyToAsync(ms);
            var bytes = ms.ToArray();

            // This is checked only after the file has been read; both the save delegate and the
            // image key are required.
            if (ConfigService.SaveImageAsync is null || ViewModel.ImageConfig.ImageKey is null)
            {
                Console.Error.WriteLine("[UIImageDialog] ConfigService.SaveImageAsync non disponible");
                _FileValidationError = "Envoi impossible : service de configuration non disponible.";
                await InvokeAsync(StateHasChanged);
                return;
            }

            // Captured before saving so the old blob can still be deleted once Source is replaced.
            var oldSource = ViewModel.ImageConfig.Source;

            var blobCode = await ConfigService.SaveImageAsync(ViewModel.ImageConfig.ImageKey, bytes, file.Name);

            if (!string.IsNullOrEmpty(blobCode))
            {
                if (!isVideo)
                {
                    // Only images are cached, as a base64 data URL; an empty content type defaults
                    // to image/jpeg.
                    var mime = !string.IsNullOrEmpty(file.ContentType) ? file.ContentType! : "image/jpeg";
                    ConfigService.CacheImageUrl(blobCode, $"data:{mime};base64,{Convert.ToBase64String(bytes)}");
                }

                // Skipped when the save returns the same code, so re-uploading under an unchanged
                // code does not delete the new file.
                if (!string.IsNullOrEmpty(oldSource) && oldSource != blobCode)
                {
                    if (ConfigService.DeleteImageAsync is not null)
                        await ConfigService.DeleteImageAsync(oldSource);
                    ConfigService.RemoveImageFromCache(oldSource);
                }

                // Source changes only after a non-empty code is returned; on failure it keeps its
                // old value.
                ViewModel.ImageConfig.Source = blobCode;
            }
            else
            {
                Console.Error.WriteLine("[UIImageDialog] Upload to server failed");
                _FileValidationError = "Échec de l'envoi vers le serveur. Réessayez.";
            }

            await InvokeAsync(StateHasChanged);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"[UIImageDialog] Upload error: {ex.GetType().Name} - {ex.Message}");
            _FileValidationError = $"Erreur : {ex.Message}";
        }
        finally
        {
            _IsUploading = false;
            await InvokeAsync(StateHasChanged);
        }
    }

    private static bool IsSupportedFormat(IBrowserFile file, HashSet<string> exts, HashSet<string> mimes)
    {
        // An extension match is enough. Otherwise the MIME type decides: "photo.JPG" sent as
        // image/jpeg is still accepted.
        var ext = Path.GetExtension(file.Name);
        if (string.IsNullOrWhiteSpace(ext) || !exts.Contains(ext))
        {
            return mimes.Contains(file.ContentType ?? string.Empty);
        }
        return true;
    }

    private void SelectStretchMode()
    {
        var options = new[]
        {
            new ChoiceItem("Uniform", "Conserver le ratio", null, EStretchMode.Uniform),
            new ChoiceItem("Fill", "Remplir (déformer si besoin)", null, EStretchMode.Fill),
            new ChoiceItem("Center", "Remplir en rognant (zoom centré)", null, EStretchMode.Center),
        };

        // Fill (options[1]) is preselected; the callback applies a choice only when the dialog is
        // confirmed and the value is an EStretchMode.
        DialogService.ShowDialog(new ChoiceDialogModel(
            title: "Mode d'étirement",
            message: null,
            choices: options,
            callback: (ok, item) =>
            {
                if (ok && item?.Value is EStretchMode vm)
                {
                    ViewModel.SetStretchMode(vm);
                    _ = InvokeAsync(StateHasChanged);
                }
            }
        ) { SelectedChoice = options[1] });
    }

    private string GetImageStyle()
    {
        var cfg = ViewModel.ImageConfig;
        var s = new List<string>();
        var inv = System.Globalization.CultureInfo.InvariantCulture;

        // Center maps to cover; Uniform and any other value map to contain.
        s.Add(cfg.StretchMode switch
        {
            EStretchMode.Fill => "object-fit:fill",
            EStretchMode.Center => "object-fit:cover",
            _ => "object-fit:contain",
        });

        // Fits both dimensions inside a 360×220 preview box, keeping the ratio and never
        // upscaling. For 420×420 the scales are 0.857 and 0.524, giving 220×220; 80×80 keeps a
        // scale of 1.
        if (cfg.Width is > 0 && cfg.Height is > 0)
        {
            double scaleW = 360.0 / cfg.Width.Value;
            double scaleH = 220.0 / cfg.Height.Value;
            double scale = Math.Min(Math.Min(scaleW, scaleH), 1.0);
            s.Add($"width:{(cfg.Width.Value * scale).ToString("0", inv)}px");
            s.Add($"height:{(cfg.Height.Value * scale).ToString("0", inv)}px");
        }
        else if (cfg.Width is > 0)
        {
            // With only one dimension set, it is clamped to the same box limits.
            s.Add($"width:{Math.Min(cfg.Width.Value, 360)}px");
            s.Add("max-height:220px");
        }
        else if (cfg.Height is > 0)
        {
            s.Add($"height:{Math.Min(cfg.Height.Value, 220)}px");
            s.Add("max-width:100%");
        }
        else if (cfg.StretchMode == EStretchMode.Fill)
        {
            s.Add("width:100%");
            s.Add("height:100%");
        }
        else
        {
            s.Add("max-width:100%");
            s.Add("max-height:220px");
        }

        // Joined with ";" and no trailing separator, ready for a style attribute.
        return string.Join(";", s);
    }
}
