using System.Collections.Concurrent;
using Brimera.Objects;
using Brimera.Objects.Custom.Ai;
using Brimera.Objects.Custom.ImageProcessing;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.Logging;
using SkiaSharp;

namespace SelvoLio.Services;

/// <summary>
/// Exécute les traitements d'images (recadrage, description, affectation) en arrière-plan,
/// hors de la page qui les a initiés. Les jobs sont conservés par ce service, ce qui
/// permet aux pages d'en retrouver l'état quelle que soit l'instance courante du
/// composant Blazor.
/// </summary>
public class ImageJobService : IImageJobService
{
    private readonly ILogger<ImageJobService> _Logger;
    private readonly BlobDataService _BlobDataService;
    private readonly ImageProcessingApiService _ImageProcessingApiService;
    private readonly AIService _AIService;

    /// <summary>
    /// At most one running job per category, keyed by category; removal happens only in the finally
    /// block of RunAsync.
    /// </summary>
    private readonly ConcurrentDictionary<string, ImageJobState> _RunningJobs = new();
    /// <summary>
    /// Holds only the last report per category; a newer run overwrites it, and ConsumeReport
    /// returns it once.
    /// </summary>
    private readonly ConcurrentDictionary<string, string> _LastReports = new();

    public ImageJobService(
        ILogger<ImageJobService> logger,
        BlobDataService blobDataService,
        ImageProcessingApiService imageProcessingApiService,
        AIService aiService)
    {
        _Logger = logger;
        _BlobDataService = blobDataService;
        _ImageProcessingApiService = imageProcessingApiService;
        _AIService = aiService;
    }

    /// <summary>
    /// Vrai si au moins un job d'une catégorie est en cours.
    /// </summary>
    public bool HasRunningJob => !_RunningJobs.IsEmpty;

    /// <summary>
    /// Etat d'un job en cours, ou null s'il n'y en a pas.
    /// </summary>
    public ImageJobState GetJob(string category)
        => _RunningJobs.TryGetValue(category, out var state) ? state : null;

    /// <summary>
    /// Récupère puis supprime le rapport du dernier traitement terminé d'une catégorie.
    /// </summary>
    public string ConsumeReport(string category)
        => _LastReports.TryRemove(category, out var report) ? report : null;

    /// <summary>
    /// Annule tous les jobs en cours.
    /// </summary>
    public void CancelAll(string reason)
    {
        foreach (var job in _RunningJobs.Values)
        {
            _Logger.LogInformation("[ImageJob] Annulation de {Category} : {Reason}", job.Category, reason);
            job.Cancel();
        }
    }

    /// <summary>
    /// Démarre un traitement. Retourne false si un traitement est déjà en cours
    /// sur la même catégorie.
    /// </summary>
    public bool Start(ImageJobRequest request)
    {
        // This check alone is a fast path; TryAdd below is what actually rules out two jobs
        // starting together on the same category.
        if (_RunningJobs.ContainsKey(request.Category))
        {
            _Logger.LogWarning("[ImageJob] Traitement déjà en cours sur {Category}, démarrage refusé.", request.Category);
            return false;
        }

        // Extra source paths or target codes beyond the shorter list are ignored, so a length
        // mismatch silently drops items instead of failing.
        var count = Math.Min(request.SourcePaths.Count, request.TargetCodes.Count);
        var state = new ImageJobState(request.Category, [.. request.TargetCodes.Take(count)]);

        if (!_RunningJobs.TryAdd(request.Category, state))
        {
            // Another caller registered the category between the check and TryAdd; this state was
            // never published, so it is disposed here.
            state.Dispose();
            return false;
        }

        KeepScreenAwake(true);
        _Logger.LogInformation(
            "[ImageJob] Démarrage sur {Category} : {Count} image(s), recadrage {Mode}, description {Describe}.",
            request.Category, count, request.CropMode ?? "aucun", request.Describe);

        // Started without awaiting so the job outlives the page; RunAsync catches everything, so
        // no exception escapes this detached task.
        _ = Task.Run(() => RunAsync(request, state, count));
        return true;
    }

    private async Task RunAsync(ImageJobRequest request, ImageJobState state, int count)
    {
        var report = new ImageJobReport(count);
        var cancellationToken = state.Cts.Token;

        try
        {
            for (var index = 0; index < count; index++)
            {
                // Cancellation is checked only between images and inside awaited calls, so the
                // image being processed may still be assigned.
                cancellationToken.ThrowIfCancellationRequested();

                var sourcePath = request.SourcePaths[index];
                var targetCode = request.TargetCodes[index];

                try
                {
                    var imageBytes = await ReadSourceAsync(sourcePath, report, cancellationToken);
                    // A failed read is already in the report; the finally block still deletes the
                    // imported file.
                    if (imageBytes == null) continue;

                    // Progress index refers to the image being processed; the call after the
                    // finally block moves it to index + 1 once this image is done.
                    state.Advance(EImageJobStep.Crop, index);
                    if (!string.IsNullOrEmpty(request.CropMode))
                    {
                        // Les photos lourdes sont remises à l'échelle avant d'être
                        // envoyées au recadrage.
                        var cropped = await CropAsync(
                            ImageFormatService.ToTransportBytes(imageBytes),
                            request,
                            report,
                            cancellationToken);
                        // A failed crop keeps the full-size original, not the transport-scaled
                        // copy, and the resize below still applies.
                        imageBytes = cropped ?? imageBytes;
                    }

                    // Les miniatures sont réduites à 128 px, les autres images à 512 px.
                    var maxSize = request.Category == "ProductMin" ? 128 : 512;
                    // ResizeImage always outputs a square PNG of exactly maxSize by maxSize,
                    // stretching up smaller images as needed.
                    imageBytes = ResizeImage(imageBytes, maxSize, maxSize);

                    string title = null;
                    string description = null;
                    if (request.Describe)
                    {
                        state.Advance(EImageJobStep.Describe, index);
                        // La description part de l'image déjà réduite et recadrée :
                        // moins de données et une image exactement conforme à l'aperçu.
                        (title, description) = await DescribeAsync(
                            ImageFormatService.ToTransportBytes(imageBytes),
                            report,
                            cancellationToken);
                    }

                    state.Advance(EImageJobStep.Assign, index);
                    await AssignAsync(targetCode, imageBytes, title, description, report);
                }
                finally
                {
                    // The imported copy is removed whether the image succeeded, failed or was
                    // cancelled, so a retry needs a new selection.
                    DeleteImportedSource(sourcePath);
                }

                state.Advance(EImageJobStep.Assign, index + 1);
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation stops the whole loop; remaining images are neither attempted nor
            // counted as errors.
            report.WasCancelled = true;
            _Logger.LogInformation("[ImageJob] Annulé sur {Category}.", request.Category);
        }
        catch (Exception exception)
        {
            _Logger.LogError(exception, "[ImageJob] Interruption sur {Category}.", request.Category);
            // Only unexpected failures outside the per-step handlers land here, and they end the
            // whole job, not just the current image.
            report.AddError(exception.Message);
        }
        finally
        {
            // The job is removed before the report is stored, so a page may briefly find neither a
            // running job nor a report.
            _RunningJobs.TryRemove(request.Category, out _);
            _LastReports[request.Category] = report.Build();
            state.Complete();
            state.Dispose();

            // The screen is released only once no category is left running, since other jobs may
            // still need it on.
            if (_RunningJobs.IsEmpty)
            {
                KeepScreenAwake(false);
            }

            _Logger.LogInformation(
                "[ImageJob] Fin sur {Category} : {Assigned}/{Total} ajoutée(s).",
                request.Category, report.AssignedCount, count);
        }
    }

    /// <summary>
    /// Supprime le fichier converti par le sélecteur du système s'il se trouve
    /// dans le cache applicatif. Un fichier hors de ce cache est laissé intact.
    /// </summary>
    private void DeleteImportedSource(string sourcePath)
    {
        try
        {
            var fileName = Path.GetFileName(sourcePath);
            var directory = Path.GetDirectoryName(sourcePath);
            // Only files named with the import_ prefix directly inside the cache directory are
            // deleted; the directory comparison is an exact string match.
            if (fileName.StartsWith("import_", StringComparison.Ordinal)
                && directory == FileSystem.CacheDirectory
                && File.Exists(sourcePath))
            {
                File.Delete(sourcePath);
            }
        }
        catch (Exception exception)
        {
            _Logger.LogWarning(exception, "[ImageJob] Suppression du fichier importé impossible : {Path}", sourcePath);
        }
    }

    /// <summary>
    /// Écrit une copie locale de l'image à l'emplacement de l'élément. L'erreur
    /// est journalisée mais ne fait pas échouer le traitement : le serveur reste
    /// la source de référence.
    /// </summary>
    private void WriteLocalCopy(string targetCode, byte[] imageBytes)
    {
        try
        {
            var dataPath = _BlobDataService.GetBlobDataPath(targetCode);
            var directory = Path.GetDirectoryName(dataPath);
            // GetDirectoryName may return null or empty for a bare file name, in which case no
            // directory is created.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            File.WriteAllBytes(dataPath, imageBytes);
        }
        catch (Exception exception)
        {
            _Logger.LogWarning(exception, "[ImageJob] Copie locale impossible pour {Code}.", targetCode);
        }
    }

    private void KeepScreenAwake(bool keepAwake)
    {
        try
        {
            // KeepScreenOn is set on the main thread because this method is called from the
            // background task as well.
            MainThread.BeginInvokeOnMainThread(() => DeviceDisplay.Current.KeepScreenOn = keepAwake);
        }
        catch (Exception exception)
        {
            _Logger.LogWarning(exception, "[ImageJob] Maintien de l'écran allumé indisponible.");
        }
    }

    private async Task<byte[]> ReadSourceAsync(string sourcePath, ImageJobReport report, CancellationToken cancellationToken)
    {
        try
        {
            var imageBytes = await File.ReadAllBytesAsync(sourcePath, cancellationToken);
            if (imageBytes.Length == 0)
            {
                report.AddError("Fichier source vide.");
                return null;
            }

            // Les formats non décodables sont rejetés avant d'atteindre le serveur.
            var safe = ImageFormatService.EnsureDecodable(imageBytes);
            if (safe == null)
            {
                report.AddError("Format d'image non pris en charge : " + Path.GetFileName(sourcePath));
                return null;
            }

            return safe;
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown so it stops the job rather than being recorded as an
            // unreadable file.
            throw;
        }
        catch (Exception exception)
        {
            _Logger.LogError(exception, "[ImageJob] Lecture impossible : {Path}", sourcePath);
            report.AddError(exception.Message);
            return null;
        }
    }

    /// <summary>
    /// Découpe l'image selon le mode choisi. Retourne null en cas d'échec,
    /// auquel cas l'image est conservée telle qu'elle a été importée.
    /// </summary>
    private async Task<byte[]> CropAsync(
        byte[] imageBytes,
        ImageJobRequest request,
        ImageJobReport report,
        CancellationToken cancellationToken)
    {
        // Any mode other than "smart" falls back to a centred crop; both modes ask for a square of
        // CropSize pixels.
        var payload = request.CropMode == "smart"
            ? new CropImagePayload
            {
                Image = imageBytes,
                Mode = "smart",
                Square = true,
                Padding = 20,
                Width = request.CropSize,
                Height = request.CropSize
            }
            : new CropImagePayload
            {
                Image = imageBytes,
                Mode = "center",
                Square = true,
                Width = request.CropSize,
                Height = request.CropSize
            };

        var result = await _ImageProcessingApiService.CropAsync(payload, cancellationToken);
        // An error inside the response data takes priority over the transport error message.
        var error = result.Data?.Error ?? (result.IsSuccess ? null : result.ErrorMessage);

        // A response counts as failed when it reports an error or carries no image, even if the
        // call itself succeeded.
        if (!string.IsNullOrWhiteSpace(error) || result.Data?.Image == null || result.Data.Image.Length == 0)
        {
            _Logger.LogWarning("[ImageJob] Recadrage échoué : {Error}", error);
            report.CropFailedCount++;
            report.AddError(error ?? "Recadrage sans réponse.");
            return null;
        }

        return result.Data.Image;
    }

    private async Task<(string Title, string Description)> DescribeAsync(
        byte[] imageBytes,
        ImageJobReport report,
        CancellationToken cancellationToken)
    {
        try
        {
            var result = await _AIService.DescribeImageAsync(imageBytes, null, cancellationToken: cancellationToken);
            // A null result counts as no description and is not counted as a failure.
            if (result == null)
            {
                return (null, null);
            }

            if (string.IsNullOrWhiteSpace(result.Error))
            {
                return (result.Title, result.Description);
            }

            _Logger.LogWarning("[ImageJob] Description échouée : {Error}", result.Error);
            report.DescribeFailedCount++;
            report.AddError(result.Error);
        }
        catch (OperationCanceledException)
        {
            // Rethrown so that cancellation during description ends the job instead of counting as
            // a description failure.
            throw;
        }
        catch (Exception exception)
        {
            _Logger.LogError(exception, "[ImageJob] Description en exception.");
            report.DescribeFailedCount++;
            report.AddError(exception.Message);
        }

        return (null, null);
    }

    /// <summary>
    /// Affecte une image à un emplacement. Les champs titre et description ne sont
    /// renseignés que s'ils sont fournis, afin de ne pas écraser les valeurs existantes.
    /// </summary>
    private async Task AssignAsync(
        string targetCode,
        byte[] imageBytes,
        string title,
        string description,
        ImageJobReport report)
    {
        try
        {
            var dataResult = await _BlobDataService.GetBlobDataApiAsync(targetCode);
            if (!dataResult.IsSuccess || dataResult.Data == null)
            {
                _Logger.LogWarning("[ImageJob] Emplacement introuvable : {Code}", targetCode);
                report.AddError(dataResult.ErrorMessage ?? $"Emplacement {targetCode} introuvable.");
                return;
            }

            var blobData = dataResult.Data;
            // The existing record is fetched first so that only the image, and any supplied title
            // and description, are changed.
            blobData.Data = imageBytes;

            if (!string.IsNullOrWhiteSpace(title))
            {
                blobData.Name = title;
            }

            if (!string.IsNullOrWhiteSpace(description))
            {
                blobData.Description = description;
            }

            // Enregistrement distant puis copie locale.
            var saveResult = await _BlobDataService.SaveBlobDataApiAsync(blobData);
            // The local copy is written only after the server accepted the save, so the local
            // cache never shows an image the server rejected.
            if (saveResult.IsSuccess)
            {
                WriteLocalCopy(targetCode, imageBytes);
                report.AssignedCount++;
            }
            else
            {
                _Logger.LogWarning("[ImageJob] Enregistrement échoué sur {Code} : {Error}", targetCode, saveResult.ErrorMessage);
                report.AddError(saveResult.ErrorMessage ?? $"Enregistrement de {targetCode} refusé.");
            }
        }
        catch (Exception exception)
        {
            _Logger.LogError(exception, "[ImageJob] Affectation en exception sur {Code}.", targetCode);
            report.AddError(exception.Message);
        }
    }

    /// <summary>
    /// Recadre l'image au rapport demandé puis la redimensionne en PNG.
    /// Retourne l'image source telle quelle en cas d'erreur de décodage.
    /// </summary>
    private static byte[] ResizeImage(byte[] imageData, int width, int height)
    {
        if (imageData == null || imageData.Length == 0)
        {
            return [];
        }

        using var inputStream = new SKMemoryStream(imageData);
        using var original = SKBitmap.Decode(inputStream);
        if (original == null || original.Width == 0 || original.Height == 0)
        {
            return imageData;
        }

        // targetRatio is width over height; for example 512 by 512 gives 1.0.
        var targetRatio = (float)width / height;
        var originalRatio = (float)original.Width / original.Height;

        int cropWidth, cropHeight, cropX, cropY;
        // A wider source keeps its full height and is trimmed equally on both sides; for example
        // 1200×800 at ratio 1 keeps the middle 800×800, with cropX at 200.
        if (originalRatio > targetRatio)
        {
            cropHeight = original.Height;
            cropWidth = (int)(cropHeight * targetRatio);
            cropX = (original.Width - cropWidth) / 2;
            // Computed here as the full height minus the crop height, which gives 0 in this
            // branch.
            cropY = original.Height - cropHeight;
        }
        else
        {
            cropWidth = original.Width;
            // A taller source keeps its full width and is trimmed equally at top and bottom; for
            // example 800×1200 at ratio 1 keeps rows 200 to 1000.
            cropHeight = (int)(cropWidth / targetRatio);
            cropX = 0;
            cropY = (original.Height - cropHeight) / 2;
        }

        // The clamps keep the rectangle inside the bitmap when the float-to-int rounding
        // overshoots.
        cropX = Math.Max(0, cropX);
        cropY = Math.Max(0, cropY);
        cropWidth = Math.Min(cropWidth, original.Width - cropX);
        cropHeight = Math.Min(cropHeight, original.Height - cropY);

        var cropRect = new SKRectI(cropX, cropY, cropX + cropWidth, cropY + cropHeight);
        var sampling = new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None);

        using var cropped = new SKBitmap(cropRect.Width, cropRect.Height, original.ColorType, original.AlphaType);
        using (var canvas = new SKCanvas(cropped))
        {
            canvas.DrawBitmap(
                original,
                cropRect,
                new SKRect(0, 0, cropRect.Width, cropRect.Height),
                sampling);
        }

        var info = new SKImageInfo(width, height, original.ColorType, original.AlphaType);
        using var resized = cropped.Resize(info, sampling);
        if (resized == null)
        {
            return imageData;
        }

        using var image = SKImage.FromBitmap(resized);
        using var stream = new MemoryStream();
        // PNG is lossless, so the quality value has no effect on it.
        var data = image.Encode(SKEncodedImageFormat.Png, 100);
        data.SaveTo(stream);
        return stream.ToArray();
    }
}
