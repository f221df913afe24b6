using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

using System.Threading.Tasks;
/// <summary>
/// Réalise les opérations liées aux options client
/// </summary>
public class CustomerOptionApiService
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
  public CustomerOptionApiService(IUniversalApiService universalApiRequestService)
  {
    _UniversalApiRequestService = universalApiRequestService;
  }

  /// <summary>
  /// Récupère les options client selon le login
  /// </summary>
  /// <param name="request">Requête</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<CustomerOption[]>> GetCustomerOptionsByLoginApiAsync(CustomerOptionsByLoginRequest request)
  {
    return await _UniversalApiRequestService.ExecutePost<CustomerOption[]>("/CustomerOption/CustomerOptionsByLogin",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupère les options client selon la référence
  /// </summary>
  /// <param name="reference">Référence de l'option</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<CustomerOption>> GetCustomerOptionByReferenceApiAsync(string reference)
  {
    // The reference is sent as the string body of a POST, and a single option comes back, not an
    // array.
    return await _UniversalApiRequestService.ExecutePostWithId<CustomerOption>("/CustomerOption/CustomerOptionByReference",
      reference, "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Annule une option client (API)
  /// </summary>
  /// <param name="request">Requête API</param>
  /// <returns>Résultat API</returns>
  public async Task<ApiResult<CustomerOptionResult>> CancelCustomerOptionApiAsync(CancelCustomerOptionRequest request)
  {
    // Cancelling, closing and adding loyalty points all return the same option result type.
    return await _UniversalApiRequestService.ExecutePost<CustomerOptionResult>("/CustomerOption/CancelCustomerOption",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Ferme une option client
  /// </summary>
  /// <param name="request">L'API request</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<CustomerOptionResult>> CloseCustomerOptionApiAsync(CloseCustomerOptionRequest request)
  {
    return await _UniversalApiRequestService.ExecutePost<CustomerOptionResult>("/CustomerOption/CloseCustomerOption",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Ajoute une opération de points de fidélité (API)
  /// </summary>
  /// <param name="request">Requête API</param>
  /// <returns>Résultat API</returns>
  public async Task<ApiResult<CustomerOptionResult>> AddFidPointOperationApiAsync(FidPointOperationRequest request)
  {
    return await _UniversalApiRequestService.ExecutePost<CustomerOptionResult>("/CustomerOption/AddFidPointOperation",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Charger les OptionForCustomer
  /// </summary>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<OptionForCustomer[]>> GetOptionForCustomersApiAsync()
  {
    // No filter is sent; the full list comes back in one response.
    return await _UniversalApiRequestService.ExecuteGet<OptionForCustomer[]>("/CustomerOption/OptionForCustomers",
      "app/json", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer le contexte des récompenses
  /// </summary>
  /// <param name="request">Requête</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<RewardContextResult>> GetRewardContextApiAsync(RewardContextRequest request)
  {
    return await _UniversalApiRequestService.ExecutePost<RewardContextResult>("/CustomerOption/RewardContext",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer le programme de récompenses du client
  /// </summary>
  /// <param name="request">Requête</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<RewardPlanResult>> GetRewardPlanApiAsync(RewardPlanRequest request)
  {
    return await _UniversalApiRequestService.ExecutePost<RewardPlanResult>("/CustomerOption/RewardPlan",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Appliquer les récompenses sur la commande
  /// </summary>
  /// <param name="request">Requête</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<ApplyRewardsResult>> ApplyRewardsApiAsync(ApplyRewardsRequest request)
  {
    // Rewards are applied on the server; the caller receives the outcome as a result object, not
    // the order itself.
    return await _UniversalApiRequestService.ExecutePost<ApplyRewardsResult>("/CustomerOption/ApplyRewards",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Libérer une récompense
  /// </summary>
  /// <param name="request">L'objet requête</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<ReleaseRewardResult>> ReleaseRewardApiAsync(ReleaseRewardRequest request)
  {
    // Releasing a reward is a separate call from applying rewards, so a reward can be released on
    // its own.
    return await _UniversalApiRequestService.ExecutePost<ReleaseRewardResult>("/CustomerOption/ReleaseReward",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Appliquer la remise client sur la commande
  /// </summary>
  /// <param name="request">Requête</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<SalesOrder>> ApplyCustomerDiscountApiAsync(ApplyCustomerDiscountRequest request)
  {
    // The discounted order is returned by the server and should replace the caller's copy.
    return await _UniversalApiRequestService.ExecutePost<SalesOrder>("/CustomerOption/ApplyDiscount",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }
}
