/*
 * Forwards an agent call to the till server through the application's Universal API service and
 * maps the outcome to a PosCallResult. Each call becomes an ApiRequest with a fresh id. A
 * transport failure gives "unreachable", a non-200 status is passed back, and gzip content is
 * decoded before it is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.Objects.Api.Universal;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.Agent.Http;

// L'agent joint le serveur de la caisse par le service Universal de
// l'application : l'appel part en objet ApiRequest, sans connexion propre.
public sealed class UniversalPosAccess : IPosAccess
   {
   private readonly IUniversalApiService m_Universal;

   public UniversalPosAccess(IUniversalApiService universal)
      {
      m_Universal = universal;
      }

   public async Task<PosCallResult> ExecuteAsync(PosCallRequest call, CancellationToken cancellationToken)
      {
      var request = new ApiRequest
         {
         RequestId = Guid.NewGuid().ToString(),
         Verb = call.Verb,
         Url = call.Route,
         Content = call.Body,
         ContentType = "app/json",
         ResponseContentType = "gzip",
         UserHostName = "RenriLia Agent",
         UserAgent = "carrebo-agent"
         };
      var transport = await m_Universal.ExecuteApiRequest(request, EHttpClientConfiguration.StandardHttpClient, cancellationToken);
      // A failed transport, or a successful one that carries no data, both yield "unreachable"
      // with an empty body.
      if (!transport.IsSuccess || transport.Data is not { } response)
         return new PosCallResult(call.CallId, "unreachable", "", "La caisse n'a pas pu être jointe depuis l'appareil.");

      // The status is compared as a string, so only exactly "200" counts as success; a null status
      // or description becomes empty.
      if (response.StatusCode != "200")
         return new PosCallResult(call.CallId, response.StatusCode ?? "", response.StatusDescription ?? "", null);

      // Une réponse gzip arrive encodée : on rend le texte.
      var text = response.Content ?? "";
      if (response.ContentType == "gzip")
         {
         try
            {
            text = Brimera.Common.StringServices.FromBase64String(text, true);
            }
         catch (Exception ex) when (ex is FormatException or System.IO.InvalidDataException)
            {
            // A format or data error while decoding is also reported as "unreachable" instead of
            // being thrown.
            return new PosCallResult(call.CallId, "unreachable", "", "La caisse a répondu dans un format illisible.");
            }
         }

      return new PosCallResult(call.CallId, "200", text, null);
      }
   }
