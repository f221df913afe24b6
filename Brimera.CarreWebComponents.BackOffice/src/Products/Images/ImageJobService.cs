using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;

namespace Brimera.CarreWebComponents.BackOffice.Products.Images;

/// <summary>
/// Runs image jobs outside the Blazor circuit, so a job keeps running when the
/// component is recreated. Jobs are keyed by POS and category.
/// <para>
/// A Blazor Server circuit also tears its component tree down while it is parked after
/// an inactive browser tab has been throttled, so any long-running work kept in the
/// page cancels as soon as the tab comes back. The work must therefore outlive the
/// circuit that started it.
/// </para>
/// </summary>
public sealed class ImageJobService
{
	public ImageJobService(
	  Brimera.Objects.Services.ApiServices.BlobDataApiService blobDataApiService,
	  Brimera.Objects.Services.ApiServices.ImageProcessingApiService imageProcessingApiService,
	  Brimera.Objects.Services.BusinessServices.AIService aiService,
	  IImageResizer resizer,
	  Microsoft.Extensions.Localization.IStringLocalizer<Brimera.CarreWebComponents.BackOffice.Products.Resources.ProductsText> localizer,
	  Microsoft.Extensions.Logging.ILogger<ImageJobService> logger,
	  BackOfficeChanges changes,
	  Brimera.CarreWebComponents.Services.IPosContext posContext)
	{
		_BlobApi = blobDataApiService;
		_ImageApi = imageProcessingApiService;
		_Ai = aiService;
		_Resizer = resizer;
		_Localizer = localizer;
		_Logger = logger;
		_Changes = changes;
		_Context = posContext;
	}

	// One job per category, shared by every browser of the same POS.
	private readonly ConcurrentDictionary<string, ImageJobState> _RunningJobs = new();
	private readonly ConcurrentDictionary<string, ImageJobReport> _LastReports = new();

	private readonly Brimera.Objects.Services.ApiServices.BlobDataApiService _BlobApi;
	private readonly Brimera.Objects.Services.ApiServices.ImageProcessingApiService _ImageApi;
	private readonly Brimera.Objects.Services.BusinessServices.AIService _Ai;
	private readonly IImageResizer _Resizer;
	private readonly Microsoft.Extensions.Localization.IStringLocalizer<Brimera.CarreWebComponents.BackOffice.Products.Resources.ProductsText> _Localizer;
	private readonly Microsoft.Extensions.Logging.ILogger<ImageJobService> _Logger;
	private readonly BackOfficeChanges _Changes;
	private readonly Brimera.CarreWebComponents.Services.IPosContext _Context;

	// ---- Addressing ---------------------------------------------------------
	private string Identity => _Context.PosId + "|" + _Context.ServerMachineName;

	// One character the UI never produces, so no combination of category name and
	// identity can collide with another.
	private const char KeySeparator = '\u001F';

	private static string KeyOf(string identity, string category) => identity + KeySeparator + category;

	/// <summary>
	/// The job running for this category on this POS, or <c>null</c>. Jobs of any
	/// other POS are cancelled first.
	/// </summary>
	public ImageJobState GetJob(string category)
	{
		CancelOtherEstablishments();
		return _RunningJobs.TryGetValue(KeyOf(Identity, category), out var state) ? state : null;
	}

	/// <summary>
	/// Removes the finished report for this category, so it is shown once.
	/// </summary>
	public ImageJobReport ConsumeReport(string category)
		=> _LastReports.TryRemove(KeyOf(Identity, category), out var report) ? report : null;

	#region At most one POS runs a job at a time

	/// <summary>
	/// Cancels every job that belongs to another POS, so whatever drives the current
	/// session drops the others.
	/// </summary>
	public void CancelOtherEstablishments()
	{
		var prefix = Identity + KeySeparator;

		foreach (var (key, state) in _RunningJobs)
		{
			// Keys of the current POS start with identity plus separator; every other job is
			// cancelled but left in the dictionary until its own run removes it.
			if (key.StartsWith(prefix, StringComparison.Ordinal))
				continue;
			else
				state.Cts.Cancel();
		}
	}

	#endregion

	/// <summary>
	/// Starts a job on the background thread and returns at once. Each image is
	/// processed and then saved before the next one. Returns <c>false</c> when a job
	/// is already running for this category.
	/// </summary>
	public bool Start(ImageJobRequest request)
	{
		CancelOtherEstablishments();

		var identity = Identity;
		var posId = _Context.PosId;
		var key = KeyOf(identity, request.Category);

		// Sources and codes are paired by index, so any extra on either side is dropped; with 3
		// files and 2 codes, only 2 images run.
		var count = Math.Min(request.Sources.Count, request.TargetCodes.Count);

		var job = new ImageJobState(request.Category, [.. request.TargetCodes.Take(count)]);

		// A job already running for this key wins; the new state was never started, so it is
		// disposed here and nothing else holds it.
		if (!_RunningJobs.TryAdd(key, job))
		{
			job.Dispose();
			return false;
		}

		_Logger.LogInformation("[ImageJob] Démarrage sur {Category} : {Count} image(s), recadrage {Mode}, description {Describe}.",
		  request.Category, count, request.CropMode ?? "aucun", request.Describe);

		// Identity and POS id are captured now because the background run outlives the circuit and
		// must not read the session context later to decide where to save.
		_ = Task.Run(() => RunAsync(request, job, count, identity, posId, key));

		return true;
	}

	/// <summary>
	/// Checked between images and before any model or storage call. Cancels the job
	/// when the session now drives another POS.
	/// </summary>
	private void Guard(string identity, ImageJobState state)
	{
		// Comparing against the captured identity cancels the job on the spot once the session has
		// switched POS, even before any other call cancels it.
		if (Identity != identity)
			state.Cts.Cancel();

		state.Cts.Token.ThrowIfCancellationRequested();
	}

	private async Task RunAsync(ImageJobRequest request, ImageJobState state, int count, string identity, string posId, string key)
	{
		var report = new ImageJobReport(count);

		var token = state.Cts.Token;

		// Any category other than ProductMin gets 512-pixel squares.
		var targetSize = request.Category == "ProductMin" ? 128 : 512;

		try
		{
			for (var index = 0; index < count; index++)
			{
				Guard(identity, state);

				var source = request.Sources[index];
				var outcome = new ImageJobOutcome(source.FileName, request.TargetCodes[index]);
				report.Outcomes.Add(outcome);

				var image = source.Data;

				// Crop is reported even when no crop mode is set, so progress moves through every
				// stage for each image.
				state.Advance(EImageJobStep.Crop, index);
				if (!string.IsNullOrEmpty(request.CropMode))
				{
					Guard(identity, state);

					var cropped = await CropAsync(_Resizer.ToTransportBytes(image), request, outcome, token);
					// A refused crop falls back to the original bytes, not the transport copy.
					image = cropped ?? image;
				}

				var png = _Resizer.ToSquarePng(image, targetSize);
				if (png is null)
				{
					outcome.Failure = _Localizer["ReasonUnreadableImage"];
					// An unreadable image is skipped with a reason; the job carries on with the
					// next one.
					continue;
				}
				string title = null;
				string description = null;

				if (request.Describe)
				{
					Guard(identity, state);

					state.Advance(EImageJobStep.Describe, index);

					(title, description) = await DescribeAsync(_Resizer.ToTransportBytes(png), outcome, token);
				}

				state.Advance(EImageJobStep.Assign, index);
				await AssignAsync(request.Category, png, title, description, outcome, identity, posId, state);
				// Advancing to index + 1 marks this image done before the next loop pass starts.
				state.Advance(EImageJobStep.Assign, index + 1);
			}
		}
		catch (OperationCanceledException)
		{
			report.WasCancelled = true;
		}
		catch (Exception ex)
		{
			_Logger.LogError(ex, "[ImageJob] Interruption sur {Category}.", request.Category);

			// An image known to be saved must not be reported as a failure,
			// whatever stopped work afterwards. Otherwise, blame the work in hand.
			var current = report.Outcomes.LastOrDefault();
			// Only the last outcome can be the one in progress, since outcomes are added in order
			// before any work on them.
			if (current is not null && !current.Added && current.Failure is null)
				current.Failure = Explain(ex.Message);
		}
		finally
		{
			// Removing the job before storing the report means a new job for the same category can
			// start while this report still waits to be consumed.
			_RunningJobs.TryRemove(key, out _);
			// A later run on the same key overwrites an unread report.
			_LastReports[key] = report;
			state.Complete();
			state.Dispose();

			_Logger.LogInformation("[ImageJob] Fin sur {Category} : {Assigned}/{Total} ajoutée(s).",
			  request.Category, report.AssignedCount, count);
		}
	}

	#region Giving up and getting back up

	/// <summary>
	/// Turns the error an operation returned into words the operator can act on. Only
	/// the failures that clearly match one cause are named; everything else falls back
	/// to a generic reason. The error itself is logged with its detail.
	/// </summary>
	private string Explain(string error)
	{
		_Logger.LogWarning("[ImageJob] Échec : {Error}", error);

		if (string.IsNullOrEmpty(error))
			return _Localizer["ReasonUnknown"];

		// Matching is on plain substrings, so a message merely containing 404 somewhere also
		// counts as not found; the order puts timeout before denied before not found.
		return (error.Contains("504") || error.Contains("timeout", StringComparison.OrdinalIgnoreCase) || error.Contains("did not respond", StringComparison.OrdinalIgnoreCase))
			? _Localizer["ReasonPosTimeout"]
			: (error.Contains("401") || error.Contains("403"))
			? _Localizer["ReasonDenied"]
			: error.Contains("404")
			? _Localizer["ReasonNotFound"]
			: _Localizer["ReasonRefused"];
	}

	/// <summary>
	/// Crops the image on the POS. Returns <c>null</c> when the POS cannot, so the
	/// caller goes on with the image whole.
	/// </summary>
	private async Task<byte[]> CropAsync(byte[] image, ImageJobRequest request, ImageJobOutcome outcome, CancellationToken token)
	{
		var payload = new Brimera.Objects.Custom.ImageProcessing.CropImagePayload
		{
			Image = image,
			Mode = request.CropMode,
			Square = true,
			Width = request.CropSize,
			Height = request.CropSize
		};

		if (request.CropMode == "smart")
			payload.Padding = 20;

		var response = await _ImageApi.CropAsync(payload, token);
		// An error inside the response body wins over the transport status, even on a successful
		// call.
		var refusal = response.Data?.Error ?? (response.IsSuccess ? null : response.ErrorMessage);

		if (string.IsNullOrWhiteSpace(refusal) && response.Data?.Image is { Length: > 0 } cropped)
			return cropped;

		outcome.CropFailure = Explain(refusal);
		return null;
	}

	/// <summary>
	/// Describes the image on the POS. Failures are recorded rather than raised: the
	/// image is added without a title or description rather than not at all, and an
	/// error that escaped a stage would throw the rest of the queue away with it.
	/// </summary>
	private async Task<(string Title, string Description)> DescribeAsync(byte[] image, ImageJobOutcome outcome, CancellationToken token)
	{
		try
		{
			var result = await _Ai.DescribeImageAsync(image, string.Empty, token);
			// A null result counts as success with no title or description.
			if (result is null || string.IsNullOrWhiteSpace(result.Error))
				return (result?.Title, result?.Description);

			outcome.DescribeFailure = Explain(result.Error);
		}
		catch (OperationCanceledException)
		{
			// Cancellation is rethrown so the job stops instead of recording it as a description
			// failure.
			throw;
		}
		catch (Exception ex)
		{
			_Logger.LogError(ex, "[ImageJob] Description en exception.");
			outcome.DescribeFailure = Explain(ex.Message);
		}

		return (null, null);
	}

	/// <summary>
	/// Saves the image under the code the product already carries. A fresh read, so
	/// an image already stored under that code is replaced rather than orphaned.
	/// </summary>
	private async Task AssignAsync(string category, byte[] png, string title, string description, ImageJobOutcome outcome, string identity, string posId, ImageJobState state)
	{
		Guard(identity, state);

		var response = await _BlobApi.GetBlobDataApiAsync(outcome.TargetCode);
		// A 404 means no image exists under this code yet, so a new blob is created instead of
		// failing.
		if (!response.IsSuccess && response.ErrorMessage != "404")
		{
			outcome.Failure = Explain(response.ErrorMessage);
			return;
		}

		var blob = response.Data ?? new Brimera.Objects.BlobData { Code = outcome.TargetCode, Category = category };
		blob.Data = png;
		// The file name is the fallback name; a generated title replaces it, but an empty
		// description keeps any stored one.
		blob.Name = Path.GetFileNameWithoutExtension(outcome.FileName);
		if (!string.IsNullOrWhiteSpace(title))
			blob.Name = title;
		if (!string.IsNullOrWhiteSpace(description))
			blob.Description = description;

		// Checked again just before saving, because the read above may have taken long enough for
		// the session to switch POS.
		Guard(identity, state);

		var saved = await _BlobApi.SaveBlobDataApiAsync(blob);
		if (saved.IsSuccess)
		{
			outcome.Added = true;
			// The POS is flagged only after a successful save, so the till resyncs images only
			// when something changed.
			_Changes.Mark(Brimera.Objects.ETransferConfigDataFlag.Images, posId);
		}
		else
		{
			outcome.Failure = Explain(saved.ErrorMessage);
		}
	}

	#endregion
}
