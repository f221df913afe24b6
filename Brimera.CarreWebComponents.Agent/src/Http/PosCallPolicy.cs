using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using Brimera.ZalneRex.Agent.Contracts;

namespace Brimera.CarreWebComponents.Agent.Http;

// La liste des appels que l'agent a le droit de faire sur la caisse : c'est le
// garde-fou de l'appareil. Tout ce que l'agent demande d'autre est refusé avant
// de toucher le réseau.
public static class PosCallPolicy
   {
   public const string AgentBlobCategory = "RENRILIA_AGENT";
   public const string AgentBlobCodePrefix = "AGENT_";
   public const string BlobRoute = "/BlobData/BlobData";

   private enum Kind
      {
      Read, PlanWrite, AgentBlob, GuestSetting
      };

   private sealed record Rule(string Verb, string Route, Kind Kind);

   private static readonly Rule[] S_Rules =
      [
         // Lectures
         new Rule("GET",  "/Ping/Ping",                                           Kind.Read),
         new Rule("GET",  "/Product/ProductLines",                                Kind.Read),
         new Rule("GET",  "/Product/Product",                                     Kind.Read),
         new Rule("GET",  "/Tax/Taxes",                                           Kind.Read),
         new Rule("GET",  "/ProductItem/ProductItemsWithStock",                   Kind.Read),
         new Rule("GET",  "/PosMachine/PosMachines",                              Kind.Read),
         new Rule("GET",  "/PosMachine/ConnectedServices",                        Kind.Read),
         new Rule("GET",  "/BusinessEntity/CurrentBusinessEntityHeader",          Kind.Read),
         new Rule("GET",  "/RealTimeData/RealTimeData",                           Kind.Read),
         new Rule("GET",  "/ZReport/CashDrawerReports",                           Kind.Read),
         new Rule("GET",  "/SalesData/Current",                                   Kind.Read),
         new Rule("GET",  "/SalesData/Pending",                                   Kind.Read),
         new Rule("GET",  "/Stat/MonthSummaryLines",                              Kind.Read),
         // Ces lectures passent par un POST : c'est la convention du serveur
         // pour une lecture à paramètres.
         new Rule("POST", "/Stat/StatData",                                       Kind.Read),
         new Rule("POST", "/Stat/MonthSummaries",                                 Kind.Read),
         new Rule("POST", "/SalesOrder/ClosedSalesOrders",                        Kind.Read),
         new Rule("POST", "/Log/GetLogEvents",                                    Kind.Read),
         new Rule("POST", "/Customer/CustomerLines",                              Kind.Read),
         new Rule("POST", "/Export/ExportLineData",                               Kind.Read),
         // Les données de groupe, en lecture seulement.
         new Rule("POST", "/GroupData/GetGroupData",                              Kind.Read),
         new Rule("GET",  "/GroupData/GetGroupData",                              Kind.Read),
         // Un réglage de la configuration : seul GuestSettingCode peut être lu.
         new Rule("GET",  "/SystemConfigurationState/BusinessEntitySystemConfigurationState", Kind.GuestSetting),
         // Les données de l'agent, rangées dans des blobs à lui, lues comme
         // écrites ici, mais seulement celles-là (voir EvaluateBlob).
         new Rule("GET",  PosCallPolicy.BlobRoute,                                Kind.AgentBlob),
         new Rule("POST", PosCallPolicy.BlobRoute,                                Kind.AgentBlob),

         // Écritures que l'agent ne fait jamais seul : elles ne passent que
         // pendant une confirmation de la personne.
         new Rule("PUT",  "/Product/Product",                                     Kind.PlanWrite),
         new Rule("POST", "/Product/CreateProduct",                               Kind.PlanWrite),
         new Rule("POST", "/Message/Message",                                     Kind.PlanWrite),
         new Rule("POST", "/Stat/MonthSummaries/Rebuild",                         Kind.PlanWrite),
         new Rule("POST", "/Stat/MonthSummaries/Purge",                           Kind.PlanWrite),
      ];

   // Les seules routes que l'agent peut appeler sur cet appareil, en lecture
   // comme en écriture.
   public static IReadOnlyCollection<string> Routes { get; } =
      new ReadOnlyCollection<string>(
         S_Rules.Select(r => r.Route).Distinct(StringComparer.OrdinalIgnoreCase).ToList());

   // Le seul réglage que l'agent peut lire par la route de configuration.
   public const string GuestSettingCode = "SalesTypeOptions";

   // Hors blobs, la décision est mécanique. Pour un blob, il reste à lire la
   // catégorie et la clé dans le corps du message : on ne laisse que ceux que
   // l'agent a rangés lui-même, et on explique son refus en clair.
   public static PosCallDecision Evaluate(PosCallRequest call, bool confirming)
      {
      // Only the part before any query string is compared, and a trailing slash is dropped, so
      // "/Tax/Taxes/?x=1" matches the "/Tax/Taxes" rule. Verb and route both match
      // case-insensitively.
      var route = Normalize(call.Route);
      // The first rule whose verb and route both match wins. Read and write rules on the same
      // route differ by verb, so "/Product/Product" is a read with GET and a confirmed write with
      // PUT.
      var rule = S_Rules.FirstOrDefault(r =>
         r.Verb.Equals(call.Verb, StringComparison.OrdinalIgnoreCase) &&
         r.Route.Equals(route, StringComparison.OrdinalIgnoreCase));

      if (rule is null)
         return PosCallDecision.No(call.Verb + " " + route +
            " ne fait pas partie des appels que l'agent peut faire sur cet appareil.");

      // Any kind not listed here falls to EvaluateBlob, so a new Kind added without its own case
      // would be judged as a blob.
      return rule.Kind switch
         {
         Kind.Read => PosCallDecision.Yes,
         Kind.PlanWrite => confirming
            ? PosCallDecision.Yes
            : PosCallDecision.No(call.Verb + " " + route + " modifie la caisse : refusé hors d'une confirmation de la personne."),
         Kind.GuestSetting => call.Body == GuestSettingCode
            ? PosCallDecision.Yes
            : PosCallDecision.No("Lecture d'un réglage qui n'est pas consultable par l'appareil pour l'agent."),
         _ => EvaluateBlob(call)
         };
      }

   private static string Normalize(string route)
      {
      // An empty route, or one made only of slashes, trims to nothing and becomes "/", which no
      // rule lists, so it is refused.
      var path = route.Split('?')[0].TrimEnd('/');
      return path.Length == 0 ? "/" : path;
      }

   // Un blob n'est l'affaire de l'agent que dans la catégorie RENRILIA_AGENT, et
   // seulement sous un code de préfixe AGENT_. Hors de là, on refuse.
   private static PosCallDecision EvaluateBlob(PosCallRequest call)
      {
      // La lecture : un GET de blob porte le code demandé dans le corps, pas
      // dans l'adresse. On ne laisse partir que les blobs de l'agent.
      if (call.Verb.Equals("GET", StringComparison.OrdinalIgnoreCase))
         {
         // The prefix test is ordinal and case-sensitive: "agent_x" is refused. A GET is not
         // checked against the category, only against the code.
         return call.Body.StartsWith(AgentBlobCodePrefix, StringComparison.Ordinal)
            ? PosCallDecision.Yes
            : PosCallDecision.No("Lecture d'un blob qui n'est pas celui de l'agent.");
         }

      try
         {
         // Body must be a JSON object. A non-object root is refused like unreadable JSON.
         using var document = JsonDocument.Parse(call.Body);
         if (document.RootElement.ValueKind != JsonValueKind.Object)
            return PosCallDecision.No("Écriture de blob illisible.");
         // Property names match case-insensitively and the first match is used. A missing property
         // or a non-string value yields null, which fails the check.
         string? Get(string name) =>
            document.RootElement.EnumerateObject()
               .FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).Value is
            { ValueKind: JsonValueKind.String } value ? value.GetString() : null;

         // Both rules must hold: the category must equal RENRILIA_AGENT exactly, and the code must
         // start with AGENT_. For example, {"category":"RENRILIA_AGENT","code":"AGENT_NOTES"}
         // passes, while the same code under another category is refused.
         return Get("Category") == AgentBlobCategory &&
                Get("Code") is { } code && code.StartsWith(AgentBlobCodePrefix, StringComparison.Ordinal)
            ? PosCallDecision.Yes
            : PosCallDecision.No("Écriture d'un blob qui n'est pas celui de l'agent.");
         }
      catch (JsonException)
         {
         // A body that is not valid JSON is refused rather than forwarded.
         return PosCallDecision.No("Écriture de blob illisible.");
         }
      }
   }
