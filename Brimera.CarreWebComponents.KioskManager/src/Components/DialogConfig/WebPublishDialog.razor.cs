/*
 * Runs a Blazor dialog that queues local files for web publication, uploads them through delegates
 * on KioskConfigStateService, lists and deletes files already on the server, and keeps the welcome
 * URL in step with whether an HTML page is published. Files come in two ways: the InputFile
 * picker, whose IBrowserFile references go into _fileRefs, and JavaScript drag-and-drop, whose
 * base64 payloads go into _droppedFileData. The view model holds only BlobData entries, with the
 * size in ExtraI1, so PublishFiles finds each file's bytes again by name. The server list is
 * cached in static fields for five minutes and shared by every instance. OnInitialized must create
 * the DotNetObjectReference before OnAfterRenderAsync hands it to JavaScript, and Dispose undoes
 * both that reference and the event subscription.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brimera.CarreWebComponents.KioskManager.KioskManager;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig;

/// <summary>
/// Renders its markup by hand in BuildRenderTree, and implements IDisposable so it can detach from
/// the view model and release the JavaScript callback handle.
/// </summary>
public class WebPublishDialog : ComponentBase, IDisposable
{
    /// <summary>
    /// Holds the queued uploads, the server file list, the loading and uploading flags and the
    /// title texts; when no model is passed in, a fresh empty one is used.
    /// </summary>
    [Parameter] public WebPublishDialogModel ViewModel { get; set; } = new WebPublishDialogModel();

    /// <summary>
    /// Injected by the framework, so it is only non-null from OnInitialized onwards; the null!
    /// initialisers exist only to satisfy nullable analysis.
    /// </summary>
    [Inject] private WebPublishJsInterop JsInterop { get; set; } = null!;
    /// <summary>
    /// Exposes nullable delegates (list, delete, save, base URL, config save); each feature of the
    /// dialog silently turns off when its delegate is null.
    /// </summary>
    [Inject] private KioskConfigStateService ConfigService { get; set; } = null!;
    [Inject] private BlazorDialogService DialogService { get; set; } = null!;

    /// <summary>
    /// Set and cleared only by the JavaScript drag callbacks and OnDrop; it adds the drag-over CSS
    /// class to the drop zone.
    /// </summary>
    private bool _isDragging;
    /// <summary>
    /// Per-file rejection messages from the last picker selection or drop; each new selection or
    /// drop clears it first, so only the latest batch's errors are shown.
    /// </summary>
    private readonly List<string> _validationErrors = new();
    private bool _showInfo;
    /// <summary>
    /// A null value hides the error line; publish and delete failures set it, and only the start of
    /// PublishFiles resets it.
    /// </summary>
    private string? _uploadError;

    // Cache statique partagé entre toutes les réouvertures du dialog (survit au re-câblage des callbacks)
    private static List<BlobDataLine>? s_cachedFiles;
    /// <summary>
    /// Compared with DateTime.UtcNow; MinValue makes the very first check count as expired.
    /// </summary>
    private static DateTime s_cacheAt = DateTime.MinValue;
    /// <summary>
    /// A list fetched at minute 0 is reused until minute 5, after which the next load calls the
    /// server again.
    /// </summary>
    private static readonly TimeSpan s_cacheTtl = TimeSpan.FromMinutes(5);
    /// <summary>
    /// Case-insensitive keys, so "Logo.PNG" and "logo.png" share one entry and a later selection of
    /// the same name replaces the earlier reference.
    /// </summary>
    private readonly Dictionary<string, IBrowserFile> _fileRefs = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Base64 payloads of dropped files, keyed the same case-insensitive way; PublishFiles decodes
    /// them.
    /// </summary>
    private readonly Dictionary<string, string> _droppedFileData = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Created in OnInitialized, given to JavaScript on first render so it can call the JSInvokable
    /// methods, and disposed in Dispose.
    /// </summary>
    private DotNetObjectReference<WebPublishDialog>? _dotNetRef;

    /// <summary>
    /// Shape of each entry JavaScript passes to OnDrop; Data holds the file content as base64 text,
    /// and entries without it are skipped.
    /// </summary>
    public class FileDropItem
    {
        public string Name { get; set; } = "";
        public long Size { get; set; }
        public string? Data { get; set; }
    }

    // ── Rendu ────────────────────────────────────────────────────────────────
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers must stay fixed per source position, so that Blazor's diff can match
        // elements across renders; new markup needs new numbers, not reused ones.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dlg-overlay");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dlg-box");
        builder.AddAttribute(4, "style", "max-width:580px;");

        // En-tête
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "dlg-header");

        builder.OpenElement(7, "button");
        builder.AddAttribute(8, "type", "button");
        builder.AddAttribute(9, "class", "dlg-close-btn");
        // Closing goes through the view model's GoBackward rather than any state in this
        // component.
        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.GoBackward()));
        builder.AddAttribute(11, "title", "Fermer");
        builder.AddMarkupContent(12, "<svg viewBox=\"0 0 24 24\" width=\"24\" height=\"24\" fill=\"currentColor\"><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"></path></svg>");
        builder.CloseElement();
        builder.AddMarkupContent(13, "\r\n            ");

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "dlg-header-center");
        builder.AddMarkupContent(16, "<span class=\"dlg-kicker\">Publication Web</span>\r\n                ");
        builder.OpenElement(17, "h2");
        builder.AddAttribute(18, "class", "dlg-title");
        builder.AddContent(19, ViewModel.Title);
        builder.CloseElement();
        builder.AddMarkupContent(20, "\r\n                ");
        builder.OpenElement(21, "p");
        builder.AddAttribute(22, "class", "dlg-subtitle");
        builder.AddContent(23, ViewModel.Subtitle);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(24, "\r\n            ");

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "style", "display:flex;gap:2px;align-items:center;");
        builder.OpenElement(27, "button");
        builder.AddAttribute(28, "type", "button");
        builder.AddAttribute(29, "class", "dlg-close-btn");
        // The info button turns blue while the help panel is open.
        builder.AddAttribute(30, "style", _showInfo ? "color:#3b82f6;" : "");
        builder.AddAttribute(31, "title", "Aide — types autorisés, limites, vidéo");
        // Toggles the help panel; the event callback re-renders the component automatically after
        // the lambda runs.
        builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _showInfo = !_showInfo; }));
        builder.AddMarkupContent(33, "<svg viewBox=\"0 0 24 24\" width=\"22\" height=\"22\" fill=\"currentColor\"><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-6h2v6zm0-8h-2V7h2v2z\"></path></svg>");
        builder.CloseElement();
        // The delete-all button appears only when there is something on the server and a delete
        // delegate is configured.
        if (ViewModel.ServerFiles.Count > 0 && ConfigService.DeleteWebPublishFileAsync != null)
        {
            builder.OpenElement(34, "button");
            builder.AddAttribute(35, "type", "button");
            builder.AddAttribute(36, "class", "dlg-close-btn");
            builder.AddAttribute(37, "style", "color:#ef4444;");
            builder.AddAttribute(38, "title", "Tout supprimer du serveur");
            builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteAllServerFilesAsync));
            builder.AddMarkupContent(40, "<svg viewBox=\"0 0 24 24\" width=\"22\" height=\"22\" fill=\"currentColor\"><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"></path></svg>");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(41, "\r\n\r\n        ");

        // Corps
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "dlg-body");
        if (_showInfo)
        {
            // The limits listed here are display text only; of them, this file checks just the 20
            // MB total, in PublishFiles, with per-file rules left to
            // WebPublishDialogModel.ValidateFile.
            builder.AddMarkupContent(44, "<div style=\"background:#f8fafc;border:1px solid #e2e8f0;border-radius:8px;padding:12px 14px;font-size:12px;color:#334155;line-height:1.6;\"><div style=\"font-weight:600;margin-bottom:6px;color:#1e293b;\">Fichiers autorisés</div>\r\n                    <div style=\"display:grid;grid-template-columns:auto 1fr;gap:2px 10px;margin-bottom:10px;\"><span style=\"color:#64748b;\">HTML</span><span>1 seul fichier .html — max 500 Ko</span>\r\n                        <span style=\"color:#64748b;\">CSS / JS / JSON</span><span>max 500 Ko chacun</span>\r\n                        <span style=\"color:#64748b;\">Images</span><span>JPG, PNG, GIF, WebP, SVG — max 3 Mo</span>\r\n                        <span style=\"color:#64748b;\">Quota total</span><span>20 Mo par dossier</span></div>\r\n                    <div style=\"font-weight:600;margin-bottom:4px;color:#1e293b;\">Vidéo (MP4…) — hébergement externe</div>\r\n                    <div style=\"color:#475569;margin-bottom:6px;\">Les vidéos ne sont pas stockées ici. Hébergez-les sur <strong>Dropbox</strong> :</div>\r\n                    <ol style=\"margin:0;padding-left:16px;color:#475569;\"><li>Uploadez la vidéo sur Dropbox → <em>Partager</em> → <em>Copier le lien</em></li>\r\n                        <li>Dans l'URL obtenue, remplacez <code style=\"background:#e2e8f0;padding:1px 4px;border-radius:3px;\">?dl=0</code> par <code style=\"background:#e2e8f0;padding:1px 4px;border-radius:3px;\">?raw=1</code></li>\r\n                        <li>Dans votre HTML : <code style=\"background:#e2e8f0;padding:1px 4px;border-radius:3px;\">&lt;video autoplay muted loop src=\"URL\"&gt;&lt;/video&gt;</code></li></ol></div>");
        }

        // Carte : fichiers à envoyer
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "dlg-card");
        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "class", "cfg-label");
        builder.AddMarkupContent(49, "\r\n                    Fichiers à envoyer\r\n");
        // Colour thresholds in binary megabytes: 16 MiB is above 15 MiB but not above 20 MiB, so
        // it shows amber, while 21 MiB shows red.
        long totalBytes = ViewModel.CombinedTotalBytes;
        string sizeColor = totalBytes > 20L * 1024 * 1024 ? "#ef4444"
            : totalBytes > 15L * 1024 * 1024 ? "#f59e0b"
            : "var(--color-text-secondary)";
        builder.OpenElement(50, "span");
        builder.AddAttribute(51, "style", "font-weight:400;color:" + sizeColor + ";margin-left:8px;font-size:12px;");
        builder.AddContent(52, ViewModel.CombinedTotalSize);
        builder.AddMarkupContent(53, " / 20 Mo\r\n                    ");
        builder.CloseElement();
        if (ViewModel.HasFiles)
        {
            builder.OpenElement(54, "button");
            builder.AddAttribute(55, "type", "button");
            builder.AddAttribute(56, "class", "img-dlg-btn img-dlg-btn--secondary");
            builder.AddAttribute(57, "style", "margin-left:auto;padding:4px 10px;font-size:12px;");
            builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                // Empties the queue and the error list; the stored file references and dropped
                // data are left as they are.
                ViewModel.ClearAllFiles();
                _validationErrors.Clear();
            }));
            builder.AddMarkupContent(59, "\r\n                            Tout supprimer\r\n                        ");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(60, "\r\n\r\n                ");

        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "id", "drop-zone");
        // The id "drop-zone" is the element the JavaScript side binds its drag events to.
        builder.AddAttribute(63, "class", "drop-zone " + (_isDragging ? "drag-over" : ""));
        if (ViewModel.HasFiles)
        {
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "web-files-list");
            foreach (var file in ViewModel.UploadedFiles)
            {
                // Compares the last path segment of each server code with the queued name,
                // case-sensitively: server code "site/index.html" marks a queued "index.html" as
                // an update with the badge.
                bool isUpdate = ViewModel.ServerFiles.Any(s => Path.GetFileName(s.Code) == file.Name);
                builder.OpenElement(66, "div");
                builder.AddAttribute(67, "class", "web-file-row");
                builder.OpenElement(68, "span");
                builder.AddAttribute(69, "class", "web-file-name");
                builder.AddAttribute(70, "title", file.Name);
                builder.AddContent(71, file.Name);
                builder.CloseElement();
                if (isUpdate)
                    builder.AddMarkupContent(72, "<span style=\"font-size:11px;color:#f59e0b;padding:1px 6px;background:#fef3c7;border-radius:4px;\">màj</span>");
                builder.OpenElement(73, "span");
                builder.AddAttribute(74, "class", "web-file-size");
                // A queued entry with no size recorded displays as 0.
                builder.AddContent(75, WebPublishDialogModel.FormatSize(file.ExtraI1.GetValueOrDefault()));
                builder.CloseElement();
                builder.AddMarkupContent(76, "\r\n                                    ");
                builder.OpenElement(77, "button");
                builder.AddAttribute(78, "type", "button");
                builder.AddAttribute(79, "class", "web-file-remove");
                // The foreach variable is a fresh variable on each pass, so each remove button
                // removes its own row.
                builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.RemoveFile(file)));
                builder.AddAttribute(81, "title", "Supprimer");
                builder.AddMarkupContent(82, "✕");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "drop-zone-empty");
            // The spinner only replaces the empty-state text when nothing is queued; a non-empty
            // queue hides the loading state.
            if (ViewModel.IsLoadingServerFiles)
            {
                builder.AddMarkupContent(85, "<div class=\"upload-spinner\" style=\"width:36px;height:36px;\"></div>\r\n                                ");
                builder.AddMarkupContent(86, "<span class=\"drop-zone-text\">Chargement des fichiers...</span>");
            }
            else
            {
                builder.AddMarkupContent(87, "<svg viewBox=\"0 0 24 24\" width=\"40\" height=\"40\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"1.5\"><path d=\"M7 16a4 4 0 01-.88-7.903A5 5 0 1115.9 6L16 6a5 5 0 011 9.9M15 13l-3-3m0 0l-3 3m3-3v12\"></path></svg>\r\n                                ");
                builder.AddMarkupContent(88, "<span class=\"drop-zone-text\">Déposez fichiers ou dossiers ici</span>");
            }
            builder.CloseElement();
        }
        builder.CloseElement();

        if (_validationErrors.Count > 0)
        {
            builder.OpenElement(89, "div");
            builder.AddAttribute(90, "style", "display:flex;flex-direction:column;gap:3px;margin-top:4px;");
            foreach (var error in _validationErrors)
            {
                builder.OpenElement(91, "span");
                builder.AddAttribute(92, "style", "font-size:12px;color:#ef4444;");
                builder.AddMarkupContent(93, "⚠ ");
                builder.AddContent(94, error);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        builder.OpenElement(95, "label");
        builder.AddAttribute(96, "class", "web-publish-btn web-publish-btn--select");
        builder.AddAttribute(97, "style", "cursor:pointer;position:relative;overflow:hidden;margin-top:8px;width:100%;justify-content:center;");
        builder.AddMarkupContent(98, "<svg viewBox=\"0 0 24 24\" width=\"16\" height=\"16\" fill=\"currentColor\" style=\"flex-shrink:0;\"><path d=\"M9 13h6m-3-3v6m5 5H7a2 2 0 01-2-2V5a2 2 0 012-2h5.586a1 1 0 01.707.293l5.414 5.414a1 1 0 01.293.707V19a2 2 0 01-2 2z\"></path></svg>\r\n                    Sélectionner des fichiers\r\n                    ");
        // The InputFile is stretched transparently over the whole label, so clicking anywhere on
        // the label opens the picker.
        builder.OpenComponent<InputFile>(99);
        builder.AddComponentParameter(100, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, HandleFileSelected));
        builder.AddComponentParameter(101, "multiple", true);
        builder.AddComponentParameter(102, "style", "position:absolute;inset:0;opacity:0;cursor:pointer;");
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Carte : fichiers déjà sur le serveur
        if (ViewModel.ServerFiles.Count > 0)
        {
            builder.OpenElement(103, "div");
            builder.AddAttribute(104, "class", "dlg-card");
            builder.OpenElement(105, "div");
            builder.AddAttribute(106, "class", "cfg-label");
            builder.AddMarkupContent(107, "\r\n                        Déjà sur le serveur\r\n");
            // The server total is shown only when it is positive.
            if (ViewModel.ServerTotalBytes > 0)
            {
                builder.OpenElement(108, "span");
                builder.AddAttribute(109, "style", "font-weight:400;color:var(--color-text-secondary);margin-left:8px;font-size:12px;");
                builder.AddContent(110, WebPublishDialogModel.FormatSize(ViewModel.ServerTotalBytes));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(111, "\r\n                    ");
            builder.OpenElement(112, "div");
            builder.AddAttribute(113, "class", "web-files-list");
            foreach (var serverFile in ViewModel.ServerFiles)
            {
                // Shows the last segment of the code, falling back to Name and then to an empty
                // string when both are null.
                string displayName = Path.GetFileName(serverFile.Code ?? serverFile.Name ?? "");
                // Copied into a local so each row's delete lambda keeps its own code; an empty
                // code makes DeleteServerFileAsync return without doing anything.
                string fileCode = serverFile.Code ?? "";
                builder.OpenElement(114, "div");
                builder.AddAttribute(115, "class", "web-file-row");
                builder.OpenElement(116, "span");
                builder.AddAttribute(117, "class", "web-file-name");
                builder.AddAttribute(118, "title", serverFile.Code);
                builder.AddContent(119, displayName);
                builder.CloseElement();
                builder.AddMarkupContent(120, "\r\n                                ");
                builder.OpenElement(121, "span");
                builder.AddAttribute(122, "style", "font-size:11px;color:var(--color-text-secondary);");
                // Day, month, two-digit year, then hours and minutes on a 24-hour clock.
                builder.AddContent(123, serverFile.xModifiedDate.ToString("dd/MM/yy HH:mm"));
                builder.CloseElement();
                if (ConfigService.DeleteWebPublishFileAsync != null)
                {
                    builder.OpenElement(124, "button");
                    builder.AddAttribute(125, "type", "button");
                    builder.AddAttribute(126, "class", "web-file-remove");
                    builder.AddAttribute(127, "style", "color:#ef4444;");
                    builder.AddAttribute(128, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteServerFileAsync(fileCode)));
                    builder.AddAttribute(129, "title", "Supprimer du serveur");
                    builder.AddMarkupContent(130, "✕");
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        // Carte : publication
        builder.OpenElement(131, "div");
        builder.AddAttribute(132, "class", "dlg-card");
        builder.AddAttribute(133, "style", "display:flex;flex-direction:column;gap:8px;");
        builder.OpenElement(134, "button");
        builder.AddAttribute(135, "type", "button");
        builder.AddAttribute(136, "class", "web-publish-btn web-publish-btn--publish");
        // Disabled with an empty queue or during an upload, so the button cannot start a second
        // publish while one is running.
        builder.AddAttribute(137, "disabled", !ViewModel.HasFiles || ViewModel.IsUploading);
        builder.AddAttribute(138, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PublishFiles));
        if (ViewModel.IsUploading)
        {
            builder.AddMarkupContent(139, "<div class=\"upload-spinner\" style=\"width:14px;height:14px;\"></div>\r\n                        ");
            builder.AddMarkupContent(140, "<span>Publication en cours...</span>");
        }
        else
        {
            builder.AddMarkupContent(141, "<svg viewBox=\"0 0 24 24\" width=\"16\" height=\"16\" fill=\"currentColor\"><path d=\"M7 16a4 4 0 01-.88-7.903A5 5 0 1115.9 6L16 6a5 5 0 011 9.9M15 13l-3-3m0 0l-3 3m3-3v12\"></path></svg>\r\n                        ");
            builder.AddMarkupContent(142, "<span>Publier sur le serveur</span>");
        }
        builder.CloseElement();
        if (_uploadError != null)
        {
            builder.OpenElement(143, "span");
            builder.AddAttribute(144, "style", "color:var(--color-error,#d32f2f);font-size:13px;");
            builder.AddContent(145, _uploadError);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Runs before the first render, so the DotNetObjectReference and the subscription exist by the
    /// time OnAfterRenderAsync needs them.
    /// </summary>
    protected override void OnInitialized()
    {
        _dotNetRef = DotNetObjectReference.Create(this);
        // Re-renders whenever the model reports queue changes; Dispose removes this handler.
        ViewModel.OnFilesChanged += StateHasChanged;
        // Cache valide → liste affichée dès le premier rendu, sinon indicateur de chargement
        if (ConfigService.GetWebPublishFilesAsync != null)
        {
            // Uses the same freshness test as LoadServerFilesAsync, so a fresh cache shows the
            // list on the first render and an expired one shows the spinner instead of an empty
            // zone.
            if (s_cachedFiles != null && (DateTime.UtcNow - s_cacheAt) < s_cacheTtl)
                ViewModel.ServerFiles = s_cachedFiles;
            else
                ViewModel.IsLoadingServerFiles = true;
        }
    }

    /// <summary>
    /// Work that needs the rendered drop zone and JavaScript runs only once, after the first
    /// render.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender) return;
        // JavaScript is set up before the server list is fetched; a failure here is not caught and
        // ends the method before loading starts.
        await JsInterop.InitWebPublishDialog(_dotNetRef!);
        // A failed load is only logged; LoadServerFilesAsync's finally block has already cleared
        // the spinner.
        try { await LoadServerFilesAsync(); }
        catch (Exception ex) { Console.Error.WriteLine("[WebPublishDialog] Erreur chargement: " + ex.Message); }
    }

    // ── Chargement liste serveur ─────────────────────────────────────────────
    private async Task LoadServerFilesAsync(bool forceRefresh = false)
    {
        // Without a list delegate the server list stays empty and the loading flag is never set.
        if (ConfigService.GetWebPublishFilesAsync == null) return;

        // Cache hit → affichage instantané sans appel serveur
        if (!forceRefresh && s_cachedFiles != null && (DateTime.UtcNow - s_cacheAt) < s_cacheTtl)
        {
            // A cache hit returns without a server call; the view model and the static cache then
            // share the same list instance.
            ViewModel.ServerFiles = s_cachedFiles;
            ViewModel.IsLoadingServerFiles = false;
            StateHasChanged();
            return;
        }

        // Shows the spinner and re-renders before the await, so it is visible while the request
        // runs.
        ViewModel.IsLoadingServerFiles = true;
        StateHasChanged();

        try
        {
            var files = await ConfigService.GetWebPublishFilesAsync();
            // Copies the result into a new list that becomes both the cache and the displayed
            // list, and stamps the cache time.
            s_cachedFiles = files.ToList();
            s_cacheAt = DateTime.UtcNow;

            ViewModel.ServerFiles = s_cachedFiles;
        }
        finally
        {
            // Clears the spinner even when the fetch throws; the exception still propagates to the
            // caller.
            ViewModel.IsLoadingServerFiles = false;
            StateHasChanged();
        }
    }

    // ── Suppression fichiers serveur ─────────────────────────────────────────
    private async Task DeleteServerFileAsync(string blobCode)
    {
        // Skips silently when deletion is not configured or the row has no code.
        if (ConfigService.DeleteWebPublishFileAsync == null || string.IsNullOrEmpty(blobCode)) return;
        // On failure the error is shown and the method returns before refreshing, so the list
        // still shows the file.
        try { await ConfigService.DeleteWebPublishFileAsync(blobCode); }
        catch (Exception ex) { _uploadError = $"Erreur suppression : {ex.Message}"; StateHasChanged(); return; }
        // Dropping the cache keeps other instances and later reopenings from reusing the old list
        // even if the reload below fails.
        InvalidateCache();
        // Reload errors are swallowed; the previous list then remains and is what the HTML check
        // below inspects.
        try { await LoadServerFilesAsync(forceRefresh: true); } catch { /* rechargement silencieux */ }
        // Runs after the reload so the check sees the list as it is after the deletion.
        await ClearUrlIfNoHtmlRemainsAsync();
    }

    private async Task DeleteAllServerFilesAsync()
    {
        if (ConfigService.DeleteWebPublishFileAsync == null) return;
        try
        {
            // Works on a snapshot, because the reload that follows replaces ViewModel.ServerFiles.
            var files = ViewModel.ServerFiles.ToList();
            // Deletes one by one; the first failure stops the loop, leaves earlier deletions done
            // and skips the refresh.
            foreach (var f in files)
                if (!string.IsNullOrEmpty(f.Code))
                    await ConfigService.DeleteWebPublishFileAsync(f.Code);
        }
        catch (Exception ex) { _uploadError = $"Erreur suppression : {ex.Message}"; StateHasChanged(); return; }
        InvalidateCache();
        try { await LoadServerFilesAsync(forceRefresh: true); } catch { /* rechargement silencieux */ }
        await ClearUrlIfNoHtmlRemainsAsync();
    }

    /// <summary>
    /// Nulling the list is enough for a miss, since every cache check requires a non-null list;
    /// s_cacheAt is left alone.
    /// </summary>
    private static void InvalidateCache() => s_cachedFiles = null;

    /// <summary>
    /// Clears the welcome URL once no .html or .htm file (any letter case) remains on the server,
    /// so the welcome page does not point at a removed page.
    /// </summary>
    private async Task ClearUrlIfNoHtmlRemainsAsync()
    {
        bool hasHtml = ViewModel.ServerFiles.Any(f =>
            f.Code?.EndsWith(".html", StringComparison.OrdinalIgnoreCase) == true ||
            f.Code?.EndsWith(".htm",  StringComparison.OrdinalIgnoreCase) == true);
        if (!hasHtml)
        {
            var welcome = ConfigService.AppearanceConfig?.Welcome;
            // Saves only when there was a URL to clear, so repeated deletions do not trigger extra
            // saves.
            if (welcome != null && !string.IsNullOrEmpty(welcome.UrlCarreConnect))
            {
                welcome.UrlCarreConnect = string.Empty;
                if (ConfigService.SaveConfig != null) await ConfigService.SaveConfig();
            }
        }
    }

    /// <summary>
    /// Validates a picker selection file by file, keeps references to the accepted ones and queues
    /// them; rejected files only add messages.
    /// </summary>
    private void HandleFileSelected(InputFileChangeEventArgs e)
    {
        _validationErrors.Clear();
        // Selecting more than 10 files shows a message and adds none of them.
        if (e.FileCount > 10)
        {
            _validationErrors.Add("10 fichiers maximum par sélection.");
            return;
        }
        // GetMultipleFiles throws when more files than its maximum are selected, which the count
        // check above prevents.
        var files = e.GetMultipleFiles(10);
        var accepted = new List<IBrowserFile>();
        // Inclure fichiers existants (serveur + déjà dans la queue) pour validation quota + doublon
        var existingNames = new List<BlobData>(ViewModel.UploadedFiles);
        foreach (var srv in ViewModel.ServerFiles)
            existingNames.Add(new BlobData { Name = Path.GetFileName(srv.Code ?? string.Empty) });

        foreach (var file in files)
        {
            var (valid, error) = WebPublishDialogModel.ValidateFile(file.Name, file.Size, existingNames);
            // Each accepted file is added to the list so later files in the same batch are checked
            // against it; the checked cast throws OverflowException for sizes above int.MaxValue
            // (about 2 GiB).
            if (valid) { accepted.Add(file); existingNames.Add(new BlobData { Name = file.Name, ExtraI1 = checked((int)file.Size) }); }
            else _validationErrors.Add(error!);
        }

        // References are kept because the bytes are only read at publish time, looked up by name.
        foreach (var f in accepted) _fileRefs[f.Name] = f;
        // No explicit StateHasChanged is needed here: the picker's event callback re-renders after
        // the handler.
        ViewModel.AddFiles(accepted.Select(f => new BlobData { Name = f.Name, ExtraI1 = checked((int)f.Size) }));
    }

    /// <summary>
    /// Uploads the queue in order, sets the welcome URL, refreshes the server list and clears the
    /// queue; any exception keeps the queue so the user can retry.
    /// </summary>
    private async Task PublishFiles()
    {
        _uploadError = null;

        // 20 × 1024 × 1024 = 20,971,520 bytes, the same limit behind the red colour threshold.
        const long maxTotalSizeBytes = 20L * 1024 * 1024;
        if (ViewModel.CombinedTotalBytes > maxTotalSizeBytes)
        {
            _uploadError = $"Quota dépassé : {ViewModel.CombinedTotalSize} / {WebPublishDialogModel.FormatSize(maxTotalSizeBytes)} max.";
            return;
        }

        // Turns on the uploading state, which disables the publish button and swaps in the spinner
        // until the finally block turns it off.
        ViewModel.SetUploading(true);
        try
        {
            foreach (var file in ViewModel.UploadedFiles)
            {
                byte[]? bytes = null;

                // Fichiers parcourus via le <input> : lire le flux
                if (_fileRefs.TryGetValue(file.Name, out var browserFile))
                {
                    using var ms = new MemoryStream();
                    // OpenReadStream throws for files larger than 50 MiB, which the catch below
                    // turns into the error message.
                    await browserFile.OpenReadStream(maxAllowedSize: 50 * 1024 * 1024).CopyToAsync(ms);
                    bytes = ms.ToArray();
                }
                // Fichiers glissés-déposés : décoder les données base64 conservées lors du drop
                else if (_droppedFileData.TryGetValue(file.Name, out var base64))
                {
                    // Throws FormatException when the stored text is not valid base64.
                    bytes = Convert.FromBase64String(base64);
                }

                // A file with no stored bytes, or a missing SiteKey or save delegate, is skipped
                // without any error.
                if (bytes != null && ConfigService.SaveWebPublishAsync != null && ViewModel.SiteKey != null)
                    await ConfigService.SaveWebPublishAsync(ViewModel.SiteKey, bytes, file.Name);
            }

            // Auto-renseigner l'URL : fichier HTML en priorité, dossier en repli
            var baseUrl = ConfigService.GetWebPublishBaseUrl?.Invoke();
            if (!string.IsNullOrEmpty(baseUrl))
            {
                // Takes the first .html or .htm file in queue order.
                var htmlFile = ViewModel.UploadedFiles.FirstOrDefault(f =>
                    f.Name.EndsWith(".html", StringComparison.OrdinalIgnoreCase) ||
                    f.Name.EndsWith(".htm",  StringComparison.OrdinalIgnoreCase));
                // Concatenates with no separator: base "X/" and file "index.html" give
                // "X/index.html"; with no HTML file the folder URL itself is used.
                string publishUrl = htmlFile != null ? baseUrl + htmlFile.Name : baseUrl;
                var welcome = ConfigService.AppearanceConfig?.Welcome;
                if (welcome != null) welcome.UrlCarreConnect = publishUrl;
                // Saves the config even when there is no welcome section to update.
                if (ConfigService.SaveConfig != null) await ConfigService.SaveConfig();
            }

            InvalidateCache();
            // Unlike the delete paths, a reload failure here is not swallowed; it reaches the
            // catch below, which skips the queue clearing.
            await LoadServerFilesAsync(forceRefresh: true);
            // The queue and the stored file data are cleared only after everything above
            // succeeded.
            ViewModel.ClearAllFiles();
            _fileRefs.Clear();
            _droppedFileData.Clear();
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("[WebPublishDialog] Erreur publication: " + ex.Message);
            _uploadError = $"Erreur : {ex.Message}";
        }
        finally
        {
            // Always re-enables the publish button and re-renders, on success as well as failure.
            ViewModel.SetUploading(false);
            StateHasChanged();
        }
    }

    /// <summary>
    /// Called from JavaScript through _dotNetRef; that call is not a Blazor event, so it must ask
    /// for a re-render itself.
    /// </summary>
    [JSInvokable]
    public void OnDragEnter()  { _isDragging = true;  StateHasChanged(); }

    [JSInvokable]
    public void OnDragLeave()  { _isDragging = false; StateHasChanged(); }

    /// <summary>
    /// Receives dropped files from JavaScript, validates them against the queue, stores their
    /// base64 data and queues the accepted ones.
    /// </summary>
    [JSInvokable]
    public void OnDrop(FileDropItem[] items)
    {
        _isDragging = false;
        _validationErrors.Clear();
        var accepted = new List<FileDropItem>();
        // Only queued files are included here, not server files, and no per-drop file count limit
        // is applied.
        var existingNames = new List<BlobData>(ViewModel.UploadedFiles);

        foreach (var item in items)
        {
            if (string.IsNullOrEmpty(item.Data)) continue;  // dossier ignoré (data: null)
            bool valid;
            string? error;
            (valid, error) = WebPublishDialogModel.ValidateFile(item.Name, item.Size, existingNames);
            if (valid)
            {
                accepted.Add(item);
                // Accepted items join the list so later items in the same drop are validated
                // against them.
                existingNames.Add(new BlobData { Name = item.Name, ExtraI1 = (int)item.Size });
            }
            else _validationErrors.Add(error!);
        }

        // Conserver les données des fichiers pour la publication
        foreach (var f in accepted)
            _droppedFileData[f.Name] = f.Data!;

        ViewModel.AddFiles(accepted.Select(i => new BlobData { Name = i.Name, ExtraI1 = (int)i.Size }));
        // An explicit re-render is required because the call comes from JavaScript.
        StateHasChanged();
    }

    public void Dispose()
    {
        // Unsubscribing keeps the view model from re-rendering this instance after it is disposed.
        ViewModel.OnFilesChanged -= StateHasChanged;
        // Releases the handle JavaScript uses to call back into this instance.
        _dotNetRef?.Dispose();
    }
}
