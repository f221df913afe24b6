/*
 * Records the progress of reward operations as text lines in a FidelityProgramData's Operations
 * list, one pipe-separated line per operation, each starting with OP:. ToLine writes a marker as a
 * line and TryParse reads one back. ReadAll parses the whole list and skips lines that are not
 * markers, and the Find methods query that parsed list. Write either overwrites a marker with the
 * same OperationId or appends a new one and keeps at most six lines, while Remove rebuilds the
 * list without one operation. Each call parses the list again, so nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects;

public sealed class RewardOperationMarker
{
	public const string Prefix = "OP:";
	/// <summary>
	/// Write trims the oldest lines until no more than this many remain.
	/// </summary>
	public const int MaxOperations = 6;
	public const string StateBegin = "BEGIN";
	public const string StateLines = "LINES";
	public const string StateDone = "DONE";
	public const string StateReleased = "RELEASED";

	public const string TargetNew = "NEW";
	public const string TargetExisting = "EXISTING";
	public const string TargetVoucher = "VOUCHER";
	public const string TargetReduction = "REDUCTION";
	public const string TargetOffer = "OFFER";

	/// <summary>
	/// Index of the last field, Comment, so a line needs FieldCount + 1 pieces after the prefix to
	/// parse.
	/// </summary>
	private const int FieldCount = 12;

	public Guid OperationId { get; set; }

	public string State { get; set; }

	public string Target { get; set; }

	public string Effect { get; set; }

	public Guid? SalesOrderId { get; set; }

	public Guid? SalesOrderDetailId { get; set; }

	public double? Qty { get; set; }

	public double? LineQty { get; set; }

	public decimal? Points { get; set; }

	public Guid? ReleaseOperationId { get; set; }

	public string OfferCode { get; set; }

	public string ProductName { get; set; }

	public string Comment { get; set; }

	/// <summary>
	/// Writes 13 fields after the prefix: Guids in the 32-digit "N" form, numbers in the invariant
	/// culture, and an empty field for each absent value. OfferCode and ProductName pass through
	/// Clean, but Comment stays raw and last, which still reads back because TryParse splits into
	/// at most 13 pieces.
	/// </summary>
	public string ToLine()
	{
		return Prefix + Format(OperationId) + "|" + State + "|" + Target + "|" + Effect + "|" + Format(SalesOrderId) + "|" + Format(SalesOrderDetailId) + "|" + Format(Qty) + "|" + Format(LineQty) + "|" + (Points.HasValue ? Points.Value.ToString(CultureInfo.InvariantCulture) : string.Empty) + "|" + Format(ReleaseOperationId) + "|" + Clean(OfferCode) + "|" + Clean(ProductName) + "|" + Comment;
	}

	public static bool TryParse(string line, out RewardOperationMarker marker)
	{
		marker = null;
		if (line == null || !line.StartsWith(Prefix, StringComparison.Ordinal))
		{
			return false;
		}

		// The limit of 13 keeps any pipes inside the trailing Comment in the last piece.
		var parts = line.Substring(Prefix.Length).Split('|', 13);
		// A bad OperationId rejects the whole line, but the other Guid fields that fail to parse
		// just become null.
		if (parts.Length <= FieldCount || !Guid.TryParseExact(parts[0], "N", out var operationId))
		{
			return false;
		}

		// decimal.Parse and ParseDouble throw on a non-empty value they cannot read, so such a
		// line raises an exception instead of returning false.
		marker = new RewardOperationMarker
		{
			OperationId = operationId,
			State = parts[1],
			Target = parts[2],
			Effect = parts[3],
			SalesOrderId = ParseGuid(parts[4]),
			SalesOrderDetailId = ParseGuid(parts[5]),
			Qty = ParseDouble(parts[6]),
			LineQty = ParseDouble(parts[7]),
			Points = parts[8].Length == 0 ? null : decimal.Parse(parts[8], CultureInfo.InvariantCulture),
			ReleaseOperationId = ParseGuid(parts[9]),
			OfferCode = parts[10],
			ProductName = parts[11],
			Comment = parts[FieldCount]
		};
		return true;
	}

	public static List<RewardOperationMarker> ReadAll(FidelityProgramData data)
	{
		var markers = new List<RewardOperationMarker>();
		foreach (var line in data.Operations)
		{
			if (TryParse(line, out var marker))
			{
				markers.Add(marker);
			}
		}
		return markers;
	}

	public static RewardOperationMarker Find(FidelityProgramData data, Guid operationId)
	{
		return ReadAll(data).FirstOrDefault(it => it.OperationId == operationId);
	}

	public static RewardOperationMarker FindRelease(FidelityProgramData data, Guid releaseOperationId)
	{
		return ReadAll(data).FirstOrDefault(it => it.State == StateReleased && it.ReleaseOperationId == releaseOperationId);
	}

	public static RewardOperationMarker FindApplied(FidelityProgramData data, Guid salesOrderId)
	{
		// LastOrDefault picks the most recently written DONE marker for the order.
		return ReadAll(data).LastOrDefault(it => it.State == StateDone && it.SalesOrderId == salesOrderId);
	}

	public static void Write(FidelityProgramData data, RewardOperationMarker marker)
	{
		var line = marker.ToLine();
		// The index comes from the parsed markers and is applied directly to data.Operations.
		var index = ReadAll(data).FindIndex(it => it.OperationId == marker.OperationId);
		if (index >= 0)
		{
			data.Operations[index] = line;
			return;
		}

		data.Operations.Add(line);
		// Only an append can grow the list, so trimming happens only here: with six lines, adding
		// a seventh drops the first.
		while (data.Operations.Count > MaxOperations)
		{
			data.Operations.RemoveAt(0);
		}
	}

	public static void Remove(FidelityProgramData data, Guid operationId)
	{
		// Rebuilds from the parsed markers, so lines that are not markers are dropped and every
		// kept marker is written out again.
		var markers = ReadAll(data);
		data.Operations.Clear();
		foreach (var marker in markers.Where(it => it.OperationId != operationId))
		{
			data.Operations.Add(marker.ToLine());
		}
	}

	private static string Clean(string value)
	{
		// Stops free text from adding field separators or line breaks.
		return (value ?? string.Empty).Replace('|', '/').Replace('\r', ' ').Replace('\n', ' ');
	}

	private static string Format(Guid id)
	{
		return id.ToString("N");
	}

	private static string Format(Guid? id)
	{
		return id.HasValue ? id.Value.ToString("N") : string.Empty;
	}

	private static string Format(double? value)
	{
		// "R" round-trips the double, so parsing the text gives back the same value.
		return value.HasValue ? value.Value.ToString("R", CultureInfo.InvariantCulture) : string.Empty;
	}

	private static double? ParseDouble(string value)
	{
		return value.Length == 0 ? null : double.Parse(value, CultureInfo.InvariantCulture);
	}

	private static Guid? ParseGuid(string value)
	{
		return Guid.TryParseExact(value, "N", out var guid) ? guid : null;
	}
}
