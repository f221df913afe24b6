using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using MudBlazor.Utilities;
using Size = MudBlazor.Size;

namespace Brimera.CarreWebComponents.BackOffice.Products.Images;

/// <summary>
/// <para>
/// La banque d'images des produits : le clavier et le catalogue, une page chacun.
/// </para>
/// <para>
/// Chaque ligne montre une miniature, un nom, un code et une description ; un clic ouvre la fiche de l'image.
/// </para>
/// <para>
/// Les zones d'envoi sont des composants <c>MudFileUpload</c> masqués : « ajouter des images » ouvre le sélecteur de fichiers du système, « prendre des photos »
/// ouvre l'appareil photo du téléphone. Les images sont ensuite rognées et rangées dans les cases par un lot en tâche de fond.
/// </para>
/// </summary>
[Route("/products/images/keyboard")]
[Route("/products/images/catalog")]
[Authorize]
public class ImageLibrary : ComponentBase, IDisposable
{
    [Inject]
    private ISnackbar Snackbar
    {
        get;
        set;
    }

    [Inject]
    private IDialogService DialogService
    {
        get;
        set;
    }

    [Inject]
    private NavigationOrchestratorService Navigation
    {
        get;
        set;
    }

    [Inject]
    private NavigationManager NavigationManager
    {
        get;
        set;
    }

    [Inject]
    private ImageJobService Jobs
    {
        get;
        set;
    }

    [Inject]
    private BlobDataApiService BlobDataApiService
    {
        get;
        set;
    }

    [Inject]
    private BackOfficeFeatures Features
    {
        get;
        set;
    }

    [Inject]
    private IStringLocalizer<ProductsText> L
    {
        get;
        set;
    }

    [Inject]
    private EstablishmentCurrency Currency
    {
        get;
        set;
    }

    #region FIELDS

    /// <summary>
    /// Taille maximale, en octets, d'un fichier envoyé. Une photo de téléphone passe largement sous la limite.
    /// </summary>
    private const long MaxUploadBytes = 20 * 1024 * 1024;

    /// <summary>
    /// Côté, en pixels, du carré produit quand aucune taille n'est proposée. L'image sort à cette taille, quelle que soit la source.
    /// </summary>
    private const int DefaultCropSize = 800;

    /// <summary>
    /// Les boutons d'envoi. Ils restent masqués : l'ouverture passe par le menu d'options de l'en-tête.
    /// </summary>
    private MudFileUpload<IReadOnlyList<IBrowserFile>>? _FilesUpload;
    private MudFileUpload<IReadOnlyList<IBrowserFile>>? _PhotoUpload;

    /// <summary>
    /// Le lot en cours (l'envoi arrive en tâche de fond), auquel l'écran est abonné.
    /// </summary>
    private ImageJobState? _Job;

    /// <summary>
    /// Les lignes de la table, dans l'ordre des codes — c'est l'ordre des cases du clavier. Une case vide reste une ligne de la table : elle apparaît libre, à remplir par
    /// un envoi.
    /// </summary>
    private List<BlobDataLine> _Lines = new();

    /// <summary>
    /// Les miniatures, codées en Data URI, rangées par code de ligne. Une ligne sans entrée n'a pas encore été chargée (ou son image a disparu) et affiche un espace réservé.
    /// </summary>
    private readonly Dictionary<string, string> _Images = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Mot-clé du filtre, appliqué sur place au nom et à la description des lignes.
    /// </summary>
    private string _Keyword;

    private bool _Loading = true;

    /// <summary>
    /// Les images viennent tout juste de se charger.
    /// </summary>
    private bool _ThumbnailsLoaded;

    /// <summary>
    /// L'interrupteur est à « tous les produits » : on montre aussi les cases vides.
    /// </summary>
    private bool _ShowFree;

    /// <summary>
    /// La tâche du chargement des vignettes.
    /// </summary>
    private Task _ThumbnailsTask = Task.CompletedTask;

    /// <summary>
    /// Le message du dernier chargement raté, <c>null</c> si le chargement a réussi. Sans lui l'écran affichait « Aucune image » sur une liste que personne n'avait pu lire.
    /// </summary>
    private string _LoadError;

    /// <summary>
    /// Côté, en pixels, d'une miniature.
    /// </summary>
    private const int ThumbSize = 40;

    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

    private const string CameraIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><circle cx=\"12\" cy=\"12\" r=\"3.2\"/><path d=\"M9 2L7.17 4H4c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2h-3.17L15 2H9zm3 15c-2.76 0-5-2.24-5-5s2.24-5 5-5 5 2.24 5 5-2.24 5-5 5z\"/>";

    private const string AddImagesIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 7v2.99s-1.99.01-2 0V7h-3s.01-1.99 0-2h3V2h2v3h3v2h-3zm-3 4V8h-3V5H5c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2v-8h-3zM5 19l3-4 2 3 3-4 4 5H5z\"/>";

    private const string RetryIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";

    private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

    private const string NoImageIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m0-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm-4.86 8.86l-3 3.87L9 13.14 6 17h12l-3.86-5.14z\"/>";

    #endregion

    #region PROPERTIES

    /// <summary>
    /// Vrai sur la page du catalogue : la route se lit dans l'adresse.
    /// </summary>
    private bool IsCatalog => NavigationManager.Uri.Contains("/catalog", StringComparison.OrdinalIgnoreCase);

    private string Category => IsCatalog ? "ProductNormal" : "ProductMin";

    /// <summary>
    /// Le titre de la page. Une seule page : c'est la route qui dit si c'est le clavier ou le catalogue.
    /// </summary>
    private string Title => IsCatalog ? L["CatalogImages"] : L["KeyboardImages"];

    /// <summary>
    /// Une case est libre si son image n'existe pas (pas d'entrée dans <see cref="_Images"/>). Tant que les images ne sont pas chargées, aucune case n'est libre.
    /// </summary>
    private bool IsFree(BlobDataLine line) => _ThumbnailsLoaded && !_Images.ContainsKey(line.Code);

    /// <summary>
    /// Les cases libres, dans l'ordre des cases.
    /// </summary>
    private List<string> FreeCodes =>
        _Lines.Where(l => IsFree(l) && !string.IsNullOrWhiteSpace(l.Code))
              .Select(l => l.Code)
              .ToList();

    /// <summary>
    /// Les lignes affichées : les cases pleines. Les cases vides se consultent via l'interrupteur « afficher les produits libres », comme la recherche — un simple filtre de lecture.
    /// </summary>
    private List<BlobDataLine> Filtered
    {
        get
        {
            // Without a keyword and with the switch off, only filled slots are kept; a search or
            // the switch both return every line, including free ones, so a search also finds empty
            // slots.
            List<BlobDataLine> lines = _ShowFree || !string.IsNullOrEmpty(_Keyword)
                                           ? _Lines
                                           : _Lines.Where(l => !IsFree(l)).ToList();

            if (!string.IsNullOrEmpty(_Keyword))
            {
                // Name and description are matched with the current culture, ignoring case; a null
                // name or description simply does not match. The code is not searched.
                lines = lines.Where(l => (l.Name?.Contains(_Keyword, StringComparison.CurrentCultureIgnoreCase) ?? false)
                                      || (l.Description?.Contains(_Keyword, StringComparison.CurrentCultureIgnoreCase) ?? false))
                             .ToList();
            }

            return lines;
        }
    }

    #endregion

    #region LOAD

    /// <summary>
    /// S'abonne à un lot déjà en cours, charge les lignes et les miniatures, puis affiche le rapport d'un lot terminé pendant l'absence.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Jobs are kept per category, so the keyboard and the catalogue pages each see only their
        // own job.
        ImageJobState? running = Jobs.GetJob(Category);

        if (running is not null)
        {
            Watch(running);
        }

        await LoadAsync();

        //  Le rapport n'est montré que lorsqu'aucun lot du même catalogue n'est encore en cours : il resterait rangé sinon.
        if (_Job is null)
        {
            await ShowReportAsync();
        }
    }

    /// <summary>
    /// Charge les lignes, puis les miniatures : l'écran montre d'abord les cases, les images arrivent ensuite.
    /// </summary>
    private async Task LoadAsync()
    {
        // Every load starts from scratch: the error, the loaded flag and the thumbnails are reset,
        // so a retry or a reload after an edit never shows stale images.
        _Loading = true;
        _LoadError = null;
        _ThumbnailsLoaded = false;
        _Images.Clear();

        ApiResult<BlobDataLineResult> result = await BlobDataApiService.SearchBlobDataApiAsync(new BlobDataFilter { Category = Category });

        _Loading = false;

        //  404 : aucune image n'a encore ete creee pour cette categorie. C'est la situation normale d'un etablissement qui demarre, pas une panne — la page s'ouvre comme s'il
        //  n'y avait rien, et l'utilisateur cree simplement ses images. Toute autre erreur (reseau, serveur) reste une panne visible.
        if (!result.IsSuccess && ApiMessages.ForDisplay(result.ErrorMessage) != "404")
        {
            _LoadError = ApiMessages.ForDisplay(result.ErrorMessage);
            return;
        }

        // Lines are sorted by code, ignoring case, because slot order is code order; FreeCodes and
        // the targets of a job inherit this order. A missing list becomes an empty one.
        _Lines = (result.Data?.BlobDataLines ?? []).OrderBy(l => l.Code, StringComparer.OrdinalIgnoreCase).ToList();

        // The rows are drawn before the thumbnails arrive, each showing a skeleton until its image
        // lands in _Images.
        StateHasChanged();

        // The task is kept so that imports can await it: free slots are only known once _Images is
        // complete.
        _ThumbnailsTask = LoadThumbnailsAsync();
        await _ThumbnailsTask;
    }

    /// <summary>
    /// Charge les miniatures par rafales, chaque rafale montrée dès son arrivée.
    /// </summary>
    private async Task LoadThumbnailsAsync()
    {
        // The callback goes through InvokeAsync because batches may complete off the renderer's
        // context; failure is null when every batch loaded.
        string failure = await BlobThumbnails.LoadAsync(BlobDataApiService, Category, _Lines, _Images, () => InvokeAsync(StateHasChanged));

        // Set even when a batch failed, so slots left without an image now count as free.
        _ThumbnailsLoaded = true;

        //  L'échec d'une rafale laisse ses cases sans image : l'utilisateur doit le savoir au lieu de voir des cases vides sans explication.
        if (failure is not null)
        {
            Snackbar.Add($"{L["Error"]} : {failure}", Severity.Error);
        }
    }

    #endregion

    #region EDIT

    /// <summary>
    /// Ouvre l'image dans son propre dialogue. Sans effet sur une case que le lot remplit en ce moment : l'image serait réécrite sous les soins du lot.
    /// </summary>
    private async Task Edit(BlobDataLine line)
    {
        // A slot targeted by the running job cannot be edited: the job would overwrite whatever
        // the dialog saved.
        if (_Job?.Targets(line.Code) == true)
        {
            Snackbar.Add(L["SlotBeingProcessed"], Severity.Info);
            return;
        }

        bool changed = await BlobDataFormDialog.OpenAsync(DialogService, line);

        if (changed)
        {
            // Any change reloads lines and thumbnails, since the slot may have gained or lost its
            // image.
            await LoadAsync();
        }
    }

    #endregion

    #region IMPORT

    /// <summary>
    /// Lit les fichiers choisis pour la zone. Les fichiers trop lourds ou illisibles sont éliminés un par un ; la zone se vide dès qu'une lecture a lieu.
    /// </summary>
    private async Task<List<ImageJobSource>?> ReadAsync(IReadOnlyList<IBrowserFile>? files)
    {
        // No file, or an empty selection, yields null and the caller stops without a dialog.
        if (files is not { Count: > 0 })
        {
            return null;
        }

        List<ImageJobSource> sources = new();

        foreach (IBrowserFile file in files.OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase))  //  Ordre par nom : le premier fichier de chaque lot tombe dans la première case libre du clavier.
        {
            try
            {
                using MemoryStream memory = new();
                // A file larger than MaxUploadBytes makes the read stream throw; the catch below
                // takes only IOException, and a failed file is reported and skipped while the
                // others carry on.
                await using Stream stream = file.OpenReadStream(MaxUploadBytes);
                await stream.CopyToAsync(memory);

                sources.Add(new ImageJobSource(file.Name, memory.ToArray()));
            }
            catch (IOException exception)
            {
                Snackbar.Add($"{file.Name} : {exception.Message}", Severity.Warning);
            }
        }

        // Both upload zones are cleared once reading is done, so choosing the same files again
        // raises FilesChanged again.
        if (_FilesUpload is not null)
        {
            await _FilesUpload.ClearAsync();
        }

        if (_PhotoUpload is not null)
        {
            await _PhotoUpload.ClearAsync();
        }

        // Null when every file failed, so the callers stop as they do for an empty selection.
        return sources.Count > 0 ? sources : null;
    }

    /// <summary>
    /// « Ajouter des images » : les cases libres sont remplies dans l'ordre des cases.
    /// </summary>
    private async Task ImportFiles(IReadOnlyList<IBrowserFile>? files)
    {
        List<ImageJobSource>? sources = await ReadAsync(files);

        if (sources is null)
        {
            return;
        }

        (string cropMode, int cropSize)? crop = await AskCropAsync(L["CropImagesTitle"], allowNoCrop: true);

        if (crop is null)
        {
            return;
        }

        bool? describe = await AskDescribeAsync(sources.Count);

        if (describe is null)
        {
            return;
        }

        // Targets are resolved last, after both questions, because choosing slots to replace may
        // open its own dialog.
        List<string>? targets = await ResolveTargetsAsync(sources.Count);

        // Null or empty means no slot could be found, or the user cancelled the replacement
        // choice.
        if (targets is not { Count: > 0 })
        {
            return;
        }

        await StartAsync(sources, targets, crop.Value.cropMode, crop.Value.cropSize, describe.Value);
    }

    /// <summary>
    /// « Prendre des photos » : les photos remplissent les cases libres ; sans case libre, la banque est déclarée pleine avant toute lecture. Les dialogues de rognage et
    /// de description prennent le relais une fois les photos connues.
    /// </summary>
    private async Task ImportPhotos(IReadOnlyList<IBrowserFile>? files)
    {
        //  _Images doit être complet : tant que les miniatures arrivent, aucune case n'est libre.
        await _ThumbnailsTask;

        List<string> free = FreeCodes;

        if (free.Count == 0)
        {
            await DialogService.ShowMessageBoxAsync(L["LibraryFullTitle"], L["LibraryFullMessage"], yesText: L["Valid"]);
            return;
        }

        List<ImageJobSource>? sources = await ReadAsync(files);

        if (sources is null)
        {
            return;
        }

        (string cropMode, int cropSize)? crop = await AskCropAsync(L["CropPhotosTitle"], allowNoCrop: false);

        if (crop is null)
        {
            return;
        }

        bool? describe = await AskDescribeAsync(sources.Count);

        if (describe is null)
        {
            return;
        }

        // All free codes are passed even if there are fewer photos; StartAsync counts min(sources,
        // targets) as processed, so surplus photos are reported as dropped.
        await StartAsync(sources, free, crop.Value.cropMode, crop.Value.cropSize, describe.Value);
    }

    /// <summary>
    /// Le mode de rognage et sa taille, détaillés pour que le choix soit comparable sans lire d'aide. <c>null</c> annule ; le mode est <c>null</c> pour « sans rognage » (les images
    /// gardent leurs dimensions). La taille ne s'applique pas à « sans rognage ».
    /// </summary>
    private async Task<(string? cropMode, int cropSize)?> AskCropAsync(string title, bool allowNoCrop)
    {
        List<ChoiceDialog.Choice> modes = new();

        if (allowNoCrop)
        {
            // The empty string value stands for "no crop"; it is told apart from a cancelled
            // dialog, whose value is null.
            modes.Add(new ChoiceDialog.Choice(L["NoCrop"], string.Empty, Description: L["NoCropDescription"]));
        }

        modes.Add(new ChoiceDialog.Choice($"{L["CropCenter"]} ({L["Recommended"]})", "center", Description: L["CropCenterDescription"]));
        modes.Add(new ChoiceDialog.Choice(L["CropSmart"], "smart", Description: L["CropSmartDescription"]));

        // Default choice 1 points to the centre crop marked as recommended, also when the no-crop
        // option is absent.
        ChoiceDialog.Choice mode = await ChoiceDialog.AskAsync(DialogService, title, modes, 1, L["ChooseCropMode"]);

        if (mode?.Value is null)
        {
            return null;
        }

        // "No crop" returns a null mode; the size is then only a placeholder that is not applied.
        if (mode.Value.Length == 0)
        {
            return (null, DefaultCropSize);
        }

        //  Le rognage intelligent ne propose pas de taille : il sort à la taille recommandée.
        if (mode.Value != "center")
        {
            return (mode.Value, DefaultCropSize);
        }

        List<ChoiceDialog.Choice> sizes = new()
        {
            new ChoiceDialog.Choice("400 × 400 px", "400"),
            new ChoiceDialog.Choice($"800 × 800 px ({L["Recommended"]})", "800"),
            new ChoiceDialog.Choice("1 200 × 1 200 px", "1200")
        };

        // Default choice 2 is the 800 × 800 entry, the recommended one.
        ChoiceDialog.Choice size = await ChoiceDialog.AskAsync(DialogService, L["CropSize"], sizes, 2);

        if (size?.Value is null)
        {
            return null;
        }

        // The values are the fixed strings of the list above, so parsing cannot fail.
        return (mode.Value, int.Parse(size.Value));
    }

    /// <summary>
    /// La proposition de légendes, faite seulement quand une IA est installée.
    /// </summary>
    private Task<bool?> AskDescribeAsync(int count)
    {
        // Without AI, the answer is "no" without asking, never null, so the import goes on.
        return Features.AiEnabled
                   ? DialogService.ShowMessageBoxAsync(L["DescribeWithAiTitle"],
                                                       L["DescribeWithAiQuestion", count],
                                                       yesText: L["Yes"],
                                                       noText: L["No"])
                   : Task.FromResult<bool?>(false);
    }

    /// <summary>
    /// Les codes des cases à remplir, dans l'ordre des cases.
    /// </summary>
    private async Task<List<string>?> ResolveTargetsAsync(int imageCount)
    {
        //  Un premier envoi lancé juste après l'ouverture verrait la table avant que les miniatures soient là.
        await _ThumbnailsTask;

        List<string> free = FreeCodes;

        // Enough free slots: the first ones in slot order are used, e.g. 5 free and 3 images give
        // the first 3 free codes.
        if (free.Count >= imageCount)
        {
            return free.Take(imageCount).ToList();
        }

        // Only filled slots with a code can be offered for replacement.
        List<BlobDataLine> filled = _Lines.Where(l => _Images.ContainsKey(l.Code) && !string.IsNullOrWhiteSpace(l.Code)).ToList();

        if (filled.Count == 0)
        {
            Snackbar.Add(L["NoSlotAvailable"], Severity.Warning);
            return null;
        }

        // Slots still needed beyond the free ones, e.g. 7 images and 4 free slots give 3.
        int missing = imageCount - free.Count;

        List<ChoiceDialog.Choice> slots = new();
        slots.AddRange(filled.Select(
                           l => new ChoiceDialog.Choice(string.IsNullOrWhiteSpace(l.Name) ? l.Code : $"{l.Name} · {l.Code}",
                                                        l.Code,
                                                        _Images.GetValueOrDefault(l.Code))));

        List<ChoiceDialog.Choice> chosen = await ChoiceDialog.AskManyAsync(DialogService, L["ChooseSlotsToReplace"], slots, 1, L["ChooseSlotsToReplaceMessage", missing]);

        if (chosen is not { Count: > 0 })
        {
            return null;
        }

        List<string> codes = new();
        codes.AddRange(free);
        // Free slots come first, then at most `missing` chosen slots in the order they were
        // chosen; picking fewer leaves some images without a slot.
        codes.AddRange(chosen.Select(c => c.Value).OfType<string>().Take(missing));

        return codes;
    }

    private async Task StartAsync(List<ImageJobSource> sources, List<string> targets, string? cropMode, int cropSize, bool describe)
    {
        ImageJobRequest request = new()
        {
            Category = Category,
            Sources = sources,
            TargetCodes = targets,
            CropMode = cropMode,
            CropSize = cropSize,
            Describe = describe
        };

        // Start refuses a second job in the same category; the user is told and nothing is
        // watched.
        if (!Jobs.Start(request))
        {
            Snackbar.Add(L["JobAlreadyRunning"], Severity.Warning);
            return;
        }

        ImageJobState? job = Jobs.GetJob(Category);

        if (job is not null)
        {
            Watch(job);
        }

        // Images beyond the number of targets are not processed, e.g. 10 sources and 8 targets
        // give 8 processed and 2 dropped.
        int processed = Math.Min(sources.Count, targets.Count);
        int dropped = sources.Count - processed;

        await DialogService.ShowMessageBoxAsync(L["JobStartedTitle"],
                                                L["JobStartedMessage", processed] + (dropped > 0 ? " " + L["JobDroppedImages", dropped] : string.Empty) + " " + L["JobStartedHint"],
                                                yesText: L["Valid"]);
    }

    /// <summary>
    /// S'abonne au lot et affiche sa conclusion quand il se termine pendant que l'écran est ouvert.
    /// </summary>
    private void Watch(ImageJobState job)
    {
        _Job = job;
        job.Changed += OnJobChanged;
    }

    private void OnJobChanged()
    {
        // Job events may come from the background job's thread, so all work is marshalled onto the
        // renderer through InvokeAsync.
        _ = InvokeAsync(async () =>
                        {
                            ImageJobState? job = _Job;

                            // The handler unsubscribes once the job stops, then reloads so the new
                            // images show, and shows the report that the job left behind.
                            if (job is not null && !job.IsRunning)
                            {
                                job.Changed -= OnJobChanged;
                                _Job = null;

                                await LoadAsync();
                                await ShowReportAsync();
                            }

                            StateHasChanged();
                        });
    }

    /// <summary>
    /// Demande confirmation, puis arrête le lot : les images faites et assignées restent.
    /// </summary>
    private async Task CancelJob()
    {
        bool? confirmed = await DialogService.ShowMessageBoxAsync(L["StopJobTitle"], L["StopJobQuestion"], yesText: L["Yes"], noText: L["No"]);

        if (confirmed == true)
        {
            // The job may have ended during the confirmation dialog, hence the null check.
            _Job?.Cancel();
        }
    }

    /// <summary>
    /// L'étape en cours du lot.
    /// </summary>
    private string ProgressText(ImageJobState job)
    {
        // The step shown is one past the finished count, capped at the total, e.g. 3 done of 5
        // shows 4/5, and 5 done of 5 shows 5/5.
        int number = Math.Min(job.Done + 1, job.Total);

        return job.Step switch
               {
                   EImageJobStep.Crop => L["JobCrop", number, job.Total],
                   EImageJobStep.Describe => L["JobDescribe", number, job.Total],
                   EImageJobStep.Assign => L["JobAssign", number, job.Total],
                   _ => L["JobPreparation"]
               };
    }

    /// <summary>
    /// Le détail du dernier lot terminé pendant l'absence : les images refusées doivent se voir et se corriger.
    /// </summary>
    private async Task ShowReportAsync()
    {
        // The report is consumed, so it is shown only once, by whichever page reads it first.
        ImageJobReport? report = Jobs.ConsumeReport(Category);

        if (report is null)
        {
            return;
        }

        List<string> lines = new()
        {
            report.WasCancelled
                ? L["ReportCancelled", report.AssignedCount]
                : L["ReportDone", report.AssignedCount, report.Total]
        };

        foreach (ImageJobOutcome outcome in report.Outcomes)
        {
            List<string> parts = new()
            {
                outcome.Added ? L["OutcomeAdded", outcome.TargetCode] : L["OutcomeNotAdded", outcome.Failure ?? L["ReasonUnknown"]]
            };

            if (outcome.CropFailure is not null)
            {
                parts.Add(L["OutcomeCropFailed", outcome.CropFailure]);
            }

            if (outcome.DescribeFailure is not null)
            {
                parts.Add(L["OutcomeDescribeFailed", outcome.DescribeFailure]);
            }

            lines.Add($"• {outcome.FileName} : {string.Join(" ; ", parts)}");
        }

        // Every line is HTML-encoded before the join, so file names and error texts cannot inject
        // markup; only the <br/> separators are markup.
        await DialogService.ShowMessageBoxAsync(L["ReportTitle"], (MarkupString)string.Join("<br/>", lines.Select(System.Net.WebUtility.HtmlEncode)), yesText: L["Valid"]);
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // Unsubscribing keeps a job that outlives the page from calling back into a disposed
        // component.
        if (_Job is not null)
        {
            _Job.Changed -= OnJobChanged;
        }
    }

    #endregion

    #region RENDER

    /// <summary>
    /// La page : l'en-tête avec ses options, les zones d'envoi masquées, l'avancement du lot, puis la liste des cases.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Title)));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            BuildHeader(content);

            content.OpenElement(30, "div");
            content.AddAttribute(31, "style", "flex: 1 1 0; min-height: 0; overflow-y: auto;");

            BuildUploads(content);
            BuildJobProgress(content);

            if (_Loading)
            {
                content.OpenComponent<MudProgressLinear>(70);
                content.AddComponentParameter(71, "Color", Color.Primary);
                content.AddComponentParameter(72, "Indeterminate", true);
                content.CloseComponent();
            }
            else if (_LoadError is not null)
            {
                BuildLoadError(content);
            }
            else
            {
                BuildList(content);
            }

            content.CloseElement();
        }));
        builder.CloseComponent();

        // The row style is emitted as markup with a fixed sequence number so the CSS is shipped
        // with the page.
        builder.AddMarkupContent(200,
                                 "<style>\r\n"
                               + "    .il-row { height: 56px; border-bottom: 1px solid var(--mud-palette-lines-default); }\r\n"
                               + "    /* Nom et description sur une ligne chacun : une description longue ne déborde pas de la ligne de 56 px. */\r\n"
                               + "    .il-row .mud-typography { overflow: hidden; white-space: nowrap; text-overflow: ellipsis; }\r\n"
                               + "</style>");
    }

    /// <summary>
    /// L'en-tête : le retour à gauche, le menu des envois à droite (fermé pendant un chargement ou un lot).
    /// </summary>
    private void BuildHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(10);
        builder.AddComponentParameter(11, "Title", Title);
        builder.AddComponentParameter(12, "LeftSection", (RenderFragment)(left =>
        {
            left.OpenComponent<HeaderButton>(13);
            left.AddComponentParameter(14, "Icon", BackIcon);
            left.AddComponentParameter(15, "Label", L["Back"].Value);
            left.AddComponentParameter(16, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
            left.CloseComponent();
        }));
        builder.AddComponentParameter(17, "RightSection", (RenderFragment)(right =>
        {
            right.OpenComponent<HeaderMenu>(18);
            right.AddComponentParameter(19, "Label", L["Options"].Value);
            // The menu is closed while loading or while a job runs, so a second job cannot be
            // started from this page.
            right.AddComponentParameter(20, "Disabled", _Loading || _Job is not null);
            right.AddComponentParameter(21, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<HeaderMenuItem>(22);
                menu.AddComponentParameter(23, "Icon", CameraIcon);
                menu.AddComponentParameter(24, "Label", L["TakePhotos"].Value);
                // The upload references are captured during rendering, so the menu items assume
                // the hidden zones have been drawn.
                menu.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create(this, () => _PhotoUpload!.OpenFilePickerAsync()));
                menu.CloseComponent();

                menu.OpenComponent<HeaderMenuItem>(26);
                menu.AddComponentParameter(27, "Icon", AddImagesIcon);
                menu.AddComponentParameter(28, "Label", L["AddMultipleImages"].Value);
                menu.AddComponentParameter(29, "OnClick", EventCallback.Factory.Create(this, () => _FilesUpload!.OpenFilePickerAsync()));
                menu.CloseComponent();
            }));
            right.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Les deux zones d'envoi, sans contenu visible : l'une pour les fichiers, l'autre pour l'appareil photo.
    /// </summary>
    private void BuildUploads(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudFileUpload<IReadOnlyList<IBrowserFile>>>(32);
        builder.AddComponentParameter(33, "FilesChanged", EventCallback.Factory.Create<IReadOnlyList<IBrowserFile>>(this, ImportFiles));
        builder.AddComponentParameter(34, "Accept", "image/*");
        // At most 100 files can be picked in one selection.
        builder.AddComponentParameter(35, "MaximumFileCount", 100);
        // Empty templates keep the upload zones invisible; they are only opened from the header
        // menu.
        builder.AddComponentParameter(36, "CustomContent", (RenderFragment<MudFileUpload<IReadOnlyList<IBrowserFile>>>)(_ => _ => { }));
        builder.AddComponentParameter(37, "SelectedTemplate", (RenderFragment<IReadOnlyList<IBrowserFile>>)(_ => _ => { }));
        builder.AddComponentReferenceCapture(38, value => _FilesUpload = (MudFileUpload<IReadOnlyList<IBrowserFile>>)value);
        builder.CloseComponent();

        builder.OpenComponent<MudFileUpload<IReadOnlyList<IBrowserFile>>>(39);
        builder.AddComponentParameter(40, "FilesChanged", EventCallback.Factory.Create<IReadOnlyList<IBrowserFile>>(this, ImportPhotos));
        builder.AddComponentParameter(41, "Accept", "image/*");
        // Asks mobile browsers to open the rear camera instead of the file picker.
        builder.AddComponentParameter(42, "capture", "environment");
        builder.AddComponentParameter(43, "CustomContent", (RenderFragment<MudFileUpload<IReadOnlyList<IBrowserFile>>>)(_ => _ => { }));
        builder.AddComponentParameter(44, "SelectedTemplate", (RenderFragment<IReadOnlyList<IBrowserFile>>)(_ => _ => { }));
        builder.AddComponentReferenceCapture(45, value => _PhotoUpload = (MudFileUpload<IReadOnlyList<IBrowserFile>>)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// L'avancement du lot en cours et son bouton d'arrêt.
    /// </summary>
    private void BuildJobProgress(RenderTreeBuilder builder)
    {
        ImageJobState? job = _Job;

        if (job is null)
        {
            return;
        }

        builder.OpenComponent<MudAlert>(46);
        builder.AddComponentParameter(47, "Severity", Severity.Info);
        builder.AddComponentParameter(48, "Dense", true);
        builder.AddComponentParameter(49, "Class", "ma-2");
        builder.AddComponentParameter(50, "ContentAlignment", HorizontalAlignment.Left);
        builder.AddComponentParameter(51, "ShowCloseIcon", false);
        builder.AddComponentParameter(52, "ChildContent", (RenderFragment)(alert =>
        {
            alert.OpenElement(53, "div");
            alert.AddAttribute(54, "class", "d-flex align-center");

            alert.OpenComponent<MudProgressCircular>(55);
            alert.AddComponentParameter(56, "Size", Size.Small);
            alert.AddComponentParameter(57, "Indeterminate", true);
            alert.AddComponentParameter(58, "Class", "mr-2");
            alert.CloseComponent();

            alert.OpenElement(59, "span");
            alert.AddAttribute(60, "class", "mr-4");
            alert.AddContent(61, ProgressText(job));
            alert.CloseElement();

            alert.OpenComponent<MudButton>(62);
            alert.AddComponentParameter(63, "Size", Size.Small);
            alert.AddComponentParameter(64, "Variant", Variant.Outlined);
            alert.AddComponentParameter(65, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelJob));
            alert.AddComponentParameter(66, "ChildContent", (RenderFragment)(button => button.AddContent(67, L["StopJob"].Value)));
            alert.CloseComponent();

            alert.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Le point de vente n'a pas répondu : le message et le bouton pour réessayer.
    /// </summary>
    private void BuildLoadError(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(73);
        builder.AddComponentParameter(74, "AlignItems", AlignItems.Center);
        builder.AddComponentParameter(75, "Spacing", 4);
        builder.AddComponentParameter(76, "Class", "pa-8");
        builder.AddComponentParameter(77, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudText>(78);
            stack.AddComponentParameter(79, "Typo", Typo.h6);
            stack.AddComponentParameter(80, "Color", Color.Error);
            stack.AddComponentParameter(81, "ChildContent", (RenderFragment)(text => text.AddContent(82, L["PosUnreachable"].Value)));
            stack.CloseComponent();

            stack.OpenComponent<MudText>(83);
            stack.AddComponentParameter(84, "Typo", Typo.body1);
            stack.AddComponentParameter(85, "ChildContent", (RenderFragment)(text => text.AddContent(86, _LoadError)));
            stack.CloseComponent();

            stack.OpenComponent<MudButton>(87);
            stack.AddComponentParameter(88, "Variant", Variant.Filled);
            stack.AddComponentParameter(89, "Color", Color.Primary);
            stack.AddComponentParameter(90, "StartIcon", RetryIcon);
            stack.AddComponentParameter(91, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
            stack.AddComponentParameter(92, "ChildContent", (RenderFragment)(button => button.AddContent(93, L["Retry"].Value)));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// La barre de recherche, le compte des lignes, l'interrupteur des cases libres, puis les lignes.
    /// </summary>
    private void BuildList(RenderTreeBuilder builder)
    {
        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "d-flex align-center flex-wrap pa-2");

        builder.OpenComponent<MudTextField<string>>(96);
        builder.AddComponentParameter(97, "Label", L["Keyword"].Value);
        builder.AddComponentParameter(98, "Adornment", Adornment.Start);
        builder.AddComponentParameter(99, "AdornmentIcon", SearchIcon);
        builder.AddComponentParameter(100, "Immediate", true);
        builder.AddComponentParameter(101, "Clearable", true);
        builder.AddComponentParameter(102, "Margin", Margin.Dense);
        builder.AddComponentParameter(103, "Variant", Variant.Outlined);
        builder.AddComponentParameter(104, "Class", "mr-4");
        builder.AddComponentParameter(105, "Style", "max-width: 320px;");
        builder.AddComponentParameter(106, "Value", _Keyword);
        builder.AddComponentParameter(107, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Keyword = value));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(108);
        builder.AddComponentParameter(109, "Typo", Typo.caption);
        builder.AddComponentParameter(110, "Class", "mr-4");
        builder.AddComponentParameter(111, "ChildContent", (RenderFragment)(text => text.AddContent(112, L["ShownCount", Filtered.Count].Value)));
        builder.CloseComponent();

        // The switch appears only after the thumbnails are loaded, since before then no slot is
        // free and its count would read zero.
        if (_ThumbnailsLoaded)
        {
            builder.OpenComponent<MudSwitch<bool>>(113);
            builder.AddComponentParameter(114, "Color", Color.Primary);
            builder.AddComponentParameter(115, "Size", Size.Small);
            builder.AddComponentParameter(116, "Class", "ma-0");
            builder.AddComponentParameter(117, "Label", L["ShowFreeSlots", FreeCodes.Count].Value);
            builder.AddComponentParameter(118, "Value", _ShowFree);
            builder.AddComponentParameter(119, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _ShowFree = value));
            builder.CloseComponent();
        }

        builder.CloseElement();

        List<BlobDataLine> lines = Filtered;

        if (lines.Count == 0)
        {
            builder.OpenComponent<MudText>(120);
            builder.AddComponentParameter(121, "Typo", Typo.body2);
            builder.AddComponentParameter(122, "Color", Color.Secondary);
            builder.AddComponentParameter(123, "Class", "pa-4");
            builder.AddComponentParameter(124, "ChildContent", (RenderFragment)(text => text.AddContent(125, L["NoBlobData"].Value)));
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(126, "div");
        builder.AddAttribute(127, "class", "d-flex flex-column");

        foreach (BlobDataLine line in lines)
        {
            BuildRow(builder, line);
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Une ligne : la miniature (ou son espace réservé), le nom, le code et la description, et la mention « libre » pour une case vide.
    /// </summary>
    private void BuildRow(RenderTreeBuilder builder, BlobDataLine line)
    {
        builder.OpenElement(128, "div");
        builder.AddAttribute(129, "class", "il-row d-flex align-center cursor-pointer px-2");
        builder.AddAttribute(130, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Edit(line)));

        builder.OpenElement(131, "div");
        builder.AddAttribute(132, "class", "d-flex align-center justify-center rounded mud-background-gray mr-2");
        builder.AddAttribute(133, "style", $"width: {ThumbSize}px; height: {ThumbSize}px; flex-shrink: 0;");

        // Image shown if loaded; skeleton while loading; otherwise the no-image icon for a slot
        // whose image is missing.
        if (_Images.TryGetValue(line.Code, out string? source))
        {
            builder.OpenElement(134, "img");
            builder.AddAttribute(135, "src", source);
            // An empty alt marks the thumbnail as decorative; the name is shown next to it.
            builder.AddAttribute(136, "alt");
            builder.AddAttribute(137, "style", "max-width: 100%; max-height: 100%; object-fit: contain;");
            builder.CloseElement();
        }
        else if (!_ThumbnailsLoaded)
        {
            builder.OpenComponent<MudSkeleton>(138);
            builder.AddComponentParameter(139, "Width", "100%");
            builder.AddComponentParameter(140, "Height", "100%");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudIcon>(141);
            builder.AddComponentParameter(142, "Icon", NoImageIcon);
            builder.CloseComponent();
        }

        builder.CloseElement();

        builder.OpenElement(143, "div");
        builder.AddAttribute(144, "class", "flex-grow-1");
        builder.AddAttribute(145, "style", "min-width: 0;");

        builder.OpenComponent<MudText>(146);
        builder.AddComponentParameter(147, "Typo", Typo.body2);
        builder.AddComponentParameter(148, "Class", "font-weight-bold");
        builder.AddComponentParameter(149, "ChildContent", (RenderFragment)(text => text.AddContent(150, line.Name)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(151);
        builder.AddComponentParameter(152, "Typo", Typo.caption);
        builder.AddComponentParameter(153, "Color", Color.Secondary);
        builder.AddComponentParameter(154, "Class", "d-block");
        builder.AddComponentParameter(155, "ChildContent", (RenderFragment)(text =>
        {
            text.AddContent(156, line.Code);
            text.AddContent(157, string.IsNullOrWhiteSpace(line.Description) ? null : " · " + line.Description);
        }));
        builder.CloseComponent();

        builder.CloseElement();

        if (IsFree(line))
        {
            builder.OpenComponent<MudText>(158);
            builder.AddComponentParameter(159, "Typo", Typo.caption);
            builder.AddComponentParameter(160, "Color", Color.Secondary);
            builder.AddComponentParameter(161, "Class", "ml-2");
            builder.AddComponentParameter(162, "ChildContent", (RenderFragment)(text => text.AddContent(163, L["FreeSlot"].Value)));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    #endregion
}
