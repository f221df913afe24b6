// Stand-in for the Brimera API server, which is not in this code: the route table and the plain CRUD routes.
// One handler per route a client calls; the item routes take GET (id in the content), POST/PUT (the object) and
// DELETE (the id, "id;flag", or the whole object) on the same route, as the 010 ApiService classes send them.
using System.Globalization;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

/// <summary>One envelope being answered: its decoded content and the ways to answer it.</summary>
public sealed class Call
{
    public Call(ApiRequest request)
    {
        Request = request;
        // Decodes text/gzip payloads of POST and PUT in place; other verbs carry their content as is.
        Content = ApiRequest.GetStringContentType(request) ?? string.Empty;
    }

    public ApiRequest Request { get; }
    public string Content { get; }

    public JToken Json => DataStore.Parse(Content);
    public JObject Object => Json as JObject ?? new JObject();
    public T Body<T>() => ObjectHelper.DeserializeObject<T>(Content);

    /// <summary>
    /// The id a GET/DELETE sends: a bare id, "id;flag" (the product delete's SORTIR-STOCK), a JSON string, or
    /// the whole object (the user delete), whose key property is then read.
    /// </summary>
    public string Id(string collection)
    {
        string text = Content.Trim();
        if (text.StartsWith('{'))
        {
            return (string)Object[Entities.KeyOf(collection)];
        }
        if (text.StartsWith('"'))
        {
            text = (string)Json;
        }
        return text.Split(';')[0].Trim();
    }

    public ApiResponse Ok(JToken value) =>
        ApiResponse.CreateOkReponseFromJson(value == null ? "null" : value.ToString(Formatting.None), Request);

    public ApiResponse Ok(object value) =>
        ApiResponse.CreateOkReponseFromJson(ObjectHelper.SerializeObject(value) ?? "null", Request);

    public static ApiResponse Refuse(string statusCode, string description) =>
        new ApiResponse { StatusCode = statusCode, StatusDescription = description };
}

public sealed partial class Handlers
{
    private readonly DataStore _Store;
    private readonly Dictionary<string, Func<Call, ApiResponse>> _Routes = new(StringComparer.OrdinalIgnoreCase);

    public Handlers(DataStore store)
    {
        _Store = store;

        Crud("Product", "/Product/Product");
        Crud("ProductCategory", "/ProductCategory/ProductCategory", "/ProductCategory/ProductCategories", "/Product/ProductCategories");
        Crud("ProductSubCategory", "/ProductSubCategory/ProductSubCategory", "/ProductSubCategory/ProductSubCategories");
        Crud("Tax", "/Tax/Tax", "/Tax/Taxes", "/Product/Taxes");
        Crud("PaymentType", "/PaymentType/PaymentType", "/System/PaymentTypes");
        Crud("SalesType", "/SalesType/SalesType", "/SalesType/SalesTypes");
        Crud("User", "/User/User", "/User/Users");
        Crud("Role", "/Role/Role", "/Role/Roles");
        Crud("PosMachine", "/PosMachine/PosMachine", "/PosMachine/PosMachines");
        Crud("SalesOrder", "/SalesOrder/SalesOrder");
        Crud("SalesLocation", "/SalesLocation/SalesLocation", "/SalesLocation/SalesLocations", "/System/SalesLocations");
        Crud("SalesLocationItem", "/SalesLocationItem/SalesLocationItem", "/SalesLocationItem/SalesLocationItems");
        Crud("PosMachineProfil", "/PosMachineProfil/PosMachineProfil", "/PosMachineProfil/PosMachineProfils");

        MapCatalogue();
        MapTill();
        MapPosMachine();
        MapKiosk();
        MapBackOffice();
        MapStats();
        MapStock();
        MapCustomers();
        MapLiveStats();
        MapFiscal();
        MapExport();
    }

    private void Map(string route, Func<Call, ApiResponse> handler) => _Routes[route] = handler;

    public ApiResponse Handle(ApiRequest request)
    {
        if (!_Routes.TryGetValue(request.Url ?? string.Empty, out var handler))
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, "No such route: " + request.Url);
        }
        try
        {
            return handler(new Call(request));
        }
        catch (Exception exception) when (exception is JsonException or FormatException)
        {
            return Call.Refuse(ApiResponseStatusCodes.BadRequest, exception.Message);
        }
        catch (Exception exception)
        {
            return Call.Refuse(ApiResponseStatusCodes.InternalError, exception.Message);
        }
    }

    /// <summary>The item route and the routes that list every item of the type.</summary>
    private void Crud(string collection, string itemRoute, params string[] listRoutes)
    {
        Map(itemRoute, call => call.Request.Verb switch
        {
            ApiRequestVerbs.GET => _Store.Get(collection, call.Id(collection)) is { } item
                ? call.Ok(item)
                : Call.Refuse(ApiResponseStatusCodes.NotFound, $"{collection} {call.Id(collection)} not found"),
            ApiRequestVerbs.POST or ApiRequestVerbs.PUT => call.Ok(_Store.Put(collection, call.Object)),
            ApiRequestVerbs.DELETE => _Store.Delete(collection, call.Id(collection))
                ? call.Ok(JToken.FromObject(true))
                : Call.Refuse(ApiResponseStatusCodes.NotFound, $"{collection} {call.Id(collection)} not found"),
            _ => ApiResponse.CreateMethodNotAllowedResponse(),
        });
        foreach (string listRoute in listRoutes)
        {
            Map(listRoute, call => call.Ok(new JArray(_Store.All(collection))));
        }
    }

    // Helpers the handlers share to read stored JSON.

    private static string Text(JObject item, string name) => (string)item[name];

    /// <summary>The objects of an array member (an order's details or payments…); none when it is missing.</summary>
    private static IEnumerable<JObject> Items(JToken value) => (value as JArray ?? new JArray()).OfType<JObject>();

    /// <summary>A lost order (IsLost, its goods lost, not sold): the statistics and reports leave it out of the sales.</summary>
    private static bool IsLost(JObject order) => (bool?)order["IsLost"] == true;

    private static bool Is(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    private static DateTime? Date(JToken value)
    {
        if (value == null || value.Type == JTokenType.Null)
        {
            return null;
        }
        if (value.Type == JTokenType.Date)
        {
            return (DateTime)value;
        }
        return DateTime.TryParse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var date)
            ? (date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date)
            : null;
    }

    private static decimal Number(JToken value) =>
        value == null || value.Type is JTokenType.Null or JTokenType.String ? 0m : (decimal)value;

    private static string Now() => DateTime.Now.ToString("o");
}
