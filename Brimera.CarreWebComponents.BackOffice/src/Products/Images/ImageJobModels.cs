namespace Brimera.CarreWebComponents.BackOffice.Products.Images;

/// <summary>One image to turn into menu images. <paramref name="Data"/> is the byte slice the
/// caller already cut out.</summary>
public sealed record ImageJobSource(string FileName, byte[] Data);

/// <summary>Everything a batch needs. Crop and describe are opt-in per run.</summary>
public sealed class ImageJobRequest
{
	/// <summary>BlobDataCategory.</summary>
	public required string Category { get; init; }

	/// <summary>The images, in order.</summary>
	public required IReadOnlyList<ImageJobSource> Sources { get; init; }

	/// <summary>The codes, index for index.</summary>
	public required IReadOnlyList<string> TargetCodes { get; init; }

	/// <summary>Crop mode.</summary>
	public string? CropMode { get; init; }

	public int CropSize { get; init; }

	/// <summary>Replace each accepted name with the vision model's description.</summary>
	public bool Describe { get; init; }
}

/// <summary>The shared, observable state of one batch.</summary>
public sealed class ImageJobState : IDisposable
{
	/// <summary>
	/// A new state starts already running, with its own cancellation source.
	/// </summary>
	public ImageJobState(string category, IReadOnlyList<string> targetCodes)
	{
		Category = category;
		TargetCodes = targetCodes;
		IsRunning = true;
		Cts = new CancellationTokenSource();
	}

	public string Category { get; }

	public IReadOnlyList<string> TargetCodes { get; }

	/// <summary>
	/// The total follows the target codes, not the sources.
	/// </summary>
	public int Total => TargetCodes.Count;

	public int Done { get; private set; }

	public EImageJobStep Step { get; private set; }

	public bool IsRunning { get; private set; }

	public CancellationTokenSource Cts { get; }

	public event Action? Changed;

	/// <summary>Whether a picture is being uploaded for this code in the current batch.</summary>
	public bool Targets(string code)
		=> TargetCodes.Contains(code, StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// Both values are set before listeners hear of them, so a handler always reads a matching step
	/// and count.
	/// </summary>
	public void Advance(EImageJobStep step, int doneCount)
	{
		Step = step;
		Done = doneCount;
		Changed?.Invoke();
	}

	public void Complete()
	{
		IsRunning = false;
		Changed?.Invoke();
	}

	/// <summary>
	/// Cancel after Dispose is swallowed, so a late cancel after the batch is torn down is
	/// harmless.
	/// </summary>
	public void Cancel()
	{
		try
		{
			Cts.Cancel();
		}
		catch (ObjectDisposedException)
		{
		}
	}

	/// <summary>
	/// Disposing ends Cts; later Cancel calls become no-ops.
	/// </summary>
	public void Dispose()
	{
		Cts.Dispose();
	}
}

/// <summary>The verdict for one image.</summary>
public sealed class ImageJobOutcome
{
	public ImageJobOutcome(string fileName, string targetCode)
	{
		FileName = fileName;
		TargetCode = targetCode;
	}

	public string FileName { get; }

	public string TargetCode { get; }

	public bool Added { get; set; }

	public string? CropFailure { get; set; }

	public string? DescribeFailure { get; set; }

	/// <summary>A reason the upload was never attempted.</summary>
	public string? Failure { get; set; }
}

/// <summary>What a batch did, for the by-group summary.</summary>
public sealed class ImageJobReport
{
	public ImageJobReport(int total)
	{
		Total = total;
	}

	public int Total { get; }

	public bool WasCancelled { get; set; }

	public List<ImageJobOutcome> Outcomes { get; } = [];

	/// <summary>
	/// Counts only outcomes marked Added; crop or describe failures alone don't remove an image
	/// from this count.
	/// </summary>
	public int AssignedCount => Outcomes.Count(outcome => outcome.Added);
}
