using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Brimera.Objects
{
    /// <summary>
    /// Identification des requêtes de maintenance de la ligne DATA.
    /// L'empreinte identifie une requête déjà appliquée, indépendamment de la
    /// date d'enregistrement et des fins de ligne saisies manuellement.
    /// </summary>
    public static class MaintenanceSqlFingerprint
    {
        public static string Normalize(string statement)
        {
            if (statement == null)
            {
                return string.Empty;
            }

            // Windows and lone CR line endings both become LF and outer whitespace is dropped, so
            // the same statement typed on different systems gives one fingerprint; null hashes
            // like an empty statement.
            return statement.Replace("\r\n", "\n").Replace('\r', '\n').Trim();
        }

        public static string Compute(string statement)
        {
            using (var sha256 = SHA256.Create())
            {
                // UTF-8 is fixed so the hash does not depend on machine culture or code page.
                var bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(Normalize(statement)));
                var builder = new StringBuilder(bytes.Length * 2);
                foreach (var value in bytes)
                {
                    // Lowercase hex, two characters per byte: 64 characters for SHA-256.
                    builder.Append(value.ToString("x2"));
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Les deux bornes en yyyyMMdd suffisent à rejouer et diagnostiquer la
        /// requête, sans exposer le script interne du restaurant.
        /// </summary>
        public static string ArchiveDateRepairText(DateTime beginDate, DateTime endDate)
        {
            // Invariant culture keeps the digits stable: 1 to 31 March 2024 gives "REPARATION DATE
            // ARCHIVE 20240301 20240331".
            return string.Format(CultureInfo.InvariantCulture, "REPARATION DATE ARCHIVE {0:yyyyMMdd} {1:yyyyMMdd}",
                beginDate, endDate);
        }
    }
}
