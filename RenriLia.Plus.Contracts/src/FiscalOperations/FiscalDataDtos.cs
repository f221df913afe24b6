/*
 * Two positional records with value equality carry fiscal archive data: a compact one for list
 * rows and a fuller one for a single archive.
 */
using System;

namespace RenriLia.Plus.Contracts.FiscalOperations;

/// <summary>
/// List row shape that leaves out the signature and data strings and holds only a byte count.
/// </summary>
public sealed record FiscalArchiveListItemDto(
    Guid Id,
    string PosMachineName,
    string BusinessEntityName,
    string PeriodNumber,
    DateTime BeginDate,
    DateTime EndDate,
    string PeriodType,
    bool IsActive,
    int Version,
    string EReportingStatus,
    DateTime CreatedAt,
    bool IsMarkedForDeletion,
    int SizeInBytes
);

/// <summary>
/// Adds the signature, data, aggregated data and file name; DeletionMarkedAt is the only nullable
/// date.
/// </summary>
public sealed record FiscalArchiveDetailDto(
    Guid Id,
    string PosMachineName,
    string BrimeraCode,
    string BusinessEntityName,
    string PeriodNumber,
    DateTime BeginDate,
    DateTime EndDate,
    string Signature,
    string PeriodType,
    bool IsActive,
    int Version,
    string Data,
    string AggregatedData,
    string EReportingStatus,
    DateTime CreatedAt,
    bool IsMarkedForDeletion,
    DateTime? DeletionMarkedAt,
    string FileName
);
