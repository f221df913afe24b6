/*
 * Builds a single trace line for an accounting file transfer. It holds the format, the model, the
 * file name, the period, the line count, optional totals and a SHA-256 of the content, with
 * diacritics removed. The cabinet variant derives the model from the profile and version when none
 * is given, and passes no totals.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using Brimera.Common;

namespace Brimera.Objects.Accounting
{
    public static class AccountingTransferTrace
    {
        public static string Text(
            string format,
            string modelName,
            string fileName,
            byte[] content,
            int lineCount,
            DateTime? beginDate,
            DateTime? endDate,
            decimal? debit,
            decimal? credit)
        {
            string sha256;
            using (SHA256 hash = SHA256.Create())
            {
                // Null content is hashed as an empty array. The hash is written as uppercase hex
                // with the dashes removed.
                sha256 = BitConverter.ToString(hash.ComputeHash(content ?? new byte[0])).Replace("-", string.Empty);
            }
            CultureInfo culture = CultureInfo.InvariantCulture;
            // Totals appear only when both debit and credit are given; otherwise the segment is
            // left out entirely.
            string totals = debit.HasValue && credit.HasValue
                ? string.Format(culture, " DEBIT {0:0.00} CREDIT {1:0.00}", debit.Value, credit.Value)
                : string.Empty;
            return ConvertExt.RemoveDiacritics(string.Format(culture,
                "ENVOI {0} MODELE {1} FICHIER {2} PERIODE {3} AU {4} LIGNES {5}{6} SHA256 {7}",
                format,
                string.IsNullOrEmpty(modelName) ? "MANUEL" : modelName,
                fileName,
                beginDate.HasValue ? beginDate.Value.ToString("yyyyMMdd", culture) : null,
                endDate.HasValue ? endDate.Value.ToString("yyyyMMdd", culture) : null,
                lineCount,
                totals,
                sha256));
        }

        public static string CabinetSendText(
            string modelName,
            string profile,
            int version,
            string fileName,
            byte[] content,
            int lineCount,
            DateTime? beginDate,
            DateTime? endDate)
        {
            // An empty model name becomes, for example, "standard v3", built from the profile and
            // version.
            string model = string.IsNullOrWhiteSpace(modelName)
                ? profile + " v" + version
                : modelName;
            return Text("CARREBO", model, fileName, content, lineCount, beginDate, endDate, null, null);
        }
    }
}
