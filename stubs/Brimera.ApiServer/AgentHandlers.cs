// Stand-in for the AI agent service (part 020's server, which runs a language model and is not in this code): the
// routes the agent page calls under /api/agent, answered in the agent's envelope (AgentEnvelope) from what this
// server keeps. No model is on this machine: a question is answered by saying so; the products, machines, merchant
// card and saved questions are read from the kept data.
using System.Text.Json;
using Brimera.ZalneRex.Agent.Contracts;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    public void MapAgent(IEndpointRouteBuilder app)
    {
        RouteGroupBuilder agent = app.MapGroup("/api/agent");
        agent.MapGet("/setup", () => Envelope(new AgentSetup(false, false, string.Empty, new LlmQuota(0, 0), Array.Empty<string>())));
        agent.MapPost("/ask", (AskRequest request) => Envelope(new AgentAnswer(
            $"Aucun modèle de langage n'est installé sur cette machine : je ne peux pas répondre à « {request.Conversation.LastOrDefault(turn => turn.FromUser)?.Text} »."
            + " Les produits, les caisses et la fiche du magasin restent lisibles.")));
        // This server offers no gesture: it prepares no action for the till.
        agent.MapGet("/actions", () => Envelope(Array.Empty<ActionDeclaration>()));
        // The till's server is this very program, so the till answers while it runs.
        agent.MapGet("/presence", () => Envelope(PosStatus.Online));
        agent.MapGet("/merchant", () => Envelope(Merchant()));
        agent.MapGet("/followups", () => Envelope(_Store.All("AgentFollowUp")
            .Select(it => new FollowUp(Text(it, "AgentFollowUpId"), Text(it, "Title"), Text(it, "Question"), (DateTime)Date(it["SavedAt"])))
            .OrderByDescending(it => it.SavedAt)));
        agent.MapPost("/followups", (FollowUpRequest request) => Envelope(Text(_Store.Put("AgentFollowUp",
            new JObject { ["Title"] = request.Title, ["Question"] = request.Question, ["SavedAt"] = Now() }), "AgentFollowUpId")));
        agent.MapGet("/products", (string? term) => Envelope(Found(Products(term ?? string.Empty))));
        agent.MapGet("/machines", () => Envelope(Found(_Store.All("PosMachine")
            .Select(it => new FoundMachine(Text(it, "Name"), Text(it, "DeviceType") ?? string.Empty, Text(it, "Area") ?? string.Empty))
            .ToList())));
        // The suggestions most often picked come first: each pick is counted.
        agent.MapPost("/choices/order", (List<string> choices) => Envelope(choices
            .OrderByDescending(choice => Number(_Store.Get("AgentChoice", choice)?["Count"])).ToList()));
        agent.MapPost("/choices/note", (ChoiceRequest request) => Envelope(_Store.Put("AgentChoice", new JObject
        {
            ["AgentChoiceId"] = request.Choice,
            ["Count"] = Number(_Store.Get("AgentChoice", request.Choice)?["Count"]) + 1,
        })["Count"]));
    }

    private static IResult Envelope<T>(T result) =>
        Results.Json(new AgentEnvelope(Guid.NewGuid().ToString("N"), Result: JsonSerializer.SerializeToElement(result, JsonSerializerOptions.Web)));

    private static SourceResult<List<T>> Found<T>(List<T> items) =>
        items.Count > 0 ? SourceResult<List<T>>.Success(items) : SourceResult<List<T>>.Empty(items);

    /// <summary>The establishment's card: its name, the address of its printed header, its SIRET and currency.</summary>
    private MerchantCard Merchant()
    {
        JObject entity = _Store.All("BusinessEntity").FirstOrDefault() ?? new JObject();
        JObject header = entity["BusinessEntityHeader"] as JObject ?? new JObject();
        return new MerchantCard(Text(entity, "Name") ?? string.Empty, Text(header, "AddressLine1") ?? string.Empty,
            Text(header, "AddressLine2") ?? string.Empty, Text(header, "PostalCode") ?? string.Empty, Text(header, "City") ?? string.Empty,
            Text(header, "Country") ?? string.Empty, Text(entity, "AltId1") ?? string.Empty, Text(entity, "CurrencyCode") ?? "EUR");
    }

    /// <summary>The products whose name or code holds the term, with their category, and their stock when it is managed.</summary>
    private List<FoundProduct> Products(string term)
    {
        var categoryNames = CategoryNames();
        return _Store.All("Product")
            .Where(it => (Text(it, "Name") ?? string.Empty).Contains(term, StringComparison.OrdinalIgnoreCase)
                || (Text(it, "Code") ?? string.Empty).Contains(term, StringComparison.OrdinalIgnoreCase))
            .OrderBy(it => Text(it, "Name"))
            .Select(it => new FoundProduct(Text(it, "ProductId"), Text(it, "Name"), Number(it["UnitPrice"]), (bool?)it["IsActive"] == true,
                categoryNames(it).Category ?? string.Empty,
                (bool?)it["IsStockBinding"] == true ? QtyInStock(Text(it, "ProductId")) : null,
                it["TaxRate"] == null ? null : Number(it["TaxRate"])))
            .ToList();
    }
}
