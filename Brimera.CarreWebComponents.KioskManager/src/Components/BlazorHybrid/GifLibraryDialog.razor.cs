/*
 * Shows a grid dialog for picking an image from ViewModel.Library. The grid starts with an upload
 * tile and, when the image in use is not a library entry, adds a tile for that custom image.
 * Clicking a tile passes its source to ViewModel.Select. Uploading reads the file into memory and
 * stores it through ConfigService.SaveImageAsync, caches a data URL under the returned blob code,
 * removes the previous custom image, then selects the new code. _IsUploading is the only local
 * state, and it switches the upload tile between a plus icon and a spinner.
 */
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig;
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;
using Brimera.CarreWebComponents.KioskManager.Models;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid
{
    public class GifLibraryDialog : ComponentBase
    {
        /// <summary>
        /// Set and cleared only by HandleCustomGifUpload; BuildGrid reads it to choose between the
        /// spinner and the plus icon.
        /// </summary>
        private bool _IsUploading;

        /// <summary>
        /// Read on every render without a null check, so the parent must supply it.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public GifLibraryDialogModel ViewModel {get;set;}

        /// <summary>
        /// Runs from the InputFile change event; any exception while reading, saving or deleting is
        /// caught and logged, and Select is then never reached, though steps already done such as
        /// caching stay in place.
        /// </summary>
        private async Task HandleCustomGifUpload(InputFileChangeEventArgs e)
        {
            // A change event without a file does nothing and never turns the spinner on.
            if (e.File == null) return;

            _IsUploading = true;
            // Re-rendering before the read lets the spinner show while the file is copied and
            // saved.
            await InvokeAsync(StateHasChanged);

            try
            {
                using var ms = new System.IO.MemoryStream();
                // The whole file is buffered in memory; the limit is 20 * 1024 * 1024 = 20,971,520
                // bytes, and a larger file makes the read throw, which the catch below logs.
                await e.File.OpenReadStream(maxAllowedSize: 20 * 1024 * 1024).CopyToAsync(ms);
                var bytes = ms.ToArray();

                // With no ImageConfig the upload is stored under the PaymentLogo key.
                var imageKey = ViewModel.ImageConfig?.ImageKey ?? KioskImageKey.PaymentLogo;

                // SaveImageAsync is a nullable delegate; when it is unset nothing is saved, cached
                // or selected, and only the spinner is reset.
                if (ConfigService.SaveImageAsync != null)
                {
                    // Read before the save so the previous image can still be identified and
                    // removed once the new one is stored.
                    var oldSource = ViewModel.ImageConfig?.Source;

                    // Sauvegarde en base de données
                    var blobCode = await ConfigService.SaveImageAsync(imageKey, bytes, e.File.Name);
                    // A null or empty blob code counts as a failed save: nothing is cached,
                    // deleted or selected.
                    if (!string.IsNullOrEmpty(blobCode))
                    {
                        // Met en cache l'URL data avec le NOUVEAU blobCode AVANT que le composant parent
                        // ne notifie que l'image a changé. Ainsi ResolveImageUrl le trouve déjà en cache
                        // dès le premier re-rendu, sans attendre le fetch asynchrone de la BDD.
                        var contentType = !string.IsNullOrEmpty(e.File.ContentType) ? e.File.ContentType : "image/gif";
                        // When the browser reports no type, image/gif is used; a PNG holding bytes
                        // 1, 2, 3 yields data:image/png;base64,AQID.
                        var dataUrl = $"data:{contentType};base64,{System.Convert.ToBase64String(bytes)}";
                        ConfigService.CacheImageUrl(blobCode, dataUrl);

                        // Supprimer l'ancienne image de la base de données si ce n'est pas une image de la bibliothèque
                        if (!string.IsNullOrEmpty(oldSource)
                            && oldSource != blobCode
                            && !ViewModel.Library.Contains(oldSource, StringComparer.OrdinalIgnoreCase))
                        {
                            // Without a delete delegate the stored image is kept, but its cache
                            // entry is still removed on the next line.
                            if (ConfigService.DeleteImageAsync != null)
                            {
                                await ConfigService.DeleteImageAsync(oldSource);
                            }
                            ConfigService.RemoveImageFromCache(oldSource);
                        }

                        // Mise à jour instantanée dans la liste et le formulaire
                        ViewModel.Select(blobCode);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Only the message is logged, and the finally block still clears the flag.
                System.Console.Error.WriteLine($"[GifLibraryDialog] Error uploading custom gif: {ex.Message}");
            }
            finally
            {
                // Runs after success and failure alike, so the upload tile always returns to its
                // plus icon.
                _IsUploading = false;
                await InvokeAsync(StateHasChanged);
            }
        }
//__________________________________________________________________________________________________
        [Microsoft.AspNetCore.Components.Inject]
        private KioskConfigStateService ConfigService {get;set;}

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The title comes from the model, while the kicker text is fixed.
            builder.OpenComponent<KioskDlgShell>(0);
            builder.AddAttribute(1, "Title", ViewModel.Title);
            builder.AddAttribute(2, "Kicker", "Bibliothèque de gifs");
            builder.AddAttribute(3, "MaxWidth", "min(640px, 95vw)");
            builder.AddAttribute(4, "OnClose", EventCallback.Factory.Create(this, () => ViewModel.Close()));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildGrid);
            builder.CloseComponent();
            // Emitted after the shell so the gif-lib classes are defined wherever the dialog is
            // shown.
            builder.AddMarkupContent(6, Styles);
        }

        private void BuildGrid(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "gif-lib-grid");

            // The label is the tile, and the InputFile inside is stretched over it at zero opacity
            // with z-index 2, so a tap anywhere on the tile opens the file chooser.
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "gif-lib-item gif-lib-add");
            builder.AddAttribute(4, "title", "Ajouter votre propre animation ou gif");
            builder.OpenComponent<InputFile>(5);
            // This is only a browser-side filter; the handler checks no file type itself.
            builder.AddAttribute(6, "accept", "image/gif,image/png,image/jpeg,image/webp");
            builder.AddAttribute(7, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, HandleCustomGifUpload));
            builder.AddAttribute(8, "style", "position:absolute;inset:0;opacity:0;cursor:pointer;width:100%;height:100%;z-index:2;");
            builder.CloseComponent();
            // The spinner and the plus icon use separate sequence numbers because only one of them
            // is present in a given render.
            if (_IsUploading)
            {
                builder.AddMarkupContent(9, "<div style=\"display:flex;flex-direction:column;align-items:center;gap:6px;\"><div class=\"gif-upload-spinner\"></div>\r\n                    <span style=\"font-size:11px;color:#6B7280;font-weight:600;\">Envoi…</span></div>");
            }
            else
            {
                builder.AddMarkupContent(10, "<div style=\"display:flex;flex-direction:column;align-items:center;gap:6px;color:var(--kiosk-accent, #EA580C);\"><svg viewBox=\"0 0 24 24\" width=\"32\" height=\"32\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2.2\" stroke-linecap=\"round\" stroke-linejoin=\"round\"><line x1=\"12\" y1=\"5\" x2=\"12\" y2=\"19\"></line>\r\n                        <line x1=\"5\" y1=\"12\" x2=\"19\" y2=\"12\"></line></svg>\r\n                    <span style=\"font-size:12px;font-weight:600;color:#4B5563;\">Ajouter</span></div>");
            }
            builder.CloseElement();

            // ActualSource, not Source, decides whether a custom tile appears; it is shown only
            // when that value is non-empty and has no case-insensitive match in the library.
            var actualSource = ViewModel.ImageConfig?.ActualSource;
            if (!string.IsNullOrEmpty(actualSource)
                && !ViewModel.Library.Contains(actualSource, StringComparer.OrdinalIgnoreCase))
            {
                builder.OpenElement(11, "div");
                // This tile always carries the selected class, because it stands for the image
                // currently in use.
                builder.AddAttribute(12, "class", "gif-lib-item selected");
                // actualSource is a local, so the lambda keeps the value read during this render.
                builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Select(actualSource)));
                builder.OpenElement(14, "img");
                builder.AddAttribute(15, "src", ConfigService.ResolveImageUrl(actualSource));
                builder.AddAttribute(16, "alt", "Personnalisé");
                builder.CloseElement();
                builder.AddMarkupContent(17, "<span class=\"gif-custom-badge\">Perso</span>");
                builder.CloseElement();
            }

            // Library tiles test selection against Source, ignoring case, so a Source of
            // Loading.GIF highlights a library entry named loading.gif.
            foreach (var gif in ViewModel.Library)
            {
                var isSelected = string.Equals(ViewModel.ImageConfig?.Source, gif, StringComparison.OrdinalIgnoreCase);
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "gif-lib-item " + (isSelected ? "selected" : ""));
                // foreach gives each pass a fresh gif variable, so every tile's click selects its
                // own entry.
                builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Select(gif)));
                builder.OpenElement(23, "img");
                // The library entry string itself serves as the alt text.
                builder.AddAttribute(24, "src", ConfigService.ResolveImageUrl(gif));
                builder.AddAttribute(25, "alt", gif);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Selected and hover borders use --kiosk-accent with a fixed fallback, while the selection
        /// shadow and add-tile hover tint use a fixed rgba colour; the spinner turns once every 0.8
        /// s.
        /// </summary>
        private const string Styles = """
<style>
    .gif-lib-grid {
        display: grid;
        grid-template-columns: repeat(auto-fill, minmax(120px, 1fr));
        gap: 12px;
    }

    .gif-lib-item {
        position: relative;
        cursor: pointer;
        aspect-ratio: 1;
        background: #F4F3EF;
        border-radius: 12px;
        border: 2px solid transparent;
        display: flex;
        align-items: center;
        justify-content: center;
        overflow: hidden;
        transition: all 0.15s;
    }

    .gif-lib-item:hover {
        background: #ECEAE4;
        transform: translateY(-2px);
    }

    .gif-lib-item.selected {
        border-color: var(--kiosk-accent, #EA580C);
        box-shadow: 0 0 0 3px rgba(234, 88, 12, 0.15);
    }

    .gif-lib-add {
        border: 2px dashed #D1D5DB;
        background: #FAFAFA;
    }

    .gif-lib-add:hover {
        border-color: var(--kiosk-accent, #EA580C);
        background: rgba(234, 88, 12, 0.04);
    }

    .gif-custom-badge {
        position: absolute;
        top: 6px;
        right: 6px;
        background: var(--kiosk-accent, #EA580C);
        color: #FFF;
        font-size: 10px;
        font-weight: 700;
        padding: 2px 6px;
        border-radius: 6px;
    }

    .gif-upload-spinner {
        width: 24px;
        height: 24px;
        border: 2.5px solid #E5E7EB;
        border-top-color: var(--kiosk-accent, #EA580C);
        border-radius: 50%;
        animation: gif-spin 0.8s linear infinite;
    }

    @keyframes gif-spin {
        to { transform: rotate(360deg); }
    }

    .gif-lib-item img {
        max-width: 100%;
        max-height: 100%;
        object-fit: contain;
    }
</style>
""";
    }
}
