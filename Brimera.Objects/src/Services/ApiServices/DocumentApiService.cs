using Brimera.Dtos;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

using System.Threading.Tasks;

/// <summary>
/// Réalise les opérations liées aux documents
/// </summary>
public class DocumentApiService
{
  /// <summary>
  /// Every call in this class goes through this one shared service, always with the Medium client
  /// configuration.
  /// </summary>
  private readonly IUniversalApiService _UniversalApiRequestService;

  /// <summary>
  /// Constructeur
  /// </summary>
  /// <param name="universalApiService">Fournit le service pour traiter l'opération</param>
  public DocumentApiService(IUniversalApiService universalApiService)
  {
    _UniversalApiRequestService = universalApiService;
  }

  /// <summary>
  /// Envoyer le document de commande
  /// </summary>
  /// <param name="document">Le document</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<OrderDocumentResult>> PostOrderDocumentAsync(OrderDocument document)
  {
    return _UniversalApiRequestService.ExecutePost<OrderDocumentResult>("/Document/OrderDocument", document,
      "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Envoyer le document de commande pour vérification
  /// </summary>
  /// <param name="document">Le document</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<OrderDocumentResult>> CheckOrderDocumentAsync(OrderDocument document)
  {
    // Same route family and payload as the post call, but sent to the check route, so the document
    // can be verified without being posted.
    return _UniversalApiRequestService.ExecutePost<OrderDocumentResult>("/Document/CheckOrderDocument", document,
      "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Mettre à jour le document de commande existant
  /// </summary>
  /// <param name="document">Le document</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<OrderDocumentResult>> UpdateOrderDocumentAsync(OrderDocument document)
  {
    // Updating uses a PUT and, unlike the POST calls, passes no content type.
    return _UniversalApiRequestService.ExecutePut<OrderDocumentResult>("/Document/UpdateOrderDocument", document,
      EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Envoyer le document de reçu
  /// </summary>
  /// <param name="document">Le document</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<ReceiptDocumentResult>> PostReceiptDocumentAsync(ReceiptDocument document)
  {
    return _UniversalApiRequestService.ExecutePost<ReceiptDocumentResult>("/Document/ReceiptDocument", document,
      "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupérer le document de vente
  /// </summary>
  /// <param name="salesOrderId">L'identifiant de la vente</param>
  /// <returns>Le résultat api</returns>
  public Task<ApiResult<ReceiptDocument>> GetReceiptDocumentAsync(Guid salesOrderId) 
  {
    // The receipt is fetched by the sales order identifier, not by any receipt identifier.
    return _UniversalApiRequestService.ExecuteGetWithId<ReceiptDocument>("/Document/GetReceiptDocument",
      salesOrderId.ToString(), "app/json", EHttpClientConfiguration.Medium);
  }
}
