using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{

	/// <summary>
	/// Decoded form of the body sent to <c>apiGetModifiedProducts</c>. Two
	/// wire forms exist. A plain timestamp body parses with
	/// <see cref="TryParse"/> (IsJournal false, Since set). The journaling
	/// form is "v2|epoch|seq|since", where <see cref="Epoch"/> and
	/// <see cref="Seq"/> name the journal slice the client holds, and
	/// IsJournal is true.
	/// </summary>
	public sealed class ModifiedProductsRequest
	{
		private const string Prefix = "v2|";

		public string Epoch { get; set; }
		public long Seq { get; set; }
		public DateTime Since { get; set; }
		public bool IsJournal { get; set; }

		/// <summary>
		/// Builds the v2 body form sent by the journaling client. Every wire
		/// value is formatted CurrentCulture-independent.
		/// </summary>
		public static string FormatV2 (string epoch, long seq, DateTime since)
		{
			return Prefix + epoch + "|"
				+ seq.ToString (CultureInfo.InvariantCulture) + "|"
				+ since.ToString ("o", CultureInfo.InvariantCulture);
		}

		public static bool TryParse (string content, out ModifiedProductsRequest request)
		{
			request = null;
			if (string.IsNullOrEmpty (content)) {
				return false;
			};

			// Ordinal match, so only the exact lower-case "v2|" selects the journal form. Any
			// other body is tried as a bare timestamp.
			if (content.StartsWith (Prefix, StringComparison.Ordinal)) {
				// The limit of 4 keeps any '|' after the third one inside the since field. The
				// epoch itself must not contain '|', or the seq and since fields shift.
				string[] parts = content.Split (new char[] { '|' }, 4);
				long seq;
				DateTime since;
				if (parts.Length != 4 || !long.TryParse (parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out seq)
					|| !TryParseDate (parts[3], out since)) {
					// A v2 body that fails here returns false. It is never retried as a plain
					// timestamp.
					return false;
				};
				// An empty epoch ("v2||5|...") is accepted as an empty string.
				request = new ModifiedProductsRequest { IsJournal = true, Epoch = parts[1], Seq = seq, Since = since };
				return true;
			};

			DateTime timestamp;
			if (!TryParseDate (content, out timestamp)) {
				return false;
			};
			request = new ModifiedProductsRequest { IsJournal = false, Since = timestamp };
			return true;
		}

		private static bool TryParseDate (string text, out DateTime date)
		{
			// RoundtripKind keeps the Kind the text carries. A trailing Z gives Utc, an offset
			// gives Local, and no zone gives Unspecified.
			if (!DateTime.TryParse (text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date)) {
				return false;
			};
			// Only Utc results are shifted to local time. Unspecified ones keep their clock value
			// as written.
			if (date.Kind == DateTimeKind.Utc) {
				date = date.ToLocalTime ();
			};
			return true;
		}
	}

	[DataContract]
	public class ModifiedProductsResult
	{
		[DataMember]
		public DateTime ServerDate { get; set; }
		[DataMember]
		public Product[] Products { get; set; }
		[DataMember]
		public string Epoch { get; set; }
		[DataMember]
		public long Seq { get; set; }
		[DataMember]
		public bool ResyncRequired { get; set; }
	}
}
