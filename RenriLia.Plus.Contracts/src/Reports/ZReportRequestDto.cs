/*
 * Describes a Z report query in which only the numeric report type must be set at initialization
 * and every other field is optional.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Reports;

public sealed record ZReportRequestDto
{
	public required int ZReportTypeValue { get; init; }

	/// <summary>
	/// Both date bounds are nullable, so callers may leave either one unset.
	/// </summary>
	public DateTime? BeginDate { get; init; }

	public DateTime? EndDate { get; init; }

	/// <summary>
	/// Unset string fields default to empty rather than null.
	/// </summary>
	public string CashDrawerCode { get; init; } = string.Empty;

	public string CashDrawerPosMachineName { get; init; } = string.Empty;

	public string ReportNumber { get; init; } = string.Empty;

	public string RequestUserLogin { get; init; } = string.Empty;

	public string RequestPosMachineName { get; init; } = string.Empty;
}
