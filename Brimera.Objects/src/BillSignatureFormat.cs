/*
 * Builds the comma-separated text that is signed for a bill or credit note. It joins tax details,
 * the total in cents, a 14-digit creation timestamp, the bill number and the customer fields.
 * GetDataToSign also includes the document type and formats with the invariant culture, while
 * GetDataToSignFormat1 omits the type and uses the current culture. Both end by calling
 * AppendChaining, which links the record to the previous signature.
 */
using System;
using System.Text;
using System.Globalization;

namespace Brimera.Objects;

/// <summary>
/// Format des données signées pour BillSignature.
///
/// Format uniforme : date 14 chiffres + dernier signature pour chainage
/// </summary>
public static class BillSignatureFormat
{
    /// <summary>
    /// Format uniforme pour bills/creditNotes - date 14 chiffres.
    /// </summary>
    public static string GetDataToSign(
        string taxDetails,
        decimal totalDue,
        DateTime roundedCreateDate,  // Utilisé directement sans re-arrondi
        string billNumber,
        string type,
        string customerName,
        string customerPostalCode,
        string customerVatNumber,
        bool isFirst,
        string previousSignature)
    {
        var sb = new StringBuilder();

        sb.Append(taxDetails);
        sb.Append(",");
        // The cast to long truncates toward zero rather than rounding, so 12.345 becomes 1234.5
        // and then 1234.
        sb.Append(((long)(totalDue * 100)).ToString(CultureInfo.InvariantCulture));
        sb.Append(",");
        // The pattern yields exactly 14 digits (year, month, day, then 24-hour hour, minute and
        // second) and keeps no fraction of a second.
        sb.Append(roundedCreateDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
        sb.Append(",");
        sb.Append(billNumber);
        sb.Append(",");
        sb.Append(type);
        sb.Append(",");
        sb.Append(customerName);
        sb.Append(",");
        sb.Append(customerPostalCode);
        sb.Append(",");
        sb.Append(customerVatNumber);

        AppendChaining(sb, isFirst, previousSignature);

        return sb.ToString();
    }

    /// <summary>
    /// Format legacy (ancien, Format1).
    /// </summary>
    public static string GetDataToSignFormat1(
        string taxDetails,
        decimal totalDue,
        DateTime roundedCreateDate,  // Utilisé directement sans re-arrondi
        string billNumber,
        string customerName,
        string customerPostalCode,
        string customerVatNumber,
        bool isFirst,
        string previousSignature)
    {
        var sb = new StringBuilder();
        sb.Append(taxDetails);
        sb.Append(",");
        // No culture is passed here or on the date below, so the current thread culture applies.
        sb.Append(((long)(totalDue * 100)).ToString());
        sb.Append(",");
        sb.Append(roundedCreateDate.ToString("yyyyMMddHHmmss"));
        sb.Append(",");
        sb.Append(billNumber);
        sb.Append(",");
        sb.Append(customerName);
        sb.Append(",");
        sb.Append(customerPostalCode);
        sb.Append(",");
        sb.Append(customerVatNumber);

        AppendChaining(sb, isFirst, previousSignature);

        return sb.ToString();
    }

    /// <summary>
    /// Adds two more fields either way: ",N," and an empty value for the first record, or ",O," and
    /// the previous signature. If previousSignature is null, Append adds nothing, so the output
    /// matches the first-record layout apart from the flag.
    /// </summary>
    private static void AppendChaining(StringBuilder sb, bool isFirst, string previousSignature)
    {
        if (isFirst)
        {
            sb.Append(",");
            sb.Append("N");
            sb.Append(",");
            sb.Append("");
        }
        else
        {
            sb.Append(",");
            sb.Append("O");
            sb.Append(",");
            sb.Append(previousSignature);
        }
    }
}
