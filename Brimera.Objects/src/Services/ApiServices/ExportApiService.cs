using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

/// <summary>
/// Réalise les opérations d'export de données
/// </summary>
public class ExportApiService
{
  /// <summary>
  /// The only dependency of this class; the call below always uses the Medium client configuration.
  /// </summary>
  private readonly IUniversalApiService _UniversalApiRequestService;

  /// <summary>
  /// Constructeur
  /// </summary>
  /// <param name="universalApiService">Fournit le service pour traiter l'opération</param>
  public ExportApiService(IUniversalApiService universalApiService)
  {
    _UniversalApiRequestService = universalApiService;
  }

  /// <summary>
  /// Charger les lignes comptables filtrées
  /// </summary>
  /// <param name="filter">Critères de sélection</param>
  /// <returns>Les lignes trouvées (gzip)</returns>
  public Task<ApiResult<ExportLineDataResult>> GetExportLineDataAsync(ExportLineDataFilter filter)
  {
    // This is the only call in these services that passes "gzip" in the first slot after the
    // content type, which matches the gzip result noted in the summary.
    return _UniversalApiRequestService.ExecutePost<ExportLineDataResult>("/Export/ExportLineData", filter,
      "app/json", "gzip", "", EHttpClientConfiguration.Medium);
  }
}
