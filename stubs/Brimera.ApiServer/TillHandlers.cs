// Stand-in for the Brimera API server, which is not in this code: the till's routes. Sales orders are kept as the
// till sends them (with their lines, payments and events, which the journal lists); lists and filters, carts, the cash fund and the sales lock are
// worked out from what is kept; messages are kept until they are delivered.
using Brimera.Dtos;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    private const string Cart = "Panier";
    private const int StatusNew = 0, StatusClosed = 7, StatusArchived = 8, StatusCanceled = 9;

    private void MapTill()
    {
        Map("/SalesOrder/SalesOrders", call => call.Ok(new JArray(FilterSalesOrders(call.Object, closedOnly: false))));
        Map("/SalesOrder/ArchivedSalesOrders", call => call.Ok(new JArray(FilterSalesOrders(call.Object, closedOnly: true))));
        Map("/SalesOrder/ClosedSalesOrders", call => call.Ok(new JArray(FilterSalesOrders(call.Object, closedOnly: true))));
        Map("/SalesOrder/ActiveSalesOrders", call => call.Ok(new JArray(ActiveSalesOrders())));
        Map("/SalesOrder/ActiveSalesOrdersForMobile", call => call.Ok(new JArray(ActiveSalesOrders())));
        // A quotation is numbered and kept beside its order first (CustomerHandlers).
        Map("/SalesOrder/SalesOrderMobileObject", SaveQuotationOrOrder);
        Map("/SalesOrder/CheckSalesOrderMobileObject", call => call.Ok(call.Object));
        Map("/SalesOrder/BeginEditSalesOrder", call => EditSalesOrder(call, begin: true));
        Map("/SalesOrder/EndEditSalesOrder", call => EditSalesOrder(call, begin: false));
        Map("/SalesOrder/AbortEditSalesOrderMobileObject", call => EditSalesOrder(call, begin: false));
        Map("/SalesOrderDetail/SalesOrderDetails", call => call.Ok(_Store.Get("SalesOrder", call.Id("SalesOrder"))?["SalesOrderDetails"] ?? new JArray()));
        Map("/SalesOrderPayment/SalesOrderPayments", call => call.Ok(_Store.Get("SalesOrder", call.Id("SalesOrder"))?["SalesOrderPayments"] ?? new JArray()));
        Map("/Log/GetLogEvents", call => call.Ok(LogEvents(call.Body<GetLogEventsRequest>())));

        Map("/BusinessEntity/GetDefaultBusinessEntity", call => call.Ok(_Store.All("BusinessEntity").FirstOrDefault()));
        // The header kept with the establishment; none kept yet, the entity's own names and ids.
        Map("/BusinessEntity/CurrentBusinessEntityHeader", call => call.Ok(_Store.All("BusinessEntity").FirstOrDefault() is { } entity
            ? entity["BusinessEntityHeader"] as JObject ?? JObject.FromObject(entity.ToObject<BusinessEntityHeader>())
            : null));
        Map("/BusinessEntity/BusinessEntityProfil", call => call.Ok(_Store.All("BusinessEntity").FirstOrDefault()?["BusinessEntityProfil"]));
        Map("/BusinessEntity/UpdateBusinessEntity", call => call.Object["BusinessEntityObject"] is JObject entity
            ? call.Ok(_Store.Put("BusinessEntity", OverKept(entity)))
            : Call.Refuse(ApiResponseStatusCodes.BadRequest, "No business entity"));

        Map("/Cart/List", call => call.Ok(new JArray(_Store.All("SalesOrder")
            .Where(it => Text(it, "DocumentType") == Cart && (int?)it["Status"] != StatusCanceled && Date(it["ClosedDate"]) == null))));
        Map("/Cart/Refuse", call => ChangeCart(call, order => order["Status"] = StatusCanceled));
        Map("/Cart/Restore", call => ChangeCart(call, order => order["Status"] = StatusNew));
        Map("/Cart/Accept", AcceptCart);

        Map("/CashFund/State", call => call.Ok(CashFundState(DrawerOf(call))));
        Map("/CashFund/Open", OpenCashFund);
        Map("/CashFund/Contribute", call => MoveCash(call, "CashContributionValue", 1));
        Map("/CashFund/Withdraw", call => MoveCash(call, "CashWithdrawalValue", -1));
        Map("/CashFund/CorrectOpening", CorrectOpening);
        Map("/CashFund/Withdrawals", Withdrawals);
        Map("/CashFund/Archived", call => _Store.Get("CashFundArchive", DrawerOf(call) + "/" + Text(call.Object, "ReportNumber")) is { } archived
            ? call.Ok(archived)
            : Call.Refuse(ApiResponseStatusCodes.NotFound, "No such cash fund report"));

        Map("/SalesLock/State", call => call.Ok(SalesLock()));

        Map("/Message/Message", call => call.Request.Verb == ApiRequestVerbs.GET
            ? call.Ok(new JArray(PendingMessages(call.Id("Message"))))
            : call.Ok(_Store.Put("Message", call.Object)));
        Map("/Message/ScheduledMessages", call => call.Ok(new JArray(PendingMessages(Text(call.Object, "TargetPosMachineName"))
            .Where(it => Is(Text(it, "Action"), Text(call.Object, "MessageAction"))))));
        Map("/Message/MessageSetToDelivered", SetMessagesDelivered);
    }

    /// <summary>
    /// The establishment as sent, over the one kept: what the client's type does not carry (its PosId) stays, and so
    /// does the header (names, ids, address), which travels in the entity only when it changed.
    /// </summary>
    private JObject OverKept(JObject entity)
    {
        foreach (JProperty kept in _Store.Get("BusinessEntity", Text(entity, "BusinessEntityId"))?.Properties() ?? Enumerable.Empty<JProperty>())
        {
            if (entity[kept.Name] is null || (kept.Name == "BusinessEntityHeader" && entity[kept.Name].Type == JTokenType.Null))
            {
                entity[kept.Name] = kept.Value;
            }
        }
        return entity;
    }

    // Sales orders

    private IEnumerable<JObject> ActiveSalesOrders() => _Store.All("SalesOrder")
        .Where(it => Text(it, "DocumentType") != Cart && Date(it["ClosedDate"]) == null
            && (int?)it["Status"] is not (StatusClosed or StatusArchived or StatusCanceled));

    /// <summary>
    /// The fields a SalesOrderFilter or ClosedSalesOrderFilter sets: dates (the closing date of closed orders,
    /// else the creation date), users, machine, drawer, report, document type, id, and a text searched in the
    /// receipt number and customer.
    /// </summary>
    private IEnumerable<JObject> FilterSalesOrders(JObject filter, bool closedOnly)
    {
        DateTime? begin = Date(filter["BeginDate"]), end = Date(filter["EndDate"]);
        bool byDate = begin.HasValue && end.HasValue && end > begin;
        return _Store.All("SalesOrder")
            .Where(order => !closedOnly || Date(order["ClosedDate"]) != null)
            .Where(order => !byDate || (Date(order["ClosedDate"]) ?? Date(order["CreateDate"])) is { } date && date >= begin && date <= end)
            .Where(order => new[] { "DocumentType", "CreateUserLogin", "ClosedUserLogin", "ClosedPosMachineName", "CashDrawerCode", "ReportNumber", "SalesOrderId", "ReceiptNumber", "CustomerLogin" }
                .All(name => string.IsNullOrEmpty(Text(filter, name)) || Is(Text(order, name), Text(filter, name))))
            .Where(order => string.IsNullOrEmpty(Text(filter, "SearchText"))
                || new[] { "ReceiptNumber", "CustomerLogin", "CustomerName", "Comment" }.Any(name => Text(order, name)?.Contains(Text(filter, "SearchText"), StringComparison.OrdinalIgnoreCase) == true))
            .OrderBy(order => Date(order["CreateDate"]));
    }

    /// <summary>
    /// The till's save: the order with its lines and payments is kept as one; closing it stamps the closing
    /// date, user and machine. The answer is the object with the order as kept.
    /// </summary>
    private ApiResponse SaveMobileObject(Call call)
    {
        JObject mobile = call.Object;
        if (mobile["SalesOrder"] is not JObject order)
        {
            return Call.Refuse(ApiResponseStatusCodes.BadRequest, "No sales order");
        }
        if (mobile["SalesOrderDetails"] is JArray details)
        {
            order["SalesOrderDetails"] = details;
        }
        if (mobile["SalesOrderPayments"] is JArray payments)
        {
            order["SalesOrderPayments"] = payments;
        }
        // The events the till sends with the order are kept with it, those sent again replacing their kept copy.
        var logs = Items(mobile["EventLogs"]).ToList();
        order["EventLogs"] = new JArray(Items(_Store.Get("SalesOrder", Text(order, "SalesOrderId"))?["EventLogs"])
            .Where(kept => !logs.Any(log => Is(Text(log, "EventLogId"), Text(kept, "EventLogId")))).Concat(logs));
        if (string.IsNullOrEmpty(Text(order, "CreateDate")) || Date(order["CreateDate"]) == DateTime.MinValue)
        {
            order["CreateDate"] = Now();
        }
        if ((bool?)mobile["CloseSalesOrder"] == true && Date(order["ClosedDate"]) == null)
        {
            order["ClosedDate"] = Now();
            order["Status"] = StatusClosed;
            order["ClosedUserLogin"] = mobile["UserLogin"];
            order["ClosedPosMachineName"] = mobile["PosMachineName"];
            order["EditPosMachineName"] = null;
        }
        mobile["SalesOrder"] = _Store.Put("SalesOrder", order);
        return call.Ok(mobile);
    }

    /// <summary>
    /// The journal: the events kept with the orders, dated in the window asked (its end excluded) and of a kind
    /// asked, newest first, the page asked of them with their count.
    /// </summary>
    private LogResult LogEvents(GetLogEventsRequest request)
    {
        LogFilters filters = request.Filters ?? new LogFilters();
        bool Asked(EEventLogType type) => type switch
        {
            EEventLogType.UserConnection => filters.UserConnectionLog,
            EEventLogType.App => filters.AppLog,
            EEventLogType.ManualOpenCashDrawer => filters.CashDrawerLog,
            EEventLogType.DownSalesOrderPayment => filters.CashInLog,
            EEventLogType.CancelSalesOrder or EEventLogType.CreateNegativeSalesOrder or EEventLogType.CreateNegativeSalesOrderDetail or EEventLogType.CancelFromMerge => filters.CancellationLog,
            >= EEventLogType.CashAutomateRefill and <= EEventLogType.CashAutomateDebit => filters.CashAutomateLog,
            _ => filters.SalesOrderLog,
        };
        var logs = _Store.All("SalesOrder").SelectMany(order => Items(order["EventLogs"]))
            .Where(log => Date(log["Date"]) is { } date && date >= filters.BeginDate && date < filters.EndDate && Asked((EEventLogType)(int)Number(log["Type"])))
            .OrderByDescending(log => Date(log["Date"])).ToList();
        return new LogResult
        {
            Logs = logs.Skip(request.SkipRows).Take(request.PageSize).Select(log => log.ToObject<EventLog>()).ToArray(),
            TotalCount = logs.Count,
        };
    }

    /// <summary>Begin marks the order as edited by the machine that asks; end or abort frees it.</summary>
    private ApiResponse EditSalesOrder(Call call, bool begin)
    {
        JObject sent = call.Object["SalesOrder"] as JObject ?? call.Object;
        if (_Store.Get("SalesOrder", Text(sent, "SalesOrderId")) is not { } order)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, "Sales order not found");
        }
        string machine = begin ? (Text(sent, "EditPosMachineName") ?? call.Request.UserHostName) : null;
        if (begin && !string.IsNullOrEmpty(Text(order, "EditPosMachineName")) && !Is(Text(order, "EditPosMachineName"), machine))
        {
            return Call.Refuse(ApiResponseStatusCodes.BusinessRefusal, "Sales order is being edited on " + Text(order, "EditPosMachineName"));
        }
        order["EditPosMachineName"] = machine;
        return call.Ok(MobileObject(_Store.Put("SalesOrder", order)));
    }

    private static JObject MobileObject(JObject order) => new()
    {
        ["SalesOrder"] = order,
        ["SalesOrderDetails"] = order["SalesOrderDetails"]?.DeepClone() ?? new JArray(),
        ["SalesOrderPayments"] = order["SalesOrderPayments"]?.DeepClone() ?? new JArray(),
    };

    // Carts: sales orders of document type "Panier" waiting for the till to accept or refuse them.

    private ApiResponse ChangeCart(Call call, Action<JObject> change)
    {
        JObject order = _Store.Get("SalesOrder", Text(call.Object, "SalesOrderId"));
        int code = order == null || Text(order, "DocumentType") != Cart ? CartDocumentResultCodes.UnknownSalesOrder
            : Date(order["ClosedDate"]) != null ? CartDocumentResultCodes.ClosedSalesOrder
            : CartDocumentResultCodes.OK;
        if (code == CartDocumentResultCodes.OK)
        {
            change(order);
            order["EditUserLogin"] = call.Object["UserLogin"];
            _Store.Put("SalesOrder", order);
        }
        return call.Ok(new JObject { ["ResultCode"] = code, ["Message"] = code == CartDocumentResultCodes.OK ? null : "Cart not available" });
    }

    /// <summary>An accepted cart becomes a ticket of the till that accepts it.</summary>
    private ApiResponse AcceptCart(Call call)
    {
        JObject order = _Store.Get("SalesOrder", Text(call.Object, "SalesOrderId"));
        if (order == null || Text(order, "DocumentType") != Cart || (int?)order["Status"] == StatusCanceled)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, "Cart not available");
        }
        order["DocumentType"] = "Ticket";
        order["EditPosMachineName"] = call.Object["MachineName"];
        return call.Ok(MobileObject(_Store.Put("SalesOrder", order)));
    }

    // Cash fund: one per cash drawer, opened with a value, moved by contributions and withdrawals; its cash
    // sales are the cash payments of the orders closed on that drawer since it was opened. Its items take the
    // vocabulary of CashFundItemType (INIT, APPORT, PRELEVEMENT, ENCAISSEMENT) and CashFundItemCategory.

    private static string DrawerOf(Call call) => Text(call.Object, "CashDrawerCode") is { Length: > 0 } code ? code : "1";

    private JObject CashFundState(string drawer)
    {
        JObject fund = _Store.Get("CashFund", drawer) ?? new JObject { ["CashDrawerCode"] = drawer, ["IsOpened"] = false };
        if ((bool?)fund["IsOpened"] != true)
        {
            return fund;
        }
        DateTime opened = Date(fund["InitialDate"]) ?? DateTime.MinValue;
        int report = (int?)fund["LastReport"] ?? 1;
        var sales = _Store.All("SalesOrder")
            .Where(order => Date(order["ClosedDate"]) >= opened && (Text(order, "CashDrawerCode") ?? drawer) == drawer)
            .SelectMany(order => Items(order["SalesOrderPayments"])
                .Where(payment => (bool?)payment["IsCancelled"] != true)
                .Select(payment =>
                {
                    JObject item = CashItem(drawer, report, CashFundItemType.ENCAISSEMENT, CashFundItemCategory.VENTE, Text(payment, "Type"),
                        payment["TotalValue"] != null ? Number(payment["TotalValue"]) : Number(payment["Value"]), Text(order, "ReceiptNumber"), null);
                    item["Date"] = order["ClosedDate"];
                    item["CreateUserLogin"] = order["ClosedUserLogin"];
                    item["CreatePosMachineName"] = order["ClosedPosMachineName"];
                    return item;
                }))
            .ToList();
        decimal Sum(IEnumerable<JObject> items, string type) => items.Where(item => Text(item, "Type") == type).Sum(item => Number(item["Value"]));
        fund["CashSalesValue"] = Sum(sales.Where(item => Text(item, "ValueType") == "ESP"), CashFundItemType.ENCAISSEMENT);
        fund["CashTheoreticalValue"] = Number(fund["CashOpeningValue"]) + Number(fund["CashSalesValue"]) + Number(fund["CashContributionValue"]) - Number(fund["CashWithdrawalValue"]);
        // Per payment type: its opening, contributions, sales and withdrawals (negative), with their items.
        fund["TotalItems"] = new JArray(Items(fund["TransactionCashFundItems"]).Concat(sales)
            .GroupBy(item => Text(item, "ValueType"))
            .Select(type => new JObject
            {
                ["CashDrawerCode"] = drawer,
                ["ReportNumber"] = fund["ReportNumber"],
                ["ValueType"] = type.Key,
                ["InitialValue"] = Sum(type, CashFundItemType.INIT),
                ["InValue"] = Sum(type, CashFundItemType.APPORT),
                ["CashInValue"] = Sum(type, CashFundItemType.ENCAISSEMENT),
                ["OutValue"] = Sum(type, CashFundItemType.PRELEVEMENT),
                ["TransactionItems"] = new JArray(type.OrderBy(item => Date(item["Date"]))),
            }));
        return fund;
    }

    private ApiResponse OpenCashFund(Call call)
    {
        string drawer = DrawerOf(call);
        if ((bool?)_Store.Get("CashFund", drawer)?["IsOpened"] == true)
        {
            return Call.Refuse(ApiResponseStatusCodes.BusinessRefusal, "Cash fund already opened");
        }
        int report = (int?)_Store.Get("CashFund", drawer)?["LastReport"] ?? 0;
        decimal value = Number(call.Object["Value"]);
        _Store.Put("CashFund", new JObject
        {
            ["CashDrawerCode"] = drawer,
            ["IsOpened"] = true,
            ["LastReport"] = report + 1,
            ["ReportNumber"] = (report + 1).ToString(),
            ["InitialDate"] = Now(),
            ["CashOpeningValue"] = value,
            ["TotalInitialValue"] = value,
            ["CashContributionValue"] = 0m,
            ["CashWithdrawalValue"] = 0m,
            ["TransactionCashFundItems"] = new JArray(CashItem(drawer, report + 1, CashFundItemType.INIT, CashFundItemCategory.OUVERTURE, "ESP", value, Text(call.Object, "Comment"), call)),
        });
        return call.Ok(CashFundState(drawer));
    }

    private ApiResponse MoveCash(Call call, string total, int sign)
    {
        string drawer = DrawerOf(call);
        JObject fund = _Store.Get("CashFund", drawer);
        if ((bool?)fund?["IsOpened"] != true)
        {
            return Call.Refuse(ApiResponseStatusCodes.CashFundNotOpened, "Cash fund not opened");
        }
        var items = (JArray)(fund["TransactionCashFundItems"] ??= new JArray());
        foreach (JObject item in Items(call.Object["Items"]))
        {
            decimal value = Math.Abs(Number(item["Value"]));
            if (Text(item, "ValueType") is null or "ESP")
            {
                fund[total] = Number(fund[total]) + value;
            }
            items.Add(CashItem(drawer, (int?)fund["LastReport"] ?? 1, sign > 0 ? CashFundItemType.APPORT : CashFundItemType.PRELEVEMENT,
                Text(call.Object, "Category") ?? (sign > 0 ? CashFundItemCategory.APPORT : null), Text(item, "ValueType") ?? "ESP", sign * value, Text(item, "Comment"), call));
        }
        _Store.Put("CashFund", fund);
        return call.Ok(CashFundState(drawer));
    }

    private ApiResponse CorrectOpening(Call call)
    {
        string drawer = DrawerOf(call);
        JObject fund = _Store.Get("CashFund", drawer);
        if ((bool?)fund?["IsOpened"] != true)
        {
            return Call.Refuse(ApiResponseStatusCodes.CashFundNotOpened, "Cash fund not opened");
        }
        decimal value = Number(call.Object["Value"]);
        ((JArray)(fund["TransactionCashFundItems"] ??= new JArray())).Add(CashItem(drawer, (int?)fund["LastReport"] ?? 1, CashFundItemType.INIT, CashFundItemCategory.OUVERTURE, "ESP",
            value - Number(fund["CashOpeningValue"]), Text(call.Object, "Comment"), call));
        fund["CashOpeningValue"] = value;
        fund["TotalInitialValue"] = value;
        _Store.Put("CashFund", fund);
        return call.Ok(CashFundState(drawer));
    }

    private ApiResponse Withdrawals(Call call)
    {
        DateTime begin = Date(call.Object["BeginDate"]) ?? DateTime.MinValue, end = Date(call.Object["EndDate"]) ?? DateTime.MaxValue;
        JToken items = _Store.Get("CashFund", DrawerOf(call))?["TransactionCashFundItems"] ?? new JArray();
        return call.Ok(new JArray(items.OfType<JObject>()
            .Where(item => Text(item, "Type") == CashFundItemType.PRELEVEMENT && Date(item["Date"]) is { } date && date >= begin && date <= end)));
    }

    private static JObject CashItem(string drawer, int report, string type, string category, string valueType, decimal value, string comment, Call call) => new()
    {
        ["Id"] = Guid.NewGuid().ToString(),
        ["CashDrawerCode"] = drawer,
        ["ReportNumber"] = report.ToString(),
        ["Category"] = category,
        ["Type"] = type,
        ["ValueType"] = valueType,
        ["Value"] = value,
        ["Comment"] = comment,
        ["Date"] = Now(),
        ["xCreatedDate"] = Now(),
        ["xModifiedDate"] = Now(),
        ["CreateUserLogin"] = call?.Request.UserAgent,
        ["CreatePosMachineName"] = call?.Request.UserHostName,
    };

    /// <summary>No lock (null) unless a cash fund opened on an earlier day is still open: its Z is late.</summary>
    private JObject SalesLock()
    {
        JObject late = _Store.All("CashFund").FirstOrDefault(fund => (bool?)fund["IsOpened"] == true && Date(fund["InitialDate"])?.Date < DateTime.Today);
        return late == null ? null : new JObject
        {
            ["Kind"] = (int)ESalesLockKind.LateZ,
            ["Text"] = $"Z report of {Date(late["InitialDate"]):d} (drawer {Text(late, "CashDrawerCode")}) not done",
        };
    }

    // Messages

    private IEnumerable<JObject> PendingMessages(string target) => _Store.All("Message")
        .Where(message => (int?)message["Status"] == 0
            && (Date(message["LimitDate"]) is not { } limit || limit > DateTime.Now)
            && (string.IsNullOrEmpty(Text(message, "TargetPosMachine")) || Is(Text(message, "TargetPosMachine"), target)))
        .OrderBy(message => Date(message["CreateDate"]));

    private ApiResponse SetMessagesDelivered(Call call)
    {
        DateTime limit = Date(call.Object["LimitCreatedDate"]) ?? DateTime.MaxValue;
        string user = Text(call.Object, "TargetUserLogin");
        foreach (JObject message in PendingMessages(Text(call.Object, "TargetPosMachineName"))
            .Where(it => Date(it["CreateDate"]) <= limit && (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(Text(it, "TargetUserLogin")) || Is(Text(it, "TargetUserLogin"), user))))
        {
            message["Status"] = 1;
            _Store.Put("Message", message);
        }
        return call.Ok(JToken.FromObject(true));
    }
}
