/*
 * Collects the outcome of one image job: a fixed total, counters the caller sets, a cancellation
 * flag, and error messages tallied by text. Build renders everything as a multi-line summary.
 */
namespace SelvoLio.Services;

/// <summary>
/// Bilan d'un traitement d'images : compteurs et erreurs regroupées par message.
/// </summary>
public class ImageJobReport
{
    private readonly Dictionary<string, int> _ErrorCounts = new();

    public ImageJobReport(int total)
    {
        Total = total;
    }

    public int Total { get; }

    public int AssignedCount { get; set; }

    public int CropFailedCount { get; set; }

    public int DescribeFailedCount { get; set; }

    public bool WasCancelled { get; set; }

    /// <summary>
    /// Enregistre une erreur. Les messages identiques sont comptés ensemble.
    /// </summary>
    public void AddError(string errorMessage)
    {
        // Null or blank messages share one fallback text. Other messages are trimmed, so ones that
        // differ only by surrounding spaces are counted together.
        var message = string.IsNullOrWhiteSpace(errorMessage) ? "Erreur inconnue." : errorMessage.Trim();
        // Messages over 200 characters are cut to 200 plus "...". Two long messages with the same
        // first 200 characters therefore merge.
        if (message.Length > 200)
        {
            message = message.Substring(0, 200) + "...";
        }

        _ErrorCounts[message] = _ErrorCounts.TryGetValue(message, out var count) ? count + 1 : 1;
    }

    /// <summary>
    /// Construit le texte du bilan affiché à l'utilisateur.
    /// </summary>
    public string Build()
    {
        var text = WasCancelled
            ? $"Traitement interrompu.\n{AssignedCount} image(s) ajoutée(s) avant l'arrêt."
            : $"Traitement terminé.\n{AssignedCount} image(s) ajoutée(s) sur {Total}.";

        if (CropFailedCount > 0)
        {
            text += $"\n{CropFailedCount} image(s) conservée(s) sans recadrage.";
        }

        if (DescribeFailedCount > 0)
        {
            text += $"\n{DescribeFailedCount} image(s) ajoutée(s) sans titre ni description.";
        }

        if (_ErrorCounts.Count > 0)
        {
            text += "\n\nDétail des erreurs :";
            // Most frequent errors come first, e.g. "3 × A" before "1 × B".
            foreach (var error in _ErrorCounts.OrderByDescending(it => it.Value))
            {
                text += $"\n• {error.Value} × {error.Key}";
            }
        }

        return text;
    }
}
