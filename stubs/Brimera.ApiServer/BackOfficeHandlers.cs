// Stand-in for the Brimera API server, which is not in this code: the routes the back office's tools call (the
// brands, labels and suppliers of the product form, the labels' re-initialisation, the sizes, colours and prepared
// messages (read back in the config object), the manager's time tracking, the keyboards a user may be given, the establishment's settings, the Z report list and
// the report of a period's sales), answered from what is kept; the object-storage backup is not active and holds no key:
// this server backs nothing up.
using System.Globalization;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Models;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    private void MapBackOffice()
    {
        Crud("UserTask", "/UserTask/UserTask/");
        Crud("Brand", "/Brand/Brand", "/Brand/Brands");
        Crud("Label", "/Label/Label", "/Label/Labels");
        Map("/Label/ReInitLabels", ReInitLabels);
        Crud("ProductSize", "/ProductSize/ProductSize");
        Crud("ProductColor", "/ProductColor/ProductColor");
        Crud("PreparedMessage", "/PreparedMessage/PreparedMessage");
        Crud("Supplier", "/Supplier/Supplier", "/Supplier/Suppliers");
        Map("/Product/ProductSuppliers", ProductSuppliers);
        Map("/Label/ProductLabels", call => call.Ok(new JArray(_Store.All("ProductLabels")
            .SelectMany(kept => ((JArray)kept["LabelCodes"]).Select(code => new JObject { ["ProductId"] = kept["ProductLabelsId"], ["LabelCode"] = code })))));
        Map("/Label/SaveProductLabels", SaveProductLabels);
        Map("/UserTask/UserTasks/", call => call.Ok(new JArray(UserTasks(call.Object))));
        Map("/ProductPage/ProductPages", call => call.Ok(new JArray(_Store.All("ProductPage")
            .Where(page => (int)Number(page["PageType"]) == (int)Number(call.Object["ProductPageTypeValue"])))));
        // A code with no kept state reads as the blank state carrying only that code; it is kept once saved.
        Map("/SystemConfigurationState/BusinessEntitySystemConfigurationState", call => call.Ok(EntityStates()
            .FirstOrDefault(state => Is(Text(state, "SystemConfigurationItemCode"), call.Id("SystemConfigurationState")))
            ?? new JObject { ["SystemConfigurationItemCode"] = call.Id("SystemConfigurationState") }));
        Map("/SystemConfigurationState/BusinessEntitySystemConfigurationStates", call => call.Ok(new JArray(EntityStates())));
        Map("/SystemConfigurationState/SystemConfigurationState", SaveState);
        Map("/ZReport/CashDrawerReports", call => call.Ok(new JArray(CashDrawerReports(call.Object))));
        Map("/ZReport/Sections", call => call.Ok(ZReport(call.Object)));
        Map("/CloudBackup/ObjectStorage", call => call.Ok(new CloudBackupObjectStorageState { IsActive = false, HasKey = false }));
    }

    /// <summary>A product's suppliers: read (GET, the product's id) or replaced (POST, the product and its suppliers).</summary>
    private ApiResponse ProductSuppliers(Call call)
    {
        string productId = call.Request.Verb == ApiRequestVerbs.GET ? call.Id("Product") : Text(call.Object["Product"] as JObject ?? new JObject(), "ProductId");
        if (call.Request.Verb != ApiRequestVerbs.GET)
        {
            _Store.Put("ProductSuppliers", new JObject { ["ProductSuppliersId"] = productId, ["Suppliers"] = call.Object["Suppliers"] ?? new JArray() });
        }
        var ids = Items(_Store.Get("ProductSuppliers", productId)?["Suppliers"]).Select(it => Text(it, "SupplierId")).ToHashSet(StringComparer.OrdinalIgnoreCase);
        return call.Ok(new JObject
        {
            ["Product"] = _Store.Get("Product", productId),
            ["Suppliers"] = new JArray(_Store.All("Supplier").Where(it => ids.Contains(Text(it, "SupplierId") ?? string.Empty))),
        });
    }

    /// <summary>
    /// The labels back to their first state: the product tags TAG001 to TAG200 under their default names
    /// (Label.BuildCode, BuildDefaultName, MaxTagCount), those kept before dropped.
    /// </summary>
    private ApiResponse ReInitLabels(Call call)
    {
        foreach (JObject kept in _Store.All("Label"))
        {
            _Store.Delete("Label", Text(kept, "Code"));
        }
        var labels = Enumerable.Range(1, Label.MaxTagCount).Select(index => _Store.Put("Label", new JObject
        {
            ["Code"] = Label.BuildCode(index),
            ["Name"] = Label.BuildDefaultName(index),
            ["Category"] = Label.CategoryProductTag,
        }));
        return call.Ok(new JArray(labels));
    }

    /// <summary>Each product sent takes the label codes sent with it (none: it keeps none).</summary>
    private ApiResponse SaveProductLabels(Call call)
    {
        foreach (JObject assignment in Items(call.Json))
        {
            _Store.Put("ProductLabels", new JObject { ["ProductLabelsId"] = assignment["ProductId"], ["LabelCodes"] = assignment["LabelCodes"] as JArray ?? new JArray() });
        }
        return call.Ok(JToken.FromObject(true));
    }

    /// <summary>The tasks of a user (all users when none is named) begun in the window, of the status asked.</summary>
    private IEnumerable<JObject> UserTasks(JObject filter)
    {
        DateTime? from = Date(filter["BeginDateMin"]), to = Date(filter["BeginDateMax"]);
        return _Store.All("UserTask").Where(task =>
            (string.IsNullOrEmpty(Text(filter, "AffectedUserLogin")) || Is(Text(task, "AffectedUserLogin"), Text(filter, "AffectedUserLogin")))
            && (from is not { Year: > 1 } || Date(task["BeginDate"]) >= from)
            && (to is not { Year: > 1 } || Date(task["BeginDate"]) <= to)
            && (filter["TaskStatus"] is not { Type: JTokenType.Integer } status || Number(task["TaskStatusValue"]) == (int)status)
            && (filter["ValidationStatus"] is not { Type: JTokenType.Integer } validation || Number(task["ValidationStatusValue"]) == (int)validation))
            .OrderBy(task => Date(task["BeginDate"]));
    }

    /// <summary>The establishment's settings: those kept for no machine in particular.</summary>
    private IEnumerable<JObject> EntityStates() => _Store.All("SystemConfigurationState")
        .Where(state => !Guid.TryParse(Text(state, "PosMachineId"), out Guid machine) || machine == Guid.Empty);

    /// <summary>One setting per machine (or establishment) and item: a save replaces the one kept.</summary>
    private ApiResponse SaveState(Call call)
    {
        JObject state = call.Object;
        state["SystemConfigurationStateId"] = _Store.All("SystemConfigurationState")
            .FirstOrDefault(kept => Is(Text(kept, "SystemConfigurationItemCode"), Text(state, "SystemConfigurationItemCode"))
                && Is(Text(kept, "PosMachineId"), Text(state, "PosMachineId")))?["SystemConfigurationStateId"];
        JObject saved = _Store.Put("SystemConfigurationState", state);
        saved.Remove("SystemConfigurationStateId");
        return call.Ok(saved);
    }

    /// <summary>
    /// The Z reports kept, of a month (or the whole year when Month is -1) and of a drawer (all when none is
    /// named), dated as the back office dates them: archived, else closed, else last changed.
    /// </summary>
    private IEnumerable<JObject> CashDrawerReports(JObject filter)
    {
        int year = (int)Number(filter["Year"]), month = (int)Number(filter["Month"]);
        return _Store.All("CashDrawerReport").Where(report =>
            (Date(report["ArchivedDate"]) ?? Date(report["ClosedDate"]) ?? Date(report["xModifiedDate"])) is { } date
            && date.Year == year && (month == -1 || date.Month == month)
            && (string.IsNullOrEmpty(Text(filter, "CashDrawerCode")) || Is(Text(report, "CashDrawerCode"), Text(filter, "CashDrawerCode"))));
    }

    /// <summary>
    /// The report of the orders closed in the period asked (from its begin, up to its end excluded), of a machine,
    /// drawer or Z number when named, lost ones left out (not sales): sales by category, taxes by rate, payments by type.
    /// </summary>
    private ZReportResult ZReport(JObject request)
    {
        DateTime? begin = Date(request["BeginDate"]), end = Date(request["EndDate"]);
        var orders = _Store.All("SalesOrder").Where(order => Date(order["ClosedDate"]) is { } closed
                && (begin == null || closed >= begin) && (end == null || closed < end)
                && (int)Number(order["Status"]) != StatusCanceled && !IsLost(order)
                && (string.IsNullOrEmpty(Text(request, "CashDrawerPosMachineName")) || Is(Text(order, "ClosedPosMachineName"), Text(request, "CashDrawerPosMachineName")))
                && new[] { "CashDrawerCode", "ReportNumber" }.All(name => string.IsNullOrEmpty(Text(request, name)) || Is(Text(order, name), Text(request, name))))
            .ToList();
        var details = orders.SelectMany(order => Items(order["SalesOrderDetails"])).ToList();
        var payments = orders.SelectMany(order => Items(order["SalesOrderPayments"])).ToList();
        var culture = CultureInfo.GetCultureInfo("fr-FR");
        string Amount(decimal value) => value.ToString("N2", culture);
        string Quantity(decimal value) => value.ToString("0.##", culture);
        var result = new ZReportResult
        {
            TotalSales = orders.Sum(order => Number(order["TotalDue"])),
            TotalPayments = payments.Sum(payment => Number(payment["Value"])),
        };
        var sales = new ReportSection { Title = "Ventes" };
        sales.LineItems.Add(new QtyNameValueTextLineItem(orders.Count.ToString(culture), "Tickets", Amount(result.TotalSales), fontWeight: EFontWeight.Bold));
        foreach (var category in details.GroupBy(detail => Text(detail, "ProductCategoryName") ?? string.Empty).OrderBy(group => group.Key))
        {
            sales.LineItems.Add(new QtyNameValueTextLineItem(Quantity(category.Sum(detail => Number(detail["Qty"]))), category.Key, Amount(category.Sum(detail => Number(detail["TotalDue"])))));
        }
        var taxes = new ReportSection { Title = "TVA" };
        foreach (var rate in details.GroupBy(detail => Number(detail["TaxRate"])).OrderBy(group => group.Key))
        {
            taxes.LineItems.Add(new QtyNameValueTextLineItem(rate.Key.ToString("P2", culture), Amount(rate.Sum(detail => Number(detail["TotalDueWoTax"]))), Amount(rate.Sum(detail => Number(detail["TaxAmount"])))));
        }
        var paid = new ReportSection { Title = "Règlements" };
        foreach (var type in payments.GroupBy(payment => Text(payment, "Label") ?? Text(payment, "Type") ?? string.Empty).OrderBy(group => group.Key))
        {
            paid.LineItems.Add(new QtyNameValueTextLineItem(type.Count().ToString(culture), type.Key, Amount(type.Sum(payment => Number(payment["Value"])))));
        }
        result.Sections.AddRange(new[] { sales, taxes, paid });
        return result;
    }
}
