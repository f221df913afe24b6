// Stand-in for the Brimera API server, which is not in this code: the routes of the back office's stock tools (a
// product's stock and movements, the movements of a period, supplier orders and receipts, inventory sheets), the
// adjectives list, the blobs the till reads (translations, pad settings) and those an image library lists (without
// their bytes), answered from what is kept. A stock level is computed from the movements kept and the quantities sold
// on closed orders.
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    private void MapStock()
    {
        Map("/Stock/ProductStock", ProductStock);
        Map("/Stock/AddMovement", AddMovement);
        Map("/Stock/Movements", call => call.Ok(new JArray(Movements(call.Object, null))));
        Map("/Stock/ProductMovements", call => call.Ok(new JArray(Movements(call.Object, Text(call.Object, "ProductId")))));
        Map("/SupplierOrder/SupplierOrders", call => call.Ok(new JObject { ["SupplierOrders"] = new JArray(Documents("SupplierOrder", QueryHelper.DocumentType_CommandeFournisseur, call.Object)) }));
        Map("/SupplierOrder/SupplierReceipts", call => call.Ok(new JObject { ["SupplierOrders"] = new JArray(Documents("SupplierOrder", SalesOrderTypes.Stock_Fournisseur, call.Object)) }));
        Map("/SupplierOrder/NewOrder", call => NewDocument(call, QueryHelper.DocumentType_CommandeFournisseur));
        Map("/SupplierOrder/NewReceipt", call => NewDocument(call, SalesOrderTypes.Stock_Fournisseur));
        Map("/Inventory/InventoryForms", call => call.Ok(new JObject { ["InventoryForms"] = new JArray(Documents("InventoryForm", SalesOrderTypes.Stock_Inventaire, call.Object)) }));
        Map("/Inventory/NewForm", NewInventoryForm);
        Map("/Inventory/CloseCampaign", CloseCampaign);
        Crud("Adjective", "/Adjective/Adjective", "/Adjective/Adjectives");
        Map("/Stock/CloseInventory", CloseStockInventory);
        Map("/BlobData/BlobData/", BlobData);
        // No thumbnail is made here: the answer the image libraries take as "load each image on its own".
        Map("/BlobData/Thumbnails/", call => Call.Refuse(ApiResponseStatusCodes.NotFound, null));
        Map("/BlobData/BlobDataLines/", call => call.Ok(new BlobDataLineResult
        {
            BlobDataLines = _Store.All("BlobData").Where(blob => Is(Text(blob, "Category"), Text(call.Object, "Category"))).Select(BlobLine).ToArray(),
        }));
        // The kiosk's configurations are blobs saved here and read back under their code.
        Map("/BlobData/KioskConfigBlobData/", BlobData);
        // The last health report kept (none until the server has built one).
        Map("/Health/GetReport", call => call.Ok(_Store.Get("HealthReport", HealthReport.PropertyCode)));
    }

    private string MachineName(Call call) => Text(_Store.Get("PosMachine", call.Request.PosId) ?? new JObject(), "Name");

    /// <summary>Every stock movement: those kept, and one withdrawal per product line of the closed orders.</summary>
    private IEnumerable<JObject> AllMovements(bool withSales)
    {
        var kept = _Store.All("StockMovement");
        if (!withSales)
        {
            return kept;
        }
        var sales = _Store.All("SalesOrder")
            .Where(order => Date(order["ClosedDate"]) != null && (int)Number(order["Status"]) != StatusCanceled)
            .SelectMany(order => Items(order["SalesOrderDetails"])
                .Where(detail => !string.IsNullOrEmpty(Text(detail, "ProductId")) && Number(detail["Qty"]) != 0)
                .Select(detail => new JObject
                {
                    ["ProductId"] = detail["ProductId"],
                    ["CreateDate"] = order["ClosedDate"],
                    ["CreateUserLogin"] = order["ClosedUserLogin"],
                    ["CreatePosMachineName"] = order["ClosedPosMachineName"],
                    ["Type"] = StockMovementType.RETRAIT,
                    ["Reason"] = StockMovementReason.RETRAIT_VENTE,
                    ["Qty"] = -Number(detail["Qty"]),
                }));
        return kept.Concat(sales);
    }

    /// <summary>A product's quantity in stock: the sum of its movements.</summary>
    private decimal QtyInStock(string productId) => AllMovements(true).Where(it => Is(Text(it, "ProductId"), productId)).Sum(it => Number(it["Qty"]));

    /// <summary>
    /// The catalogue's product lines, the stock-managed ones with their quantity in stock and last inventory; only
    /// those when the filter asks for them.
    /// </summary>
    private List<JObject> WithStock(JObject filter, IEnumerable<JObject> productLines)
    {
        bool stockOnly = (bool?)filter["IsStockManagement"] == true;
        var stock = AllMovements(true).GroupBy(it => Text(it, "ProductId") ?? string.Empty, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(product => product.Key, product => product.Sum(it => Number(it["Qty"])), StringComparer.OrdinalIgnoreCase);
        var lines = productLines.Where(line => !stockOnly || (bool?)line["IsStockBinding"] == true).ToList();
        foreach (JObject line in lines.Where(line => (bool?)line["IsStockBinding"] == true))
        {
            line["QtyInStock"] = stock.GetValueOrDefault(Text(line, "ProductId") ?? string.Empty);
            LastInventory(line, Text(line, "ProductId"));
        }
        return lines;
    }

    private ApiResponse ProductStock(Call call)
    {
        string productId = call.Id("Product");
        if (_Store.Get("Product", productId) == null)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, $"Product {productId} not found");
        }
        return call.Ok(LastInventory(new JObject { ["ProductId"] = productId, ["QtyInStock"] = QtyInStock(productId) }, productId));
    }

    /// <summary>
    /// Keeps a movement (signed: AJOUT adds, RETRAIT and PERTE take away) under its operation id, so a retry of the
    /// same operation records nothing more; answers the product's new quantity.
    /// </summary>
    private ApiResponse AddMovement(Call call)
    {
        JObject request = call.Object;
        string productId = Text(request, "ProductId");
        if (_Store.Get("Product", productId) is not { } product)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, $"Product {productId} not found");
        }
        string operation = Text(request, "OperationId");
        bool already = !string.IsNullOrEmpty(operation) && _Store.Get("StockMovement", operation) != null;
        if (!already)
        {
            string type = Text(request, "Type");
            decimal qty = Number(request["Qty"]);
            _Store.Put("StockMovement", new JObject
            {
                ["StockMovementId"] = operation,
                ["ProductId"] = productId,
                ["ProductConfigurationId"] = request["ProductConfigurationId"],
                ["ProductName"] = product["Name"],
                ["CreateDate"] = Now(),
                ["CreatePosMachineName"] = MachineName(call),
                ["Type"] = type,
                ["Reason"] = request["Reason"],
                ["Comment"] = request["Comment"],
                ["UnitCostPriceTaxExcluding"] = request["UnitCostPriceTaxExcluding"],
                ["SupplierId"] = request["SupplierId"],
                ["Qty"] = type is StockMovementType.RETRAIT or StockMovementType.PERTE ? -qty : qty,
            });
        }
        return call.Ok(new JObject { ["QtyInStock"] = QtyInStock(productId), ["AlreadyRecorded"] = already });
    }

    /// <summary>
    /// Closes the stock inventory at a date (now when none is sent): keeps every stock-managed product's quantity then,
    /// which becomes its last inventory; answers the date and all the dates closed.
    /// </summary>
    private ApiResponse CloseStockInventory(Call call)
    {
        string date = (string)call.Object["InventoryDate"] ?? Now();
        _Store.Put("StockInventory", new JObject
        {
            ["StockInventoryId"] = date,
            ["InventoryDate"] = date,
            ["Lines"] = new JArray(_Store.All("Product").Where(product => (bool?)product["IsStockBinding"] == true)
                .Select(product => new JObject { ["ProductId"] = product["ProductId"], ["Qty"] = QtyInStock(Text(product, "ProductId")) })),
        });
        return call.Ok(new JObject
        {
            ["InventoryDate"] = date,
            ["InventoryDates"] = new JArray(_Store.All("StockInventory").Select(it => it["InventoryDate"]).OrderByDescending(Date)),
        });
    }

    /// <summary>Sets a product's last inventory (quantity and date) on a line, from the latest stock inventory holding it.</summary>
    private JObject LastInventory(JObject line, string productId)
    {
        var last = _Store.All("StockInventory").OrderByDescending(it => Date(it["InventoryDate"]))
            .Select(it => (Date: it["InventoryDate"], Line: Items(it["Lines"]).FirstOrDefault(l => Is(Text(l, "ProductId"), productId))))
            .FirstOrDefault(it => it.Line != null);
        if (last.Line != null)
        {
            line["LastInventoryQty"] = last.Line["Qty"];
            line["LastInventoryDate"] = last.Date;
        }
        return line;
    }

    /// <summary>The movements of a period (from its begin, up to its end excluded), of one product when named.</summary>
    private IEnumerable<JObject> Movements(JObject filter, string productId)
    {
        DateTime? begin = Date(filter["BeginDate"]), end = Date(filter["EndDate"]);
        var names = _Store.All("Product").ToDictionary(it => Text(it, "ProductId") ?? string.Empty, it => Text(it, "Name"), StringComparer.OrdinalIgnoreCase);
        return AllMovements((bool?)filter["WithSales"] ?? false)
            .Where(it => Date(it["CreateDate"]) is { } date && (begin == null || date >= begin) && (end == null || date < end)
                && (string.IsNullOrEmpty(productId) || Is(Text(it, "ProductId"), productId)))
            .Select(it =>
            {
                it["ProductName"] = names.GetValueOrDefault(Text(it, "ProductId") ?? string.Empty) ?? it["ProductName"];
                return it;
            });
    }

    /// <summary>The documents of a type kept, filtered as a SupplierOrderFilter / InventoryFormFilter asks.</summary>
    private IEnumerable<JObject> Documents(string collection, string documentType, JObject filter)
    {
        DateTime? begin = Date(filter["BeginCreateDate"]), end = Date(filter["EndCreateDate"]);
        return _Store.All(collection).Where(document => Text(document, "DocumentType") == documentType
            && (begin == null || Date(document["CreateDate"]) >= begin) && (end == null || Date(document["CreateDate"]) <= end)
            && new[] { "SalesOrderId", "Name", "SalesOrderNumber", "RefData" }.All(name => string.IsNullOrEmpty(Text(filter, name)) || Is(Text(document, name), Text(filter, name)))
            && (filter["MinStatus"] is not { Type: JTokenType.Integer } min || Number(document["OrderStatus"]) >= (int)min)
            && (filter["MaxStatus"] is not { Type: JTokenType.Integer } max || Number(document["OrderStatus"]) <= (int)max));
    }

    /// <summary>
    /// A new document of a type under the id the client chose (sent again, the one kept is answered), numbered after
    /// the others of its type.
    /// </summary>
    private JObject NewDocument(Call call, string collection, string documentType, JObject fields, out bool already)
    {
        string id = Text(call.Object, "SalesOrderId");
        if (_Store.Get(collection, id) is { } kept)
        {
            already = true;
            return kept;
        }
        already = false;
        int number = _Store.All(collection).Count(it => Text(it, "DocumentType") == documentType) + 1;
        var document = new JObject
        {
            ["SalesOrderId"] = id,
            ["DocumentType"] = documentType,
            ["SalesOrderNumber"] = number.ToString("000000"),
            ["RefData"] = call.Object["RefData"],
            ["Information"] = call.Object["Information"],
            ["OrderStatus"] = (int)ESalesStatus.New,
            ["CreateDate"] = Now(),
            ["OrderDate"] = Now(),
            ["CreatePosMachineName"] = MachineName(call),
        };
        document.Merge(fields);
        return _Store.Put(collection, document);
    }

    /// <summary>A supplier order or receipt, for a supplier the establishment knows.</summary>
    private ApiResponse NewDocument(Call call, string documentType)
    {
        string supplier = Text(call.Object, "SupplierName");
        if (!_Store.All("Supplier").Any(it => Is(Text(it, "Name"), supplier)))
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, $"Supplier {supplier} not found");
        }
        JObject document = NewDocument(call, "SupplierOrder", documentType,
            new JObject { ["Name"] = supplier, ["PlanificationDate"] = call.Object["PlanificationDate"] }, out bool already);
        return call.Ok(new JObject { ["SupplierOrder"] = document, ["AlreadyRecorded"] = already });
    }

    private ApiResponse NewInventoryForm(Call call)
    {
        JObject form = NewDocument(call, "InventoryForm", SalesOrderTypes.Stock_Inventaire,
            new JObject { ["Name"] = call.Object["Name"], ["LineCount"] = 0, ["TotalCount"] = 0 }, out bool already);
        return call.Ok(new JObject { ["InventoryForm"] = form, ["AlreadyRecorded"] = already });
    }

    /// <summary>Archives the sheets of a campaign that are not archived yet; answers how many.</summary>
    private ApiResponse CloseCampaign(Call call)
    {
        var sheets = _Store.All("InventoryForm").Where(form => Is(Text(form, "RefData"), Text(call.Object, "RefData")) && Date(form["ArchivedDate"]) == null).ToList();
        foreach (JObject sheet in sheets)
        {
            sheet["ArchivedDate"] = Now();
            sheet["OrderStatus"] = (int)ESalesStatus.Archived;
            _Store.Put("InventoryForm", sheet);
        }
        return call.Ok(new JObject { ["Archived"] = sheets.Count });
    }

    /// <summary>A kept blob without its bytes, their count as its size.</summary>
    private static BlobDataLine BlobLine(JObject blob) => new()
    {
        xModifiedDate = Date(blob["xModifiedDate"]) ?? DateTime.MinValue,
        Code = Text(blob, "Code"),
        Name = Text(blob, "Name"),
        Description = Text(blob, "Description"),
        Size = string.IsNullOrEmpty(Text(blob, "Data")) ? 0 : Convert.FromBase64String(Text(blob, "Data")).Length,
    };

    /// <summary>A blob kept under its code: read (GET, the code), saved (POST) or deleted (DELETE, the code).</summary>
    private ApiResponse BlobData(Call call)
    {
        string code = call.Request.Verb is ApiRequestVerbs.POST or ApiRequestVerbs.PUT ? Text(call.Object, "Code") : call.Id("BlobData");
        switch (call.Request.Verb)
        {
            case ApiRequestVerbs.POST or ApiRequestVerbs.PUT:
                JObject blob = call.Object;
                blob["BlobDataId"] = code;
                return call.Ok(_Store.Put("BlobData", blob));
            case ApiRequestVerbs.DELETE:
                return call.Ok(JToken.FromObject(_Store.Delete("BlobData", code)));
            default:
                return _Store.Get("BlobData", code) is { } kept
                    ? call.Ok(kept)
                    : Call.Refuse(ApiResponseStatusCodes.NotFound, $"BlobData {code} not found");
        }
    }
}
