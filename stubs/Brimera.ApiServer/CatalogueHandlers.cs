// Stand-in for the Brimera API server, which is not in this code: the catalogue's computed answers. Product lines
// and "modified since" are read from the kept products; the config object the till loads at start is assembled
// from everything kept (establishment, machines, users and roles, taxes, payment types, sales types, catalogue).
using System.Globalization;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    /// <summary>The config object's arrays and the kept types they are read from.</summary>
    private static readonly (string Member, string Collection)[] S_ConfigParts =
    {
        ("BusinessEntities", "BusinessEntity"),
        ("PosMachines", "PosMachine"),
        ("PosMachineProfils", "PosMachineProfil"),
        ("Users", "User"),
        ("Roles", "Role"),
        ("Taxes", "Tax"),
        ("PaymentTypes", "PaymentType"),
        ("SalesTypes", "SalesType"),
        ("SalesLocations", "SalesLocation"),
        ("SalesLocationItems", "SalesLocationItem"),
        ("ProductCategories", "ProductCategory"),
        ("ProductSubCategories", "ProductSubCategory"),
        ("Products", "Product"),
    };

    /// <summary>A product line's prices and the stored product's members they are (Product.cs).</summary>
    private static readonly (string Line, string Kept)[] S_LinePrices =
    {
        ("StandardUnitSellPrice", "UnitPrice"),
        ("HighUnitSellPrice", "UnitPrice1"),
        ("LowUnitSellPrice", "UnitPrice2"),
        ("UnitSellPrice3", "UnitPrice3"),
        ("UnitSellPrice4", "UnitPrice4"),
        ("UnitSellPrice5", "UnitPrice5"),
        ("SetUnitSellPrice", "SetUnitPrice"),
    };

    private void MapCatalogue()
    {
        Map("/Product/ProductLines", ProductLines);
        Map("/Product/ModifiedProducts", ModifiedProducts);
        Map("/Product/CreateProduct", CreateProduct);
        Map("/Config/ConfigObject", ConfigObject);
        Map("/System/CatalogVersion", call => call.Ok(JToken.FromObject(CatalogVersion())));
        Map("/PaymentType/Selection", PaymentTypeSelection);
        Map("/ProductConfiguration/Matrix", ConfigurationMatrix);
    }

    /// <summary>A product's variants: its kept configurations, with the sizes and colours they use.</summary>
    private ApiResponse ConfigurationMatrix(Call call)
    {
        string productId = call.Id("Product");
        var cells = _Store.All("ProductConfiguration").Where(it => Is(Text(it, "ProductId"), productId)).ToList();
        JArray Used(string collection) => new(_Store.All(collection)
            .Where(it => cells.Any(cell => Is(Text(cell, collection + "Id"), Text(it, collection + "Id")))));
        return call.Ok(new JObject
        {
            ["ProductId"] = productId,
            ["IsConfigurable"] = cells.Count > 0,
            ["Sizes"] = Used("ProductSize"),
            ["Colors"] = Used("ProductColor"),
            ["Cells"] = new JArray(cells),
        });
    }

    /// <summary>
    /// The products a ProductFilters selects (name, category, keywords, bar code, id, active), as lines with
    /// their category and brand names, and their count. An empty filter lists them all.
    /// </summary>
    private ApiResponse ProductLines(Call call)
    {
        JObject filter = call.Json as JObject ?? new JObject();
        var categoryNames = CategoryNames();
        var brands = _Store.All("Brand").ToDictionary(it => Text(it, "BrandId") ?? string.Empty, it => Text(it, "Name"), StringComparer.OrdinalIgnoreCase);
        var lines = new List<JObject>();
        foreach (JObject product in _Store.All("Product").OrderBy(it => Text(it, "Name")))
        {
            (string category, string subCategory) = categoryNames(product);
            product["ProductCategoryName"] = category;
            product["ProductSubCategoryName"] = subCategory;
            product["BrandName"] = Text(product, "BrandName") ?? brands.GetValueOrDefault(Text(product, "BrandId") ?? string.Empty);
            // The line's prices are the product's under the names Product gives them (StandardUnitSellPrice is UnitPrice…).
            foreach (var (line, kept) in S_LinePrices)
            {
                product[line] = product[kept];
            }
            if (StartsWith(product, "Name", filter, "NameStartWith")
                && StartsWith(product, "ProductCategoryName", filter, "ProductCategoryNameStartWith")
                && StartsWith(product, "ProductSubCategoryName", filter, "ProductSubCategoryNameStartWith")
                && (string.IsNullOrEmpty(Text(filter, "BarCode")) || Is(Text(product, "BarCode"), Text(filter, "BarCode")))
                && (string.IsNullOrEmpty(Text(filter, "ProductId")) || Is(Text(product, "ProductId"), Text(filter, "ProductId")))
                && ((bool?)filter["IsActive"] is not { } active || ((bool?)product["IsActive"] ?? true) == active)
                && (string.IsNullOrEmpty(Text(filter, "Keywords")) || Text(filter, "Keywords").Split(' ', StringSplitOptions.RemoveEmptyEntries)
                    .All(word => new[] { "Name", "Code", "BarCode", "Description", "ProductCategoryName" }.Any(name => Text(product, name)?.Contains(word, StringComparison.OrdinalIgnoreCase) == true))))
            {
                // A line reads the product's members of the same name; those the product leaves null keep the line's defaults.
                product.Properties().Where(it => it.Value.Type == JTokenType.Null).ToList().ForEach(it => it.Remove());
                lines.Add(product);
            }
        }
        lines = WithStock(filter, lines);
        return call.Ok(new JObject { ["ProductLines"] = new JArray(lines), ["TotalCount"] = lines.Count });
    }

    /// <summary>
    /// A product's category and sub-category names: kept with it, else looked up. A saved product keeps its
    /// sub-category only (its names as JSON nulls): the category is the sub-category's.
    /// </summary>
    private Func<JObject, (string Category, string SubCategory)> CategoryNames()
    {
        var categories = _Store.All("ProductCategory").ToDictionary(it => Text(it, "ProductCategoryId") ?? string.Empty, it => Text(it, "CategoryName"), StringComparer.OrdinalIgnoreCase);
        var subCategories = _Store.All("ProductSubCategory").ToDictionary(it => Text(it, "ProductSubCategoryId") ?? string.Empty, StringComparer.OrdinalIgnoreCase);
        return product =>
        {
            JObject subCategory = subCategories.GetValueOrDefault(Text(product, "ProductSubCategoryId") ?? string.Empty) ?? new JObject();
            return (Text(product, "ProductCategoryName")
                    ?? categories.GetValueOrDefault(Text(subCategory, "ProductCategoryId") ?? Text(product, "ProductCategoryId") ?? string.Empty),
                Text(product, "ProductSubCategoryName") ?? Text(subCategory, "Name"));
        };
    }

    /// <summary>A new product; made from another one (a copy), it takes an id of its own.</summary>
    private ApiResponse CreateProduct(Call call)
    {
        if (call.Object["ProductToCreate"] is not JObject product)
        {
            return Call.Refuse(ApiResponseStatusCodes.BadRequest, "No product");
        }
        if (Is(Text(product, "ProductId"), Text(call.Object, "OriginalProductId")))
        {
            product.Remove("ProductId");
        }
        return call.Ok(_Store.Put("Product", product));
    }

    private static bool StartsWith(JObject item, string name, JObject filter, string filterName) =>
        string.IsNullOrEmpty(Text(filter, filterName)) || Text(item, name)?.StartsWith(Text(filter, filterName), StringComparison.OrdinalIgnoreCase) == true;

    /// <summary>
    /// The products kept since the date the till sends (v1: the date; v2: "v2|epoch|seq|date"). This server's
    /// sequence counts product saves; a till that comes with another epoch must reload everything.
    /// </summary>
    private ApiResponse ModifiedProducts(Call call)
    {
        if (!ModifiedProductsRequest.TryParse(call.Content.Trim('"'), out var request))
        {
            return Call.Refuse(ApiResponseStatusCodes.BadRequest, "Bad date");
        }
        (string epoch, long seq) = ProductJournal();
        bool resync = request.IsJournal && !string.IsNullOrEmpty(request.Epoch) && request.Epoch != epoch;
        return call.Ok(new JObject
        {
            ["ServerDate"] = Now(),
            ["Products"] = new JArray(_Store.All("Product").Where(it => resync || Date(it["xModifiedDate"]) > request.Since)),
            ["Epoch"] = epoch,
            ["Seq"] = seq,
            ["ResyncRequired"] = resync,
        });
    }

    /// <summary>The epoch is made once per data folder; the sequence is the number of product changes.</summary>
    private (string Epoch, long Seq) ProductJournal()
    {
        JObject journal = _Store.Get("Setting", "ProductJournal")
            ?? _Store.Put("Setting", new JObject { ["Name"] = "ProductJournal", ["Epoch"] = Guid.NewGuid().ToString("N") });
        long seq = _Store.All("Product").Select(it => Date(it["xModifiedDate"])?.Ticks ?? 0).DefaultIfEmpty().Max();
        return ((string)journal["Epoch"], seq);
    }

    /// <summary>
    /// Everything the till loads at start, from what is kept; a filter naming products narrows the products
    /// to those.
    /// </summary>
    private ApiResponse ConfigObject(Call call)
    {
        JObject filter = call.Json as JObject ?? new JObject();
        var productIds = (filter["ProductIds"] as JArray)?.Select(it => (string)it).ToHashSet(StringComparer.OrdinalIgnoreCase);
        (string epoch, long seq) = ProductJournal();
        JObject entity = _Store.All("BusinessEntity").FirstOrDefault() ?? new JObject();
        var config = new JObject
        {
            ["ServerDate"] = Now(),
            ["xModifiedDate"] = Now(),
            ["Version"] = CatalogVersion(),
            ["ProductEpoch"] = epoch,
            ["ProductSeq"] = seq,
            ["BrimeraCode"] = entity["BrimeraCode"] ?? entity["Code"],
            ["PosId"] = entity["PosId"],
            ["ServerPosMachine"] = _Store.All("PosMachine").FirstOrDefault(it => (bool?)it["IsServer"] == true)?["Name"],
        };
        foreach (var (member, collection) in S_ConfigParts)
        {
            config[member] = new JArray(_Store.All(collection)
                .Where(it => collection != "Product" || productIds == null || productIds.Contains(Text(it, "ProductId") ?? string.Empty)));
        }
        // Every other list the till reads comes from the kept items of its type (empty if none is kept): the client
        // reads each one without a null check.
        foreach (var list in typeof(Brimera.Objects.ConfigObject).GetProperties().Where(it => it.PropertyType.IsArray))
        {
            config[list.Name] ??= new JArray(_Store.All(list.PropertyType.GetElementType()!.Name));
        }
        return call.Ok(config);
    }

    /// <summary>Changes whenever a catalogue item is saved or deleted: the latest change and the item count.</summary>
    private string CatalogVersion()
    {
        var items = S_ConfigParts.SelectMany(part => _Store.All(part.Collection)).ToList();
        long latest = items.Select(it => Date(it["xModifiedDate"])?.Ticks ?? 0).DefaultIfEmpty().Max();
        return latest.ToString(CultureInfo.InvariantCulture) + "-" + items.Count.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>The payment types chosen for the till: read (GET) or replaced (PUT) as a list of ids.</summary>
    private ApiResponse PaymentTypeSelection(Call call)
    {
        if (call.Request.Verb == ApiRequestVerbs.PUT || call.Request.Verb == ApiRequestVerbs.POST)
        {
            _Store.Put("Setting", new JObject { ["Name"] = "PaymentTypeSelection", ["Ids"] = call.Object["PaymentTypeIds"] ?? new JArray() });
        }
        return call.Ok(_Store.Get("Setting", "PaymentTypeSelection")?["Ids"] ?? new JArray());
    }
}
