/*
 * Formats one culture-invariant trace line for an export: data type, file name, period bounds as
 * yyyyMMdd, and the content's SHA-256 as uppercase hex.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;

namespace Brimera.Objects
{
	public static class AdministrationTransferTrace
	{
		public static string Text(string dataType, string fileName, DateTime beginDate, DateTime endDate, byte[] content)
		{
			string hash;
			using (SHA256 sha = SHA256.Create())
			{
				// A null content is hashed as an empty array instead of throwing, so the trace
				// always carries a 64-character hash.
				hash = BitConverter.ToString(sha.ComputeHash(content ?? new byte[0])).Replace("-", string.Empty);
			}

			CultureInfo culture = CultureInfo.InvariantCulture;
			return string.Format(
				culture,
				"EXPORT {0} FICHIER {1} PERIODE {2} AU {3} SHA256 {4}",
				dataType,
				fileName,
				beginDate.ToString("yyyyMMdd", culture),
				endDate.ToString("yyyyMMdd", culture),
				hash);
		}
	}
}
