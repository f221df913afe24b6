/*
 * Carries a single count returned by a fiscal operation.
 */
namespace RenriLia.Plus.Contracts.FiscalOperations;

public sealed record CountResultDto(
  int Count
);
