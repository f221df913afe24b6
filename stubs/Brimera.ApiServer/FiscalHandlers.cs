// Stand-in for the Brimera API server, which is not in this code: the back office's fiscal routes, worked out when asked
// from the sales orders kept. The period grand totals (FiscalArchiveApiService, the closed periods page) are the
// business days over, per machine, with the sum of their closed orders (canceled and lost ones left out). The anomalies summary
// (SalesOrderIssuesApiService) counts what the kept orders show: canceled orders, negative tickets, canceled, free and
// discounted lines, receipts and notes printed (a note printed again counts as reprinted), and the lines of lost orders
// (apart from the sales, as in the statistics). Aborts, quantity and payment corrections, manual drawer openings and
// duplicates are not worked out from the till's event log nor its duplicate records: they stay at zero. The fiscal configuration is the establishment kept (its tax regime, VAT on
// debits and currency) with the sales types and whether each is on site; validating it keeps what is sent and dates the
// validation, unless the establishment changed since the page read it. What else the server checks is told nowhere.
// The accounting export models are kept by name (a save renames when it names the former one; auto-send is never turned on:
// nothing here sends mail). The export mappings are files delivered by their provider; those kept (AccountingMapping: the
// summary's members and the raw Json) are listed and read as they are, and the preview and the file of a period are the
// project's own engine (AccountingMappingEngine) run with the mapping of the profile asked (else the model's, else the
// default active one) over the orders closed in the period: their sold lines and payments. Nothing in the code brings a
// mapping in (the plan page offers its import only once a plan is shown), so on the seed's data the list is empty and a
// preview or file is refused for want of an active mapping. Sending is refused (no mail here), so a month over stays to do.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Brimera.Objects;
using Brimera.Objects.Accounting;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    private void MapFiscal()
    {
        Map("/FiscalArchive/GetPeriodGrandTotals/", call => call.Ok(PeriodGrandTotals(call.Body<GetArchivesRequest>())));
        Map("/FiscalConfiguration", call => call.Ok(FiscalConfiguration()));
        Map("/FiscalConfiguration/Validate", ValidateFiscalConfiguration);
        Map("/AccountingMapping/Models", call => call.Ok(AccountingModels()));
        Map("/AccountingMapping/SaveModel", SaveAccountingModel);
        Map("/AccountingMapping/DeleteModel", DeleteAccountingModel);
        Map("/AccountingMapping/List", call => call.Ok(_Store.All(AccountingMapping).Select(MappingSummary).ToArray()));
        Map("/AccountingMapping/Get", call => call.Body<GetExportMappingRequest>() is var request && KeptMapping(request.Profil, request.Version) is { } mapping
            ? call.Ok(new GetExportMappingResponse { Summary = MappingSummary(mapping), Json = Text(mapping, "Json") })
            : Call.Refuse(ApiResponseStatusCodes.NotFound, "No such mapping"));
        Map("/AccountingMapping/MonthState", call => call.Ok(MonthState(call.Body<AccountingExportMonthStateRequest>())));
        Map("/AccountingMapping/Preview", call => RunAccountingExport(call, preview: true));
        Map("/AccountingMapping/Run", call => RunAccountingExport(call, preview: false));
        Map("/AccountingMapping/Send", call => Call.Refuse(ApiResponseStatusCodes.BusinessRefusal, "AUCUN ENVOI DE COURRIEL ICI"));
        Map("/ZReport/SalesOrderIssues", call => call.Ok(SalesOrderIssues(call.Body<SalesOrderIssuesFilter>())));
    }

    /// <summary>The closed orders of each business day over within the bounds asked, a period per day and machine.</summary>
    private List<PeriodGrandTotalDto> PeriodGrandTotals(GetArchivesRequest request) => _Store.All("SalesOrder")
        .Where(order => (int)Number(order["Status"]) != StatusCanceled && !IsLost(order))
        .Select(order => (Order: order, Closed: Date(order["ClosedDate"])))
        .Where(sale => sale.Closed is { } closed && closed < DateTime.Today
            && (request.BeginDate == null || closed >= request.BeginDate) && (request.EndDate == null || closed <= request.EndDate))
        .GroupBy(sale => (Day: sale.Closed.Value.Date, Machine: Text(sale.Order, "ClosedPosMachineName") ?? string.Empty))
        .Select(period => new PeriodGrandTotalDto
        {
            PeriodGrandTotalId = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(period.Key.Machine + "/" + period.Key.Day.ToString("yyyyMMdd", CultureInfo.InvariantCulture)))),
            OperationDate = period.Max(sale => sale.Closed.Value),
            IsArchived = period.All(sale => (int)Number(sale.Order["Status"]) == StatusArchived),
            CreatePosMachineName = period.Key.Machine,
            PeriodNumber = period.Key.Day.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
            BeginDate = period.Key.Day,
            EndDate = period.Key.Day.AddDays(1).AddTicks(-1),
            GrandTotalValue = period.Sum(sale => Number(sale.Order["TotalDue"])),
        })
        .OrderBy(period => period.BeginDate).ThenBy(period => period.CreatePosMachineName)
        .ToList();

    /// <summary>The anomalies of the orders closed or canceled from the begin asked up to its end excluded.</summary>
    private SalesOrderIssuesReportItem SalesOrderIssues(SalesOrderIssuesFilter filter)
    {
        var orders = _Store.All("SalesOrder").Where(order => (Date(order["ClosedDate"]) ?? Date(order["CreateDate"])) is { } date
                && date >= filter.BeginDate && date < filter.EndDate
                && (Date(order["ClosedDate"]) != null || (int)Number(order["Status"]) == StatusCanceled))
            .ToList();
        var canceled = orders.Where(order => (int)Number(order["Status"]) == StatusCanceled).ToList();
        var lost = orders.Except(canceled).Where(IsLost).ToList();
        var sold = orders.Except(canceled).Except(lost).ToList();
        var details = sold.SelectMany(order => Items(order["SalesOrderDetails"])).ToList();
        var lines = details.Where(detail => (int)Number(detail["Status"]) != StatusCanceled).ToList();
        var lostLines = lost.SelectMany(order => Items(order["SalesOrderDetails"])).Where(detail => (int)Number(detail["Status"]) != StatusCanceled).ToList();
        var detailsCanceled = details.Except(lines).ToList();
        var free = lines.Where(detail => (bool?)detail["IsFree"] == true).ToList();
        var discounted = lines.Where(detail => (bool?)detail["IsFree"] != true && Number(detail["DiscountValue"]) > 0).ToList();
        int Count(JObject order, string name) => (int?)order[name] ?? 0;
        return new SalesOrderIssuesReportItem
        {
            SalesOrderCount = sold.Count,
            SalesOrderCancelCount = canceled.Count,
            SalesOrderCancelValue = canceled.Sum(order => Number(order["TotalDue"])),
            SalesOrderNegativeCount = sold.Count(order => Number(order["TotalDue"]) < 0),
            SalesOrderDetailCancelCount = detailsCanceled.Count,
            SalesOrderDetailCancelValue = detailsCanceled.Sum(detail => Number(detail["TotalDue"])),
            SalesOrderDetailFreeCount = free.Count,
            SalesOrderDetailFreeQty = (double)free.Sum(detail => Number(detail["Qty"])),
            SalesOrderDetailFreeValue = free.Sum(detail => Number(detail["UnitPrice"]) * Number(detail["Qty"])),
            SalesOrderDetailDiscountCount = discounted.Count,
            SalesOrderDetailDiscountQty = (double)discounted.Sum(detail => Number(detail["Qty"])),
            SalesOrderDetailDiscountValue = discounted.Sum(detail => Number(detail["DiscountValue"])),
            SalesOrderDetailLostCount = lostLines.Count,
            SalesOrderDetailLostQty = (double)lostLines.Sum(detail => Number(detail["Qty"])),
            SalesOrderDetailLostValue = lostLines.Sum(detail => Number(detail["TotalDue"])),
            SalesOrderReceiptPrintCount = sold.Sum(order => Count(order, "SalesOrderReceiptPrintCount")),
            SalesOrderNotePrintCount = sold.Sum(order => Count(order, "SalesOrderNoteCount")),
            SalesOrderMultiNotePrintCount = sold.Sum(order => Math.Max(0, Count(order, "SalesOrderNoteCount") - 1)),
        };
    }

    private FiscalConfigurationState FiscalConfiguration()
    {
        JObject entity = _Store.All("BusinessEntity").FirstOrDefault() ?? new JObject();
        var state = entity.ToObject<FiscalConfigurationState>();
        state.BusinessEntityModifiedDate = Date(entity["xModifiedDate"]);
        state.SalesTypes = _Store.All("SalesType").Select(type => new FiscalConfigurationSalesType
        {
            SalesTypeId = Guid.Parse(Text(type, "SalesTypeId")),
            Name = Text(type, "Name"),
            IsOnSite = (bool?)type["IsOnSite"] == true,
        }).ToList();
        return state;
    }

    private ApiResponse ValidateFiscalConfiguration(Call call)
    {
        var request = call.Body<FiscalConfigurationRequest>();
        JObject entity = _Store.All("BusinessEntity").FirstOrDefault();
        if (entity == null)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, "No establishment");
        }
        if (Date(entity["xModifiedDate"]) is { } modified && modified != request.BusinessEntityModifiedDate)
        {
            return Call.Refuse(ApiResponseStatusCodes.BusinessRefusal, "The establishment changed since it was read");
        }
        foreach (JObject type in _Store.All("SalesType"))
        {
            type["IsOnSite"] = request.OnSiteSalesTypeIds.Contains(Guid.Parse(Text(type, "SalesTypeId")));
            _Store.Put("SalesType", type);
        }
        entity["TaxRegime"] = request.TaxRegime;
        entity["VatOnDebits"] = request.VatOnDebits;
        entity["CurrencyCode"] = request.CurrencyCode;
        entity["RfeValidatedDate"] = Now();
        _Store.Put("BusinessEntity", entity);
        return call.Ok(new FiscalConfigurationResult { RfeValidatedDate = Date(entity["RfeValidatedDate"]) });
    }

    private const string AccountingModel = "AccountingExportModel";

    private AccountingExportModelSummary[] AccountingModels() => _Store.All(AccountingModel)
        .Select(model => model.ToObject<AccountingExportModelSummary>())
        .OrderBy(model => model.Nom, StringComparer.OrdinalIgnoreCase)
        .ToArray();

    private ApiResponse SaveAccountingModel(Call call)
    {
        var request = call.Body<SaveAccountingExportModelRequest>();
        if (string.IsNullOrWhiteSpace(request.Nom))
        {
            return Call.Refuse(ApiResponseStatusCodes.BadRequest, "No model name");
        }
        string former = string.IsNullOrWhiteSpace(request.AncienNom) ? request.Nom : request.AncienNom;
        JObject model = _Store.Get(AccountingModel, former) ?? new JObject();
        if (!Is(former, request.Nom))
        {
            _Store.Delete(AccountingModel, former);
        }
        model[Entities.KeyOf(AccountingModel)] = request.Nom.Trim();
        model["Nom"] = request.Nom.Trim();
        model["Profil"] = request.Profil;
        model["Granularity"] = request.Granularity;
        model["PaymentsSource"] = request.PaymentsSource;
        model["Destinataires"] = string.IsNullOrWhiteSpace(request.Destinataires) ? null : request.Destinataires.Trim();
        model["Periodicite"] = request.Periodicite;
        model["DebutPeriode"] = request.DebutPeriode;
        model["ProchainEnvoi"] = request.ProchainEnvoi;
        model["EnvoiAuto"] = false;
        model["Journaux"] = new JArray(request.Journaux ?? new List<string>());
        return call.Ok(_Store.Put(AccountingModel, model).ToObject<AccountingExportModelSummary>());
    }

    private ApiResponse DeleteAccountingModel(Call call) =>
        _Store.Delete(AccountingModel, call.Body<DeleteAccountingExportModelRequest>().Nom ?? string.Empty)
            ? call.Ok(AccountingModels())
            : Call.Refuse(ApiResponseStatusCodes.NotFound, "No such model");

    private const string AccountingMapping = "AccountingMapping";

    private static ExportMappingSummary MappingSummary(JObject mapping)
    {
        var summary = mapping.ToObject<ExportMappingSummary>();
        summary.Empreinte = ExportMappingFile.Fingerprint(Text(mapping, "Json"));
        return summary;
    }

    /// <summary>A profile's mapping of that version, or its active one (version 0); no profile: the default active one, else the first active.</summary>
    private JObject KeptMapping(string profil, int version) => _Store.All(AccountingMapping)
        .Where(mapping => (string.IsNullOrEmpty(profil) || Is(Text(mapping, "Profil"), profil))
            && (version == 0 ? (bool?)mapping["Actif"] == true : (int?)mapping["Version"] == version))
        .OrderByDescending(mapping => string.IsNullOrEmpty(profil) && (bool?)mapping["ProfilParDefaut"] == true)
        .FirstOrDefault();

    /// <summary>Nothing is sent from here: a month over is to do, the current one not yet due.</summary>
    private AccountingExportMonthState MonthState(AccountingExportMonthStateRequest request) => new()
    {
        Etat = request.Mois.AddMonths(1) <= DateTime.Today ? AccountingExportMonthState.ToDo : AccountingExportMonthState.NotAvailable,
        CabinetMails = Text(_Store.Get(AccountingModel, request.Modele ?? string.Empty) ?? new JObject(), "Destinataires"),
    };

    /// <summary>The engine's entries for the period (its end day included) with the model's payments source and journals.</summary>
    private ApiResponse RunAccountingExport(Call call, bool preview)
    {
        var request = call.Body<RunAccountingExportRequest>();
        JObject model = _Store.Get(AccountingModel, request.Modele ?? string.Empty) ?? new JObject();
        if (KeptMapping(request.Profil ?? Text(model, "Profil"), request.Version) is not { } kept)
        {
            return Call.Refuse(ApiResponseStatusCodes.BusinessRefusal, "AUCUN MAPPING ACTIF");
        }
        ExportMapping mapping = ExportMappingFile.Parse(Text(kept, "Json"));
        var info = new AccountingFileInfo { Profil = Text(kept, "Profil"), Version = (int?)kept["Version"] ?? 0, Empreinte = ExportMappingFile.Fingerprint(Text(kept, "Json")) };
        DateTime end = request.EndDate.Date.AddDays(1);
        var sales = ClosedSales(end).Where(sale => sale.Closed >= request.BeginDate).ToList();
        var lines = new ExportLineDataResult
        {
            BeginDate = request.BeginDate,
            EndDate = end,
            SalesDetailLines = SoldLines(sales).ToArray(),
            CashInSalesOrderLines = sales.SelectMany(sale => Items(sale.Order["SalesOrderPayments"])
                .Where(payment => (bool?)payment["IsCancelled"] != true)
                .Select(payment => new CashInSalesOrderLine
                {
                    CreateDate = Date(payment["CreateDate"]) ?? sale.Closed,
                    ClosedDate = sale.Closed,
                    ReceiptNumber = Text(sale.Order, "ReceiptNumber"),
                    ReportNumber = Text(sale.Order, "ReportNumber"),
                    CustomerLogin = Text(sale.Order, "CustomerLogin"),
                    PaymentType = Text(payment, "Type"),
                    Value = Number(payment["Value"]),
                    ValueCashIn = Number(payment["Value"]),
                })).ToArray(),
        };
        AccountingRunResult run = AccountingMappingEngine.Run(mapping, lines, new AccountingRunContext
        {
            PaymentsSource = request.PaymentsSource ?? Text(model, "PaymentsSource"),
            Journaux = request.Journaux ?? model["Journaux"]?.ToObject<List<string>>(),
            BeginDate = request.BeginDate,
            EndDate = end,
        });
        if (preview)
        {
            PreviewAccountingExportResult result = AccountingPreviewBuilder.Build(mapping, run, info.Profil, info.Version, info.Empreinte);
            result.CabinetMails = Text(model, "Destinataires");
            return call.Ok(result);
        }
        return call.Ok(new RunAccountingExportResult
        {
            FileName = AccountingFileWriter.FecFileName(Text(_Store.All("BusinessEntity").FirstOrDefault() ?? new JObject(), "AltId1"), request.EndDate)
                ?? "FEC" + request.EndDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".txt",
            Content = AccountingFileWriter.FecEncoding.GetBytes(AccountingFileWriter.Write(run.Entries, mapping, info)),
            Encoding = AccountingFileWriter.FecEncoding.WebName,
            Profil = info.Profil,
            Version = info.Version,
            Empreinte = info.Empreinte,
            LineCount = run.Entries.Count,
            Controls = run.Errors.Concat(run.Controls).ToList(),
            Balanced = run.Balanced && run.Errors.Count == 0,
        });
    }
}
