using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

using System.Threading.Tasks;

/// <summary>
/// Réalise les opérations liées au compte client
/// </summary>
public class CustomerAccountApiService
{
  /// <summary>
  /// Every call in this class goes through this one shared service, always with the Medium client
  /// configuration.
  /// </summary>
  private readonly IUniversalApiService _UniversalApiRequestService;

  /// <summary>
  /// Constructeur
  /// </summary>
  /// <param name="universalApiRequestService">Fournit le service pour traiter l'opération</param>
  public CustomerAccountApiService(IUniversalApiService universalApiRequestService)
  {
    _UniversalApiRequestService = universalApiRequestService;
  }

  /// <summary>
  /// Récupérer le solde du client
  /// </summary>
  /// <param name="customerId">Le client</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<CustomerAccountResult>> GetAccountBalanceApiAsync(Guid customerId)
  {
    // The identifier is sent as its string form in the body of a POST, so the balance is read
    // through a POST rather than a GET.
    return await _UniversalApiRequestService.ExecutePostWithId<CustomerAccountResult>("/CustomerAccount/AccountBalance",
      customerId.ToString(), "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Vérifier si le compte peut commander (API)
  /// </summary>
  /// <param name="request">La requête</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<OutstandingCheck>> CheckAuthorizedOutstandingAsync(CheckOutstandingRequest request)
  {
    // The two empty strings after the content type are passed unchanged to the universal service;
    // this file gives them no meaning.
    return _UniversalApiRequestService.ExecutePost<OutstandingCheck>("/CustomerOutstanding/Check", request,
      "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Forcer (API)
  /// </summary>
  /// <param name="request">La requête</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<OutstandingCheck>> ForceAuthorizedOutstandingAsync(ForceOutstandingRequest request)
  {
    // Same route family and result type as the check call, so callers can treat a forced result
    // like a checked one.
    return _UniversalApiRequestService.ExecutePost<OutstandingCheck>("/CustomerOutstanding/Force", request,
      "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer le compte d'un client
  /// </summary>
  /// <param name="request">La requête</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<ReportPrintResult>> GetAccountsToDateApiAsync(CustomerAccountsToDateRequest request)
  {
    return _UniversalApiRequestService.ExecutePost<ReportPrintResult>("/CustomerAccount/AccountsToDate", request,
      "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupère les encours client
  /// </summary>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<CustomerOutstanding[]>> GetCustomerOutstandingsApiAsync()
  {
    // No filter is sent; the whole list of outstandings comes back in one response.
    return _UniversalApiRequestService.ExecuteGet<CustomerOutstanding[]>("/CustomerOutstanding/List",
      "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Modifier un encours autorisé
  /// </summary>
  /// <param name="request">L'encours à modifier</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<string>> SetAuthorizedOutstandingApiAsync(SetAuthorizedOutstandingRequest request)
  {
    return _UniversalApiRequestService.ExecutePost<string>("/CustomerOutstanding/Set", request, "app/json", "", "",
      EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Charger les opérations du compte client
  /// </summary>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<CustomerAccountLine[]>> GetAccountLinesApiAsync()
  {
    // No customer is passed here, so any narrowing to one account is left to the server or to the
    // caller.
    return await _UniversalApiRequestService.ExecuteGet<CustomerAccountLine[]>("/CustomerAccount/AccountLines",
      "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Ajouter une transaction sur le compte du client
  /// </summary>
  /// <param name="request">Ajout en compta</param>
  /// <returns>Le résultat</returns>
  public async Task<ApiResult<SalesOrderPaymentResult>> AddTransactionApiAsync(CustomerAccountTransactionRequest request)
  {
    // The transaction is returned as a sales order payment result, not as an account line.
    return await _UniversalApiRequestService.ExecutePost<SalesOrderPaymentResult>("/CustomerAccount/Transaction",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Exécuter une transaction liée à la vente avoir
  /// </summary>
  /// <param name="request">Règlement</param>
  /// <returns>Le résultat</returns>
  public async Task<ApiResult<CustomerTransactionResult>> ExecuteSalesOrderTransactionApiAsync(CustomerTransactionRequest request)
  {
    // Unlike the plain transaction call, this one returns a customer transaction result, the same
    // type the settlement cancellation returns.
    return await _UniversalApiRequestService.ExecutePost<CustomerTransactionResult>("/CustomerAccount/SalesOrderTransaction", request, 
      "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Ajoute le compte du client sur la vente en cours de modification
  /// </summary>
  /// <param name="request">La requête</param>
  /// <returns>Le résultat</returns>
  public async Task<ApiResult<SalesOrder>> AddSalesOrderToAccountAsync(AddToCustomerAccountRequest request)
  {
    // The server returns the sales order, so callers should continue with the returned order
    // instead of their local copy.
    return await _UniversalApiRequestService.ExecutePost<SalesOrder>("/CustomerAccount/AddSalesOrderToAccount",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer les données du compte client
  /// </summary>
  /// <param name="request">Requête</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<ReportPrintResult>> GetAccountReportApiAsync(CustomerAccountReportRequest request)
  {
    return await _UniversalApiRequestService.ExecutePost<ReportPrintResult>("/CustomerAccount/AccountReport",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer les opérations du compte client
  /// </summary>
  /// <param name="request">Requête</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<ReportPrintResult>> GetAccountOperationsApiAsync(CustomerAccountOperationsRequest request)
  {
    return await _UniversalApiRequestService.ExecutePost<ReportPrintResult>("/CustomerAccount/AccountOperations",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer les données d'une transaction client
  /// </summary>
  /// <param name="request">Requête</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<ReportPrintResult>> GetTransactionReportAsync(CustomerTransactionReportRequest request)
  {
    return _UniversalApiRequestService.ExecutePost<ReportPrintResult>("/CustomerAccount/TransactionReport",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer les factures / avoirs du client selon un filtre avancé
  /// </summary>
  /// <param name="filter">Le filtre</param>
  /// <returns>Résultat API</returns>
  public Task<ApiResult<BillDocument[]>> GetBillDocumentsApiAsync(BillDocumentFilter filter)
  {
    // The filter is sent in the body of a POST, so filters of any size avoid query string limits.
    return _UniversalApiRequestService.ExecutePost<BillDocument[]>(
      "/Billing/BillDocuments", filter, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Charger le tableau de bord des documents de facturation
  /// </summary>
  /// <param name="customerId">Client (null = tous)</param>
  /// <returns>Résultat API</returns>
  public Task<ApiResult<BillDashboard>> GetBillDashboardApiAsync(Guid? customerId = null)
  {
    // A null customer is sent as Guid.Empty, because the body must carry a value; the empty
    // identifier stands for all customers.
    return _UniversalApiRequestService.ExecutePost<BillDashboard>(
      "/Billing/BillDashboard", customerId ?? Guid.Empty, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Générer le PDF d'un document de facturation (facture ou avoir)
  /// </summary>
  /// <param name="salesOrderId">Document</param>
  /// <param name="userLogin">Utilisateur à l'origine de l'action</param>
  /// <param name="posMachineName">Poste à l'origine de l'impression</param>
  /// <param name="archiveYear">Année de l'archive</param>
  /// <param name="archiveMonth">Mois de l'archive</param>
  /// <returns>PDF (ApiResult.Data)</returns>
  public Task<ApiResult<byte[]>> GetBillPdfApiAsync(Guid salesOrderId, string? userLogin = null,
    string? posMachineName = null, int? archiveYear = null, int? archiveMonth = null)
  {
    // Optional values left null are still sent as null properties of the request; the archive year
    // and month are only set when the caller supplies them.
    return _UniversalApiRequestService.ExecutePost<byte[]>(
      "/Billing/BillPdf",
      new BillPdfRequest { SalesOrderId = salesOrderId, UserLogin = userLogin, PosMachineName = posMachineName,
        ArchiveYear = archiveYear, ArchiveMonth = archiveMonth },
      "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Charger le contenu complet d'un document de facturation
  /// </summary>
  /// <param name="request">Demande</param>
  /// <returns>Contenu du document</returns>
  public Task<ApiResult<BillContent>> GetBillContentApiAsync(BillContentRequest request)
  {
    return _UniversalApiRequestService.ExecutePost<BillContent>(
      "/Billing/BillContent", request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Charger le détail des règlements d'une facture
  /// </summary>
  /// <param name="request">Demande</param>
  /// <returns>Résultat</returns>
  public Task<ApiResult<InvoicePaymentsResult>> GetInvoicePaymentsApiAsync(InvoicePaymentsRequest request)
  {
    return _UniversalApiRequestService.ExecutePost<InvoicePaymentsResult>(
      "/Billing/InvoicePayments", request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Annuler une ou plusieurs lignes de règlement d'une facture
  /// </summary>
  /// <param name="request">Lignes à annuler et contexte</param>
  /// <returns>Résultat</returns>
  public Task<ApiResult<CustomerTransactionResult>> CancelInvoiceSettlementApiAsync(CancelInvoiceSettlementRequest request)
  {
    // Several settlement lines can be cancelled in one request.
    return _UniversalApiRequestService.ExecutePost<CustomerTransactionResult>(
      "/CustomerAccount/CancelInvoiceSettlement", request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Envoyer une relance de facture
  /// </summary>
  /// <param name="request">La requête</param>
  /// <returns>Résultat API</returns>
  public Task<ApiResult<InvoiceReminderResult>> SendInvoiceReminderApiAsync(InvoiceReminderRequest request)
  {
    // The reminder is sent by the server; the caller only receives its result.
    return _UniversalApiRequestService.ExecutePost<InvoiceReminderResult>(
      "/Billing/InvoiceReminder", request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }
}
