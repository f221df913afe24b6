/*
 * Reports how many fiscal archives a cleanup marked and deleted.
 */
namespace RenriLia.Plus.Contracts.FiscalOperations;

public sealed record FiscalArchiveCleanupResultDto(
  int MarkedCount,
  int DeletedCount
);
