using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

using System.Threading.Tasks;

/// <summary>
/// Réalise les opérations liées aux splits de base de données
/// </summary>
public class DbSplitApiService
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
  public DbSplitApiService(IUniversalApiService universalApiRequestService)
  {
    _UniversalApiRequestService = universalApiRequestService;
  }

  /// <summary>
  /// Récupère la liste des splits de base de données
  /// </summary>
  /// <param name="includeMain">Si true, inclut la base principale</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<DbSplit[]>> GetDbSplitsAsync(bool includeMain = false)
  {
    // By default the main base is left out of the list.
    GetDbSplitsRequest request = new GetDbSplitsRequest { IncludeMain = includeMain };
    return await _UniversalApiRequestService.ExecutePost<DbSplit[]>("/DbSplit/GetDbSplits",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Récupère les alertes de split pour les mois à splitter
  /// </summary>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<DbSplitAlert[]>> GetSplitAlertsAsync()
  {
    // A null body is posted, since this call needs no parameters.
    return await _UniversalApiRequestService.ExecutePost<DbSplitAlert[]>("/DbSplit/GetSplitAlerts",
      null, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Effectue le split pour les mois spécifiés
  /// </summary>
  /// <param name="archiveMonthDates">Dates des mois à splitter</param>
  /// <param name="userLogin">Login utilisateur</param>
  /// <param name="posMachineName">Nom du poste</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<DbSplit[]>> SplitMonthsAsync(DateTime[] archiveMonthDates, string userLogin, string posMachineName)
  {
    // The user and machine are sent with the split request so the server knows who ran it and from
    // which station.
    SplitMonthsRequest request = new SplitMonthsRequest
    {
      ArchiveMonthDates = archiveMonthDates,
      UserLogin = userLogin,
      PosMachineName = posMachineName
    };
    return await _UniversalApiRequestService.ExecutePost<DbSplit[]>("/DbSplit/SplitMonths",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Crée ou met à jour un split
  /// </summary>
  /// <param name="dbSplit">Split à créer ou mettre à jour</param>
  /// <param name="updateModifiedDate">Indique si la date de modification doit être mise à jour</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<DbSplit>> CreateOrUpdateSplitAsync(DbSplit dbSplit, bool updateModifiedDate = true)
  {
    // When updateModifiedDate is false, the request asks the server to leave the modification date
    // as it is.
    CreateOrUpdateSplitRequest request = new CreateOrUpdateSplitRequest
    {
      DbSplit = dbSplit,
      UpdateModifiedDate = updateModifiedDate
    };
    return await _UniversalApiRequestService.ExecutePost<DbSplit>("/DbSplit/CreateOrUpdateSplit",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }

  /// <summary>
  /// Répare un split
  /// </summary>
  /// <param name="dbSplitId">Id du split à réparer</param>
  /// <returns>Le résultat api</returns>
  public async Task<ApiResult<bool>> RepairSplitAsync(Guid dbSplitId)
  {
    RepairSplitRequest request = new RepairSplitRequest { DbSplitId = dbSplitId };
    // The result only says whether the repair succeeded; the split is not returned.
    return await _UniversalApiRequestService.ExecutePost<bool>("/DbSplit/RepairSplit",
      request, "app/json", "", "", EHttpClientConfiguration.Medium);
  }
}
