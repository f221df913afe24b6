namespace RenriLia.Plus.Contracts.FiscalOperations;

// État global de la rétention respectivement sur :
// - les archives fiscales dan ace.FISC_DATA
// - les demandes clients vie privées dans lab.VIEPRIV_CLIENT_REQUEST
public sealed record RetentionStatusDto(
  int FiscalObsoleteCount,
  int FiscalReadyForHardDeleteCount,
  int TotalCustomerRequestsCount,
  int AnonymizedCustomerRequestsCount,
  int ReadyForAnonymizationCount,
  int ReadyForDeletionCount,
  int ObsoleteNoEInvoicingRequestsCount
);
