/*
 * Carries e-reporting settings: a start date, an on-demand fiscal-archive flag, a send deadline of
 * 1–365 days (default 2), an optional alert email of up to 254 characters, and an alert level of
 * 0–2 (default 1).
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Settings;

public sealed record UpdateGeneralEReportingSettingsRequest(
    [property: Required] DateTime ReportingStartDate,
    [property: Required] bool AllowOnDemandFiscalArchiveGeneration,
    [property: Range(1, 365, ErrorMessage = "The send deadline must be between 1 and 365 days.")]
    int SendDaysBeforeDeadline = 2,
    [property: StringLength(254)]
    string? AlertEmail = null,
    [property: Range(0, 2, ErrorMessage = "Select a valid email alert level.")]
    int EmailLevel = 1);
