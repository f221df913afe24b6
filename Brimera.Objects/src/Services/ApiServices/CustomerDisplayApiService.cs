using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

using System.Threading.Tasks;

/// <summary>
/// Réalise les opérations liées à l'afficheur client
/// </summary>
public class CustomerDisplayApiService
{
  /// <summary>
  /// The only dependency of this class; the call below always uses the Medium client configuration.
  /// </summary>
  private readonly IUniversalApiService _UniversalApiRequestService;

  /// <summary>
  /// Constructeur
  /// </summary>
  /// <param name="universalApiRequestService">Fournit le service pour traiter l'opération</param>
  public CustomerDisplayApiService(IUniversalApiService universalApiRequestService)
  {
    _UniversalApiRequestService = universalApiRequestService;
  }

  /// <summary>
  /// Récupère la liste des receipts
  /// </summary>
  /// <param name="request">L'objet request</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<CustomerDisplayReceipt[]>> GetReceiptsApiAsync(CustomerDisplayReceiptsRequest request)
  {
    // The request object is passed to the GET helper instead of being sent as a body, and the
    // route ends with a slash before the helper adds anything.
    return _UniversalApiRequestService.ExecuteGetWithObject<CustomerDisplayReceipt[]>("/CustomerDisplay/Receipts/", request,
      "app/json", EHttpClientConfiguration.Medium);
  }
}
