using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

using System.Threading.Tasks;

/// <summary>
/// Réalise les opérations liées aux clients
/// </summary>
public class CustomerApiService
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
  public CustomerApiService(IUniversalApiService universalApiRequestService)
  {
    _UniversalApiRequestService = universalApiRequestService;
  }

  /// <summary>
  /// Créer ou mettre à jour le client depuis Sirene
  /// </summary>
  /// <param name="payload">Données du client</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<Customer>> UpsertFromSireneApiAsync(CustomerUpsertPayload payload)
  {
    // The payload is built by the caller; the server decides between creating and updating the
    // customer.
    return await _UniversalApiRequestService.ExecutePost<Customer>("/Customer/UpsertFromSirene", payload,
      "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupère les lignes de personne
  /// </summary>
  /// <param name="filters">Les filtres sur les personnes</param>
  /// <param name="orderby">Trier par autre chose que l'identifiant</param>
  /// <param name="pageSize">Taille du résultat</param>
  /// <param name="skipRows">Sauter des données</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<CustomerLineResult>> GetCustomerLinesApiAsync(CustomerFilters filters,
                                                                                        CustomerOrderby? orderby = null,
                                                                                        int? pageSize = null,
                                                                                        int? skipRows = null)
  {
    // Null sort, page size or skip values are sent as null, so the server defaults apply; for
    // example, a page size of 50 with skipRows 100 asks for the third page.
    CustomerLineRequest request = new CustomerLineRequest { CustomerFilters = filters, CustomerOrderby = orderby,
      PageSize = pageSize, SkipRows = skipRows };
    return await _UniversalApiRequestService.ExecutePost<CustomerLineResult>("/Customer/CustomerLines",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupère le client selon son identifiant
  /// </summary>
  /// <param name="customerId">Identifiant du client</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<Customer>> GetCustomerByIdApiAsync(Guid customerId)
  {
    // Reads the customer with a GET carrying the identifier, whereas the login, email and account
    // number lookups send their key in a POST.
    return await _UniversalApiRequestService.ExecuteGetWithId<Customer>("/Customer/Customer",
      customerId.ToString(), "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Sauvegarde le client
  /// </summary>
  /// <param name="customer">Client à sauvegarder</param>
  /// <param name="cancellationToken">Controller l'annulation</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<Customer>> SaveCustomerApiAsync(Customer customer,
                                                              CancellationToken cancellationToken = default)
  {
    // Only this save, the primary address call and the person details call forward the
    // cancellation token to the request.
    return await _UniversalApiRequestService.ExecutePost<Customer>("/Customer/Customer", customer,
      "app/json", "", "", EHttpClientConfiguration.Medium, cancellationToken);
  }

  /// <summary>
  /// Met à jour le client sur le serveur
  /// </summary>
  /// <param name="customer">Le client à mettre à jour</param>
  /// <param name="cancellationToken">Permet de surveiller les annulations</param>
  /// <returns>Résultat api</returns>
  public Task<ApiResult<Customer>> UpdateCustomerApiAsync(Customer customer, CancellationToken cancellationToken = default)
  {
    // Cancellation is checked once, before the call; the PUT itself does not receive the token, so
    // it cannot be stopped once it has started.
    cancellationToken.ThrowIfCancellationRequested();

    return _UniversalApiRequestService.ExecutePut<Customer>("/Customer/Customer", customer, 
        EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Supprime un client
  /// </summary>
  /// <param name="customerId">Identifiant du client</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<bool>> DeleteCustomerApiAsync(Guid customerId)
  {
    // Deletion returns a boolean result rather than the customer.
    return await _UniversalApiRequestService.ExecuteDelete("/Customer/Customer", customerId.ToString(),
      EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer tous les clients
  /// </summary>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<Customer[]>> GetCustomersApiAsync()
  {
    return await _UniversalApiRequestService.ExecuteGet<Customer[]>("/Customer/Customers",
      "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer le client selon le login
  /// </summary>
  /// <param name="login">Login</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<Customer>> GetCustomerByLoginApiAsync(string login)
  {
    // The login is sent as given, with no trimming or case change on this side.
    return await _UniversalApiRequestService.ExecutePostWithId<Customer>("/Customer/CustomerByLogin",
      login, "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer le client selon le numéro de compte
  /// </summary>
  /// <param name="accountNumber">Numéro de compte</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<Customer>> GetCustomerByAccountNumberApiAsync(string accountNumber)
  {
    return await _UniversalApiRequestService.ExecutePostWithId<Customer>("/Customer/CustomerByAccountNumber",
      accountNumber, "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer le client selon l'email
  /// </summary>
  /// <param name="email">Email</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<Customer>> GetCustomerByEmailApiAsync(string email)
  {
    return await _UniversalApiRequestService.ExecutePostWithId<Customer>("/Customer/CustomerByEmail",
      email, "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Modifier le login
  /// </summary>
  /// <param name="customerId">Client</param>
  /// <param name="newLogin">Le nouveau login</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<Customer>> ChangeLoginApiAsync(Guid customerId, string newLogin)
  {
    ChangeCustomerLoginRequest request = new ChangeCustomerLoginRequest { CustomerId = customerId,
      NewLogin = newLogin };
    return await _UniversalApiRequestService.ExecutePost<Customer>("/Customer/ChangeLogin", request,
      "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Revient avec un login sûrement disponible
  /// </summary>
  /// <param name="customerId">Client</param>
  /// <param name="candidate">Candidat login</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<string>> GetCandidateLoginApiAsync(Guid customerId, string candidate)
  {
    // Reuses the change-login request shape, but only asks for a suggestion; the login itself is
    // not changed here.
    ChangeCustomerLoginRequest request = new ChangeCustomerLoginRequest { CustomerId = customerId,
      NewLogin = candidate };
    return await _UniversalApiRequestService.ExecutePost<string>("/Customer/CandidateLogin", request,
      "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Set le numéro de compte du client
  /// </summary>
  /// <param name="customerId">La personne à modifier</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<Customer>> SetAccountNumberApiAsync(Guid customerId)
  {
    // No number is passed in; the server assigns it and returns the updated customer.
    return await _UniversalApiRequestService.ExecutePostWithId<Customer>("/Customer/AccountNumber",
      customerId.ToString(), "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Anonymise la personne
  /// </summary>
  /// <param name="customerId">La personne à anonymiser</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<Customer>> AnonymizeApiAsync(Guid customerId)
  {
    // The anonymized customer is returned, so callers should replace any copy they still hold.
    return await _UniversalApiRequestService.ExecutePostWithId<Customer>("/Customer/Anonymize",
      customerId.ToString(), "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupère les données pour le rapport d'un client
  /// </summary>
  /// <param name="customerId">Le client</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<CustomerReportResult>> GetCustomerReportApiAsync(Guid customerId)
  {
    return await _UniversalApiRequestService.ExecutePostWithId<CustomerReportResult>("/Customer/CustomerReport",
      customerId.ToString(), "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Ajouter ou mettre à jour l'adresse principale du client
  /// </summary>
  /// <param name="customerId">Le client</param>
  /// <param name="address">L'adresse</param>
  /// <param name="cancellationToken">Annulation</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<PersonAddress[]>> AddPrimaryAddressApiAsync(Guid customerId, Address address,
    CancellationToken cancellationToken = default)
  {
    // The server answers with the full address list of the person, not just the new address.
    return _UniversalApiRequestService.ExecutePost<PersonAddress[]>("/Customer/PrimaryAddress",
      new CustomerPrimaryAddressRequest { CustomerId = customerId, Address = address }, "app/json", "", "",
      EHttpClientConfiguration.Medium, cancellationToken);
  }

  /// <summary>
  /// Enregistrer les données de la personne du client
  /// </summary>
  /// <param name="request">Mise à jour</param>
  /// <param name="cancellationToken">Annulation</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<Customer>> SavePersonApiAsync(CustomerPersonRequest request,
    CancellationToken cancellationToken = default)
  {
    return _UniversalApiRequestService.ExecutePost<Customer>("/Customer/PersonDetails", request, "app/json", "", "",
      EHttpClientConfiguration.Medium, cancellationToken);
  }
}
