/*
 * Shows a modal catalogue of kiosk templates, lets the user filter them by tags, browse their
 * preview images and apply one after a confirmation. OnInitializedAsync reads the catalogue
 * through ConfigService, then starts a background preview download that runs alongside rendering.
 * Each finished download fills _Urls and triggers a re-render. BuildRenderTree reads _Templates,
 * _SelectedTags, _Shown and _Urls to draw every card, so user actions only need to change those
 * fields. Applying goes through a confirmation dialog, runs the template application in the
 * background and closes this dialog at once through OnClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid
{
    /// <summary>
    /// The render tree is built by hand, with all view state kept in private fields; the component
    /// re-renders after each event callback and after each finished preview download.
    /// </summary>
    public class KioskTemplatesDialog : ComponentBase, IDisposable
    {
        /// <summary>
        /// Supplies the catalogue, preview and apply delegates, any of which may be null, and
        /// receives LastError when applying fails.
        /// </summary>
        [Inject] private KioskConfigStateService ConfigService { get; set; }
        [Inject] private BlazorDialogService DialogService { get; set; }

        /// <summary>
        /// Raised by the close button, by a click on the overlay and right after an apply is
        /// started.
        /// </summary>
        [Parameter] public EventCallback OnClose { get; set; }

        /// <summary>
        /// Stays null until OnInitializedAsync has finished reading the catalogue, which the render
        /// uses to show the loading message. After that it is never null, and an empty list stands
        /// for no templates or a failed read.
        /// </summary>
        private IReadOnlyList<KioskTemplateInfo> _Templates;
        /// <summary>
        /// Shown above the content when set; only a failed catalogue read sets it.
        /// </summary>
        private string _Error;
        /// <summary>
        /// Disposal only raises this flag, which the preview workers check, so downloads still in
        /// flight end without writing results or rendering.
        /// </summary>
        private bool _Disposed = false;

        // Éviter de télécharger des dizaines de captures d'un coup.
        private const int MaxParallelLoads = 4;

        /// <summary>
        /// Index of the preview shown large, keyed by template id; a missing entry means the first
        /// preview.
        /// </summary>
        private readonly Dictionary<string, int> _Shown = new Dictionary<string, int>();
        /// <summary>
        /// Preview URL per "id/file" key. A missing key means not loaded yet, and an empty string
        /// means the download failed; the render turns these into "Chargement..." and "Aperçu
        /// indisponible".
        /// </summary>
        private readonly Dictionary<string, string> _Urls = new Dictionary<string, string>();
        /// <summary>
        /// Case-insensitive, so "Café" and "café" select the same templates.
        /// </summary>
        private readonly HashSet<string> _SelectedTags = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// Every tag used by at least one template, listed once under case-insensitive comparison;
        /// empty while the catalogue is not loaded.
        /// </summary>
        private IReadOnlyList<string> AllTags => _Templates?.SelectMany(t => t.Tags ?? Array.Empty<string>()).Distinct(StringComparer.CurrentCultureIgnoreCase).ToList() ?? new List<string>();

        /// <summary>
        /// A template passes only if it carries every selected tag, so each added tag narrows the
        /// list. With no tag selected, All is true and every template passes. With any tag
        /// selected, a template whose Tags is null is dropped. Example: selecting "hotel" and
        /// "night" keeps a template tagged [Hotel, Night, Lobby] but drops one tagged [Hotel].
        /// </summary>
        private IEnumerable<KioskTemplateInfo> Filtered => _Templates?.Where(t => _SelectedTags.All(tag => t.Tags?.Contains(tag, StringComparer.CurrentCultureIgnoreCase) == true)) ?? Array.Empty<KioskTemplateInfo>();

        private void ToggleTag(string tag)
        {
            // Remove returns false when the tag was not selected, so one call both removes a
            // selected tag and adds an unselected one.
            if (!_SelectedTags.Remove(tag))
            {
                _SelectedTags.Add(tag);
            }
        }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // ListTemplates is a delegate that may be absent; in that case the catalogue is
                // treated as empty instead of failing.
                _Templates = ConfigService.ListTemplates == null ? Array.Empty<KioskTemplateInfo>() : await ConfigService.ListTemplates();
            }
            catch (Exception exc)
            {
                // An InvalidOperationException message is shown to the user as it is, and any
                // other failure is replaced by a generic message. Either way, the empty list ends
                // the loading state.
                _Error = exc is InvalidOperationException ? exc.Message : "Impossible de lire le catalogue des modèles.";
                _Templates = Array.Empty<KioskTemplateInfo>();
            }

            if (_Templates.Count > 0)
            {
                // Not awaited, so the cards render right away and previews appear one by one.
                _ = LoadPreviewsAsync(_Templates);
            }
        }

        public void Dispose()
        {
            // Read by WorkAsync before each dequeue and by LoadAsync after each download.
            _Disposed = true;
        }

        // L'aperçu principal de chaque modèle d'abord, puis les autres,
        // sans saturer le réseau pour autant.
        private async Task LoadPreviewsAsync(IEnumerable<KioskTemplateInfo> templates)
        {
            // Materialised once so the two passes below enumerate the same templates.
            var all = templates.ToList();
            // The queue order puts each template's first preview before any second or later one.
            // Example: A with [a1, a2] and B with [b1] gives a1, b1, a2, so every card gets its
            // main image before thumbnails load. Templates without previews add nothing.
            var queue = new Queue<(string Id, string File)>(
                all.Where(t => t.Previews.Count > 0).Select(t => (t.Id, t.Previews[0])).Concat(
                    all.SelectMany(t => t.Previews.Skip(1).Select(p => (t.Id, p))))
            );

            // Starts MaxParallelLoads workers that share one queue, so at most four downloads are
            // pending at a time. The task completes once the queue is drained or the component is
            // disposed.
            await Task.WhenAll(Enumerable.Range(0, MaxParallelLoads).Select(_ => WorkAsync(queue)));
        }

        private async Task WorkAsync(Queue<(string Id, string File)> queue)
        {
            // The disposed check comes first, so a disposed component stops taking new items; a
            // download already started still finishes inside LoadAsync.
            while (!_Disposed && queue.TryDequeue(out var next))
            {
                await LoadAsync(next.Id, next.File);
            }
        }

        /// <summary>
        /// Backs the "Réessayer" button of a card whose main preview failed.
        /// </summary>
        private Task RetryAsync(KioskTemplateInfo template)
        {
            // Removing the keys, including the empty strings left by failures, puts the card back
            // into its loading state until new results arrive.
            foreach (var file in template.Previews)
            {
                _Urls.Remove(template.Id + "/" + file);
            }

            // Runs a fresh set of workers over this template's previews only.
            return LoadPreviewsAsync(new[] { template });
        }

        /// <summary>
        /// Downloads one preview, stores its URL under "id/file", then asks for a re-render.
        /// </summary>
        private async Task LoadAsync(string id, string file)
        {
            // With no preview delegate nothing is stored, so the cards keep showing their loading
            // text.
            if (ConfigService.LoadTemplatePreview == null)
            {
                return;
            }

            string url;
            try
            {
                url = await ConfigService.LoadTemplatePreview(id, file);
            }
            catch
            {
                // Any failure is recorded as an empty string, which the render shows as an
                // unavailable preview with a retry button.
                url = string.Empty;
            }

            // The component may have been disposed during the await; in that case nothing is
            // written or rendered.
            if (_Disposed)
            {
                return;
            }

            _Urls[id + "/" + file] = url;
            // StateHasChanged goes through InvokeAsync because this method runs from the preview
            // workers and not from an event handler of the component.
            await InvokeAsync(StateHasChanged);
        }

        private string? Preview(KioskTemplateInfo template, int index)
        {
            // Returns null when the index is past the preview list or the preview is not loaded
            // yet. Otherwise it returns the stored URL, which is empty after a failure. Example:
            // with Previews [p0, p1] and only p0 loaded, index 0 gives p0's URL while indexes 1
            // and 2 give null.
            return index < template.Previews.Count && _Urls.TryGetValue(template.Id + "/" + template.Previews[index], out var url) ? url : null;
        }

        private void Show(string id, int index)
        {
            // Setting the index is enough here, because the event callback that calls this method
            // re-renders the card with the chosen preview.
            _Shown[id] = index;
        }

        private void Confirm(KioskTemplateInfo template)
        {
            // Asks for confirmation first, since applying replaces the kiosk's configuration,
            // images and waiting page.
            DialogService.ShowDialog(
                new MessageDialogModel(
                    "Appliquer un modèle",
                    "Le modèle « " + template.Name + " » va remplacer la configuration, les images et la page d'attente de cette borne. Pensez à exporter la borne actuelle avant de continuer.",
                    null,
                    "Annuler",
                    "Appliquer",
                    ok =>
                    {
                        // Only an explicit true applies the template; a cancel or any other answer
                        // leaves the kiosk unchanged.
                        if (ok == true)
                        {
                            Apply(template.Id);
                        }
                    },
                    true
                )
            );
        }

        private void Apply(string id)
        {
            // Read once into a local so the background task uses the same delegate that was
            // checked for null.
            var apply = ConfigService.ApplyTemplate;
            if (apply == null)
            {
                return;
            }

            // Runs detached from this dialog, which closes just below, so a failure is reported
            // through ConfigService.LastError instead of through this component.
            _ = Task.Run(async () =>
            {
                try
                {
                    await apply(id);
                }
                catch (Exception exc)
                {
                    ConfigService.LastError = "Erreur lors de l'application du modèle : " + exc.Message;
                }
            });
            // The dialog may therefore be gone before the application completes.
            OnClose.InvokeAsync(); // ne pas attendre la fin de l'application avant de fermer
        }

        private Task Close()
        {
            // Returned so that the event callback awaits the parent's handler.
            return OnClose.InvokeAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "assistant-overlay");
            // A click on the overlay around the dialog closes it.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "assistant-dialog");
            builder.AddAttribute(5, "style", "max-width:1100px;width:96vw;");
            // Stops clicks inside the dialog from reaching the overlay, which would otherwise
            // close it.
            builder.AddEventStopPropagationAttribute(6, "onclick", true);

            // En-tête
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "assistant-header");
            builder.AddMarkupContent(9, "<div class=\"assistant-header-icon\" style=\"color:#7C3AED;background:rgba(124,58,237,0.1);\"><svg viewBox=\"0 0 24 24\" width=\"22\" height=\"22\" fill=\"currentColor\"><path d=\"M4 4h7v7H4zm9 0h7v7h-7zM4 13h7v7H4zm9 0h7v7h-7z\"></path></svg></div>\r\n            ");
            builder.AddMarkupContent(10, "<div><div class=\"assistant-title\" style=\"font-weight:700;\">Modèles de borne</div>\r\n                <div style=\"font-size:12px;color:#6B7280;\">Appliquer un modèle remplace la configuration, les images et la page d'attente de cette borne.</div></div>\r\n            ");
            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "type", "button");
            builder.AddAttribute(13, "class", "assistant-close");
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            builder.AddMarkupContent(15, "<svg viewBox=\"0 0 24 24\" width=\"20\" height=\"20\" fill=\"currentColor\"><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"></path></svg>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(16, "\r\n\r\n        ");

            // Contenu
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "assistant-content");
            builder.AddAttribute(19, "style", "padding:16px;gap:14px;background:#FAFAF8;max-height:72vh;overflow-y:auto;");

            // When the read failed, this appears together with the empty-catalogue message below.
            if (_Error != null)
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "style", "width:100%;padding:8px 12px;border-radius:8px;background:#FEF2F2;color:#B91C1C;font-size:12px;white-space:pre-line;word-break:break-word;");
                builder.AddContent(22, _Error);
                builder.CloseElement();
            }

            // Null only before OnInitializedAsync has assigned the catalogue.
            if (_Templates == null)
            {
                builder.AddMarkupContent(23, "<div style=\"padding:24px;text-align:center;color:#6B7280;\">Chargement des modèles...</div>");
            }
            else if (_Templates.Count == 0)
            {
                builder.AddMarkupContent(24, "<div style=\"padding:24px;text-align:center;color:#6B7280;\">Aucun modèle disponible.</div>");
            }
            else
            {
                // Computed once here because AllTags rebuilds its list on every read.
                var tags = AllTags;
                if (tags.Count > 0)
                {
                    builder.OpenElement(25, "div");
                    builder.AddAttribute(26, "style", "display:flex;flex-wrap:wrap;gap:6px;width:100%;");

                    builder.OpenElement(27, "button");
                    builder.AddAttribute(28, "type", "button");
                    // "Tous" is highlighted when no tag is selected, which is also when every
                    // template is shown.
                    builder.AddAttribute(29, "class", "chip chip--sm " + (_SelectedTags.Count == 0 ? "chip--active" : ""));
                    // Clearing the selection lets every template through Filtered.
                    builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _SelectedTags.Clear()));
                    builder.AddContent(31, "Tous");
                    builder.CloseElement();

                    foreach (var tag in tags)
                    {
                        builder.OpenElement(32, "button");
                        builder.AddAttribute(33, "type", "button");
                        builder.AddAttribute(34, "class", "chip chip--sm " + (_SelectedTags.Contains(tag) ? "chip--active" : ""));
                        // tag is the foreach variable, which C# scopes per iteration, so each chip
                        // toggles its own tag.
                        builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleTag(tag)));
                        builder.AddContent(36, tag);
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                }

                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "style", "display:grid;grid-template-columns:repeat(auto-fill,minmax(300px,1fr));gap:14px;width:100%;");

                foreach (var template in Filtered)
                {
                    // Index of this card's large preview; it stays 0 unless a thumbnail was
                    // clicked.
                    int shown = _Shown.GetValueOrDefault(template.Id, 0);

                    builder.OpenElement(39, "div");
                    builder.AddAttribute(40, "style", "background:#FFFFFF;border:1.5px solid #E5E7EB;border-radius:14px;overflow:hidden;display:flex;flex-direction:column;");

                    // Aperçu principal
                    builder.OpenElement(41, "div");
                    builder.AddAttribute(42, "style", "width:100%;height:380px;background:#F3F4F6;display:flex;flex-direction:column;gap:8px;align-items:center;justify-content:center;");

                    var mainUrl = Preview(template, shown);
                    // Three cases follow. A non-empty URL shows the image. An empty URL (failed
                    // download) or a template with no previews shows the name with "Aperçu
                    // indisponible". A null URL on a template with previews means it is still
                    // loading.
                    if (!string.IsNullOrEmpty(mainUrl))
                    {
                        builder.OpenElement(43, "img");
                        builder.AddAttribute(44, "src", mainUrl);
                        builder.AddAttribute(45, "alt", template.Name);
                        builder.AddAttribute(46, "loading", "lazy");
                        builder.AddAttribute(47, "decoding", "async");
                        builder.AddAttribute(48, "style", "width:100%;height:100%;object-fit:contain;color:#6B7280;font-size:12px;");
                        builder.CloseElement();
                    }
                    else if (mainUrl != null || template.Previews.Count == 0)
                    {
                        builder.OpenElement(49, "div");
                        builder.AddAttribute(50, "style", "font-weight:700;font-size:15px;color:#4B5563;");
                        builder.AddContent(51, template.Name);
                        builder.CloseElement();
                        builder.AddMarkupContent(52, "\r\n                                    ");
                        builder.AddMarkupContent(53, "<span style=\"color:#6B7280;font-size:12px;\">Aperçu indisponible</span>");

                        if (template.Previews.Count > 0)
                        {
                            builder.OpenElement(54, "button");
                            builder.AddAttribute(55, "type", "button");
                            builder.AddAttribute(56, "class", "chip chip--sm");
                            // Retry is offered only when there are previews to fetch again.
                            builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RetryAsync(template)));
                            builder.AddMarkupContent(58, "Réessayer");
                            builder.CloseElement();
                        }
                    }
                    else
                    {
                        // Reached when mainUrl is null and the template has previews, so the
                        // download is still queued or running.
                        builder.AddMarkupContent(59, "<span style=\"color:#9CA3AF;font-size:12px;\">Chargement...</span>");
                    }

                    builder.CloseElement();

                    // Vignettes des autres aperçus
                    if (template.Previews.Count > 1)
                    {
                        // The strip appears only with two or more previews and lists all of them,
                        // the first included, so the user can return to it.
                        builder.OpenElement(60, "div");
                        builder.AddAttribute(61, "style", "display:flex;gap:6px;padding:8px;background:#F3F4F6;overflow-x:auto;");

                        for (int i = 0; i < template.Previews.Count; i++)
                        {
                            // Copied into a local so each click handler keeps its own index and
                            // not the loop variable's final value.
                            int index = i;
                            builder.OpenElement(62, "button");
                            builder.AddAttribute(63, "type", "button");
                            builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Show(template.Id, index)));
                            // The selected thumbnail gets a coloured border and the others a
                            // transparent border of the same width, so all thumbnails keep the
                            // same size.
                            builder.AddAttribute(65, "style", "flex:0 0 auto;width:40px;height:70px;padding:0;border-radius:6px;overflow:hidden;background:#E5E7EB;border:2px solid " + (index == shown ? "#7C3AED" : "transparent") + ";cursor:pointer;");

                            // A thumbnail with no loaded URL, or whose download failed, stays an
                            // empty grey button.
                            var thumbUrl = Preview(template, index);
                            if (!string.IsNullOrEmpty(thumbUrl))
                            {
                                builder.OpenElement(66, "img");
                                builder.AddAttribute(67, "src", thumbUrl);
                                builder.AddAttribute(68, "alt");
                                builder.AddAttribute(69, "style", "width:100%;height:100%;object-fit:cover;");
                                builder.CloseElement();
                            }

                            builder.CloseElement();
                        }

                        builder.CloseElement();
                    }

                    // Nom, description et étiquettes
                    builder.OpenElement(70, "div");
                    builder.AddAttribute(71, "style", "padding:12px 14px;display:flex;flex-direction:column;gap:4px;");
                    builder.OpenElement(72, "div");
                    builder.AddAttribute(73, "style", "font-weight:700;font-size:15px;color:#111827;");
                    builder.AddContent(74, template.Name);
                    builder.CloseElement();
                    builder.AddMarkupContent(75, "\r\n                                ");
                    builder.OpenElement(76, "div");
                    builder.AddAttribute(77, "style", "font-size:12px;color:#6B7280;line-height:1.4;");
                    builder.AddContent(78, template.Description);
                    builder.CloseElement();

                    // Tags may be null, so the row is skipped in that case as well as when the
                    // list is empty.
                    if (template.Tags != null && template.Tags.Count > 0)
                    {
                        builder.OpenElement(79, "div");
                        builder.AddAttribute(80, "style", "display:flex;flex-wrap:wrap;gap:4px;margin-top:4px;");
                        foreach (var tag in template.Tags)
                        {
                            builder.OpenElement(81, "span");
                            builder.AddAttribute(82, "style", "font-size:11px;color:#4B5563;background:#F3F4F6;border:1px solid #E5E7EB;border-radius:999px;padding:1px 8px;");
                            builder.AddContent(83, tag);
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                    builder.AddMarkupContent(84, "\r\n                            ");

                    // Bouton d'application
                    builder.OpenElement(85, "div");
                    builder.AddAttribute(86, "style", "padding:0 14px 14px;margin-top:auto;");
                    builder.OpenElement(87, "button");
                    builder.AddAttribute(88, "type", "button");
                    builder.AddAttribute(89, "class", "assistant-btn assistant-btn--apply");
                    builder.AddAttribute(90, "style", "width:100%;justify-content:center;");
                    // Applying always goes through Confirm; no click applies a template directly.
                    builder.AddAttribute(91, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Confirm(template)));
                    builder.AddMarkupContent(92, "\r\n                                    Appliquer ce modèle\r\n                                ");
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
