using System.Text.RegularExpressions;

namespace SelvoLio.Views;

public partial class WineFormView : DialogContentPage
{
    public WineFormView() => InitializeComponent();

    void OnNumericEntryTextChanged(object? sender, TextChangedEventArgs e)
    {
        if (sender is not Entry entry) return;

        var text = entry.Text;
        if (string.IsNullOrEmpty(text)) return;

        // Autorise uniquement chiffres, un point/virgule et un signe en tête
        var cleaned = Regex.Replace(text, @"[^0-9\.,+-]", string.Empty);

        // Garde seulement le premier caractère s'il est un signe
        if (cleaned.Length > 0 && (cleaned[0] == '+' || cleaned[0] == '-'))
        {
            // Only a leading sign survives, so "-1-2" becomes "-12".
            cleaned = cleaned[0] + cleaned[1..].Replace("+", "").Replace("-", "");
        }
        else
        {
            cleaned = cleaned.Replace("+", "").Replace("-", "");
        }

        // Normalise : remplace virgule par point, n'accepte qu'un seul point
        cleaned = cleaned.Replace(",", ".");
        var parts = cleaned.Split('.');
        if (parts.Length > 2)
        {
            // Keeps the first dot and joins the rest, so "1.2.3" becomes "1.23".
            cleaned = parts[0] + "." + string.Concat(parts.Skip(1));
        }

        // Setting Text raises this handler again. The second pass finds nothing to change, so it
        // stops there.
        if (cleaned != text)
        {
            entry.Text = cleaned;
        }
    }
}
