/*
 * Wraps the universal API's AccountingMapping endpoints. Each thin method builds a request and
 * sends it as a GET or POST through the injected IUniversalApiService, then hands back that call's
 * ApiResult unchanged. The composite methods chain those calls. GetPlanAsync lists the mappings,
 * picks an active profile, and loads its current and latest shipped JSON. The reset, apply and
 * save methods read the current mapping JSON, rewrite it with the editor helpers, and post it back
 * to Import with activation on. A failed step turns into a failure result carrying the server's
 * message, or NoAnswer when the message is null. The two static helpers turn mapping JSON into
 * file bytes and back.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Brimera.Objects.Accounting;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;
using ApiResult = Brimera.TechnicalServices.ApiResult<Brimera.Objects.Api.Universal.Payloads.RunAccountingExportResult>;
using SendApiResult = Brimera.TechnicalServices.ApiResult<Brimera.Objects.Api.Universal.Payloads.SendAccountingExportResult>;
using ListApiResult = Brimera.TechnicalServices.ApiResult<Brimera.Objects.Api.Universal.Payloads.ExportMappingSummary[]>;
using ModelsApiResult = Brimera.TechnicalServices.ApiResult<Brimera.Objects.Api.Universal.Payloads.AccountingExportModelSummary[]>;
using SaveModelApiResult = Brimera.TechnicalServices.ApiResult<Brimera.Objects.Api.Universal.Payloads.AccountingExportModelSummary>;
using PreviewApiResult = Brimera.TechnicalServices.ApiResult<Brimera.Objects.Api.Universal.Payloads.PreviewAccountingExportResult>;
using MonthStateApiResult = Brimera.TechnicalServices.ApiResult<Brimera.Objects.Api.Universal.Payloads.AccountingExportMonthState>;
using MappingApiResult = Brimera.TechnicalServices.ApiResult<Brimera.Objects.Api.Universal.Payloads.GetExportMappingResponse>;
using PlanApiResult = Brimera.TechnicalServices.ApiResult<Brimera.Objects.Services.BusinessServices.AccountingPlan>;
using AskApiResult = Brimera.TechnicalServices.ApiResult<string>;
using ImportApiResult = Brimera.TechnicalServices.ApiResult<Brimera.Objects.Api.Universal.Payloads.ExportMappingValidationResult>;
namespace Brimera.Objects.Services.BusinessServices;


/// <summary>
/// The injected API service is the only instance field, so calls do not depend on each other
/// through shared state.
/// </summary>
public class AccountingExportService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    /// <summary>
    /// Fallback error text, used through ?? whenever a failed result has a null ErrorMessage.
    /// </summary>
    private const string NoAnswer = "LE MOTEUR N'A PAS RÉPONDU";

    public AccountingExportService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    /// <summary>
    /// Optional arguments come after the cancellation token, so callers that skip the token must
    /// name profil and modele. Period turns empty values into null and truncates both dates to
    /// midnight.
    /// </summary>
    public Task<ApiResult> GetFileAsync(DateTime beginDate, DateTime endDate, CancellationToken cancellationToken = default, string? profil = null, string? modele = null)
    {
        var Request = Period(beginDate, endDate, profil, modele);

        return _UniversalApiRequestService.ExecutePost<RunAccountingExportResult>("/AccountingMapping/Run", Request, cancellationToken: cancellationToken);
    }

    public Task<SendApiResult> SendFileAsync(DateTime beginDate, DateTime endDate, CancellationToken cancellationToken = default, string? profil = null, string? modele = null, string? to = null)
    {
        var Request = Period(beginDate, endDate, profil, modele);
        // A blank or whitespace-only recipient is sent as null, and any other value is trimmed, so
        // "  x  " is sent as "x".
        Request.To = string.IsNullOrWhiteSpace(to) ? null : to.Trim();

        return _UniversalApiRequestService.ExecutePost<SendAccountingExportResult>("/AccountingMapping/Send", Request, cancellationToken: cancellationToken);
    }

    public Task<ListApiResult> ListMappingsAsync(CancellationToken cancellationToken = default)
    {
        return _UniversalApiRequestService.ExecuteGet<ExportMappingSummary[]>("/AccountingMapping/List", cancellationToken: cancellationToken);
    }

    public Task<ModelsApiResult> ListModelsAsync(CancellationToken cancellationToken = default)
    {
        return _UniversalApiRequestService.ExecuteGet<AccountingExportModelSummary[]>("/AccountingMapping/Models", cancellationToken: cancellationToken);
    }

    public Task<SaveModelApiResult> SaveModelAsync(SaveAccountingExportModelRequest request, CancellationToken cancellationToken = default)
    {
        return _UniversalApiRequestService.ExecutePost<AccountingExportModelSummary>("/AccountingMapping/SaveModel", request, cancellationToken: cancellationToken);
    }

    /// <summary>
    /// The result is typed as an array of model summaries rather than the single summary that
    /// SaveModelAsync returns.
    /// </summary>
    public Task<ModelsApiResult> DeleteModelAsync(string name, CancellationToken cancellationToken = default)
    {
        var request = new DeleteAccountingExportModelRequest { Nom = name };

        return _UniversalApiRequestService.ExecutePost<AccountingExportModelSummary[]>("/AccountingMapping/DeleteModel", request, cancellationToken: cancellationToken);
    }

    /// <summary>
    /// The parameter order differs from GetFileAsync: profil comes before the token and modele
    /// after it.
    /// </summary>
    public Task<PreviewApiResult> PreviewAsync(DateTime beginDate, DateTime endDate, string? profil = null, CancellationToken cancellationToken = default, string? modele = null)
    {
        var request = Period(beginDate, endDate, profil, modele);

        return _UniversalApiRequestService.ExecutePost<PreviewAccountingExportResult>("/AccountingMapping/Preview", request, cancellationToken: cancellationToken);
    }

    /// <summary>
    /// Any day within a month becomes day 1 of that month at midnight, so the time of day and the
    /// DateTime Kind are dropped.
    /// </summary>
    public Task<MonthStateApiResult> GetMonthStateAsync(string modele, DateTime month, CancellationToken cancellationToken = default)
    {
        var request = new AccountingExportMonthStateRequest
                      {
                          Modele = modele,
                          Mois = new DateTime(month.Year, month.Month, 1)
                      };

        return _UniversalApiRequestService.ExecutePost<AccountingExportMonthState>("/AccountingMapping/MonthState", request, cancellationToken: cancellationToken);
    }

    /// <summary>
    /// Callers in this class pass 0 to fetch a profile's current mapping, and a concrete version
    /// number to fetch a shipped one.
    /// </summary>
    public Task<MappingApiResult> GetMappingAsync(string profil, int version = 0, CancellationToken cancellationToken = default)
    {
        var request = new GetExportMappingRequest { Profil = profil, Version = version };

        return _UniversalApiRequestService.ExecutePost<GetExportMappingResponse>("/AccountingMapping/Get", request, cancellationToken: cancellationToken);
    }

    public async Task<PlanApiResult> GetPlanAsync(CancellationToken cancellationToken = default)
    {
        var List = await ListMappingsAsync(cancellationToken);
        if (!List.IsSuccess || List.Data == null) return PlanApiResult.Failure(List.ErrorMessage ?? NoAnswer);

        // Prefers the first summary that is both default and active, and otherwise takes the first
        // active one. For example, [A active, B default and active] picks B, while [A active, B
        // default but inactive] picks A.
        var Summary = (List.Data.FirstOrDefault(s => s.ProfilParDefaut && s.Actif) ?? List.Data.FirstOrDefault(s => s.Actif))?.Profil;
        if (Summary == null) return PlanApiResult.Failure("AUCUN MAPPING ACTIF");

        var mapping = await GetMappingAsync(Summary, 0, cancellationToken);
        if (!mapping.IsSuccess || mapping.Data == null) return PlanApiResult.Failure(mapping.ErrorMessage ?? NoAnswer);
        // The shipped lookup reuses the same list, so it must find a Livre entry for the chosen
        // profile or the whole plan fails.
        var Shipped = await GetShippedJsonAsync(List.Data, Summary, cancellationToken);

        if (!Shipped.IsSuccess) return PlanApiResult.Failure(Shipped.ErrorMessage ?? NoAnswer);

        // Shipped.Data is taken as non-null on success. Detect compares the current JSON with the
        // shipped JSON, and its result may be null, as the ?.Code check in
        // ApplyBusinessProfileAsync allows.
        return PlanApiResult.Success(new AccountingPlan
                                                  {
                                                      Summary   = mapping.Data.Summary,
                                                      Json      = mapping.Data.Json,
                                                      Mapping   = ExportMappingFile.Parse(mapping.Data.Json),
                                                      BusinessProfile = BusinessAccountProfiles.Detect(mapping.Data.Json, Shipped.Data!)
                                                  });
    }

    /// <summary>
    /// Returns 0 when the accounts already match the shipped defaults and nothing is imported, or
    /// otherwise the version number that the import reports.
    /// </summary>
    public async Task<Brimera.TechnicalServices.ApiResult<int>> ResetAccountsToDefaultAsync(string profil, CancellationToken cancellationToken = default)
    {
        var (MappingResult, ShippedResult) = await GetActiveAndShippedAsync(profil, cancellationToken);
        var Mapping = MappingResult;
        var Shipped  = ShippedResult;
        // The mapping result is checked first, so when both lookups fail its error message is the
        // one returned.
        if (!Mapping.IsSuccess || Mapping.Data == null) return Brimera.TechnicalServices.ApiResult<int>.Failure(Mapping.ErrorMessage ?? NoAnswer);
        if (!Shipped.IsSuccess || Shipped.Data == null) return Brimera.TechnicalServices.ApiResult<int>.Failure(Shipped.ErrorMessage ?? NoAnswer);

        // Short-circuits before ImportPlanAsync, so an unchanged plan never creates a new mapping
        // version.
        if (ExportMappingAccountsEditor.HasDefaultAccounts(Mapping.Data.Json, Shipped.Data)) return Brimera.TechnicalServices.ApiResult<int>.Success(0);

        return await ImportPlanAsync(ExportMappingAccountsEditor.WithDefaultAccounts(Mapping.Data.Json, Shipped.Data), cancellationToken);
    }

    public async Task<Brimera.TechnicalServices.ApiResult<int>> ApplyBusinessProfileAsync(string profil, string businessProfile, CancellationToken cancellationToken = default)
    {
        var (MappingResult, ShippedResult) = await GetActiveAndShippedAsync(profil, cancellationToken);
        var Mapping = MappingResult;
        var Shipped  = ShippedResult;
        if (!Mapping.IsSuccess || Mapping.Data == null) return Brimera.TechnicalServices.ApiResult<int>.Failure(Mapping.ErrorMessage ?? NoAnswer);
        if (!Shipped.IsSuccess || Shipped.Data == null) return Brimera.TechnicalServices.ApiResult<int>.Failure(Shipped.ErrorMessage ?? NoAnswer);

        // When Detect returns null, the comparison is null against businessProfile and only
        // matches a null argument. A matching profile returns 0 without importing.
        if (BusinessAccountProfiles.Detect(Mapping.Data.Json, Shipped.Data)?.Code == businessProfile) return Brimera.TechnicalServices.ApiResult<int>.Success(0);

        string NewJson;
        // Only ArgumentException from Apply becomes an upper-cased failure message; any other
        // exception propagates to the caller.
        try
        {
            NewJson = BusinessAccountProfiles.Apply(Mapping.Data.Json, Shipped.Data, businessProfile);
        }
        catch (ArgumentException Exception)
        {
            return Brimera.TechnicalServices.ApiResult<int>.Failure(Exception.Message.ToUpperInvariant());
        }

        return await ImportPlanAsync(NewJson, cancellationToken);
    }

    /// <summary>
    /// Unlike reset and apply, this path needs only the current mapping and does no shipped lookup.
    /// An ArgumentException from the editor becomes a failure result.
    /// </summary>
    public async Task<Brimera.TechnicalServices.ApiResult<int>> SaveAccountNumbersAsync(string profil, IReadOnlyDictionary<string, string> numbers, CancellationToken cancellationToken = default)
    {
        var Mapping = await GetMappingAsync(profil, cancellationToken: cancellationToken);
        if (!Mapping.IsSuccess || Mapping.Data == null) return Brimera.TechnicalServices.ApiResult<int>.Failure(Mapping.ErrorMessage ?? NoAnswer);

        string NewJson;

        try
        {
            NewJson = ExportMappingAccountsEditor.WithAccountNumbers(Mapping.Data.Json, numbers);
        }
        catch (ArgumentException Exception)
        {
            return Brimera.TechnicalServices.ApiResult<int>.Failure(Exception.Message.ToUpperInvariant());
        }

        return await ImportPlanAsync(NewJson, cancellationToken);
    }

    /// <summary>
    /// The list and the mapping are fetched one after the other. The mapping is fetched even when
    /// the list fails, and in that case the shipped result carries the list's error.
    /// </summary>
    private async Task<(MappingApiResult Mapping, AskApiResult Shipped)> GetActiveAndShippedAsync(string profil, CancellationToken cancellationToken)
    {
        var ListResult     = await ListMappingsAsync(cancellationToken);
        var Mapping = await GetMappingAsync(profil, 0, cancellationToken);
        var Shipped  = ListResult.IsSuccess   && ListResult.Data != null
                           ? await GetShippedJsonAsync(ListResult.Data, profil, cancellationToken)
                           : AskApiResult.Failure(ListResult.ErrorMessage ?? NoAnswer);

        return (Mapping, Shipped);
    }

    private async Task<AskApiResult> GetShippedJsonAsync(ExportMappingSummary[] summaries, string profil, CancellationToken cancellationToken)
    {
        // Takes the highest version of this profile marked Livre. For example, with versions 2 and
        // 5 shipped and 7 not shipped, version 5 is loaded.
        var Summary = summaries.Where(s => s.Profil == profil && s.Livre).OrderByDescending(s => s.Version).FirstOrDefault();
        if (Summary == null) return AskApiResult.Failure("MAPPING LIVRÉ INTROUVABLE : " + profil);

        var mapping = await GetMappingAsync(profil, Summary.Version, cancellationToken);
        return mapping.IsSuccess && mapping.Data != null
                   ? AskApiResult.Success(mapping.Data!.Json)
                   : AskApiResult.Failure(mapping.ErrorMessage ?? NoAnswer);
    }

    /// <summary>
    /// Posts the JSON without Activate, so only ImportMappingAsync sets the activation flag.
    /// </summary>
    public Task<ImportApiResult> ValidateMappingAsync(string json, CancellationToken cancellationToken = default)
    {
        var request = new ImportExportMappingRequest { Json = json };

        return _UniversalApiRequestService.ExecutePost<ExportMappingValidationResult>("/AccountingMapping/Validate", request, cancellationToken: cancellationToken);
    }

    public Task<ImportApiResult> ImportMappingAsync(string json, CancellationToken cancellationToken = default)
    {
        var request = new ImportExportMappingRequest { Json = json, Activate = true };

        return _UniversalApiRequestService.ExecutePost<ExportMappingValidationResult>("/AccountingMapping/Import", request, cancellationToken: cancellationToken);
    }

    /// <summary>
    /// Builds the name as profile, "_v", and the invariant-culture version plus ".json", so profile
    /// X at version 3 gives "X_v3.json". The content is UTF-8 without a byte-order mark.
    /// </summary>
    public static (string Name, byte[] Content) MappingFile(GetExportMappingResponse mapping)
    {
        return (mapping.Summary.Profil + "_v" + mapping.Summary.Version.ToString(CultureInfo.InvariantCulture) + ".json",
                new UTF8Encoding(false).GetBytes(mapping.Json));
    }

    public static string ReadMappingText(byte[] content)
    {
        // Skips a leading UTF-8 byte-order mark when one is present. An empty or two-byte array
        // keeps offset 0.
        var Offset = content.Length >= 3 && content[0] == 0xEF && content[1] == 0xBB && content[2] == 0xBF ? 3 : 0;

        // The decoder is built with throwOnInvalidBytes set to true, so malformed UTF-8 throws
        // instead of being replaced. The output of MappingFile decodes back to the same text.
        return new UTF8Encoding(false, true).GetString(content, Offset, content.Length - Offset);
    }

    /// <summary>
    /// Separates a failed call from a mapping that the server rejected. Only a valid import yields
    /// the new version number.
    /// </summary>
    private async Task<Brimera.TechnicalServices.ApiResult<int>> ImportPlanAsync(string json, CancellationToken cancellationToken)
    {
        var import = await ImportMappingAsync(json, cancellationToken);
        if (!import.IsSuccess || import.Data == null) return Brimera.TechnicalServices.ApiResult<int>.Failure(import.ErrorMessage ?? NoAnswer);

        // Only the first three validation errors are shown, joined by " ; ", so five errors report
        // the first three.
        return import.Data.IsValid
                   ? Brimera.TechnicalServices.ApiResult<int>.Success(import.Data.Version)
                   : Brimera.TechnicalServices.ApiResult<int>.Failure("RÉGLAGES REFUSÉS : " + string.Join(" ; ", import.Data.Errors.Take(3)));
    }

    /// <summary>
    /// Only null or empty names become null here, so a whitespace-only profil or modele is sent
    /// unchanged, unlike To in SendFileAsync. The dates keep their day but lose their time.
    /// </summary>
    private static RunAccountingExportRequest Period(DateTime beginDate, DateTime endDate, string? profil, string? modele)
    {
        return new RunAccountingExportRequest
               {
                   Modele = string.IsNullOrEmpty(modele) ? null : modele,
                   Profil = string.IsNullOrEmpty(profil) ? null : profil,
                   BeginDate = beginDate.Date,
                   EndDate   = endDate.Date
               };
    }
}

/// <summary>
/// Bundles what GetPlanAsync returns: the active mapping's summary and raw JSON, that JSON parsed,
/// and the detected business profile.
/// </summary>
public sealed class AccountingPlan
{
    public ExportMappingSummary Summary { get; set; }

    public string Json { get; set; }

    public ExportMapping Mapping { get; set; }

    /// <summary>
    /// May hold null when Detect finds no matching profile.
    /// </summary>
    public BusinessAccountProfile BusinessProfile { get; set; }
}
