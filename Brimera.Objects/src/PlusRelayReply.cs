using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Brimera.Objects
{
    /// <summary>
    /// Réponse rapportée par le relais HTTP du Hub à une requête RenriLia.Plus : le statut,
    /// le corps en texte et en base64.
    /// </summary>
    [DataContract]
    public class PlusRelayReply
    {
        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public string Body { get; set; }

        [DataMember]
        public string BodyBase64 { get; set; }

        /// <summary>Réussite au sens HTTP.</summary>
        public bool IsSuccess
        {
            get
            {
                // Only 2xx statuses count as success.
                return (Status >= 200) && (Status < 300);
            }
        }
    }

    /// <summary>
    /// Client Hub du relais RenriLia.Plus : une route non relayée est refusée sans appeler le Hub.
    /// </summary>
    public static class PlusRelayHubClient
    {
        /// <param name="askHub">Appel méthode/route/corps -> réponse du Hub.</param>
        public static async Task<PlusRelayReply> SendAsync(Func<string, string, string, Task<string>> askHub, string method, string route, string body)
        {
            // Routes that are not relayed are refused here with 403, and the Hub is never called.
            if (RenriLiaPlusServerRoutes.IsRelayed(method, route) == false)
            {
                return new PlusRelayReply { Status = 403, Body = "Cette route de RenriLia.Plus n'est pas relayée par le Hub." };
            }

            // Exceptions from askHub are not caught here and reach the caller.
            string json = await askHub(method, route, body).ConfigureAwait(false);

            return ReadReply(json);
        }

        /// <summary>Lecture tolérante de la réponse Hub : JSON {Status,Body} ; illisible ou sans statut -> 502.</summary>
        public static PlusRelayReply ReadReply(string json)
        {
            PlusRelayReply reply = null;

            try
            {
                reply = string.IsNullOrWhiteSpace(json) ? null : ObjectHelper.DeserializeObject<PlusRelayReply>(json, false);
            }
            catch (JsonException)
            {
                // réponse illisible — la réponse de repli ci-dessous tranche
            }

            // A missing or non-positive Status is treated as an unreadable reply, so callers
            // always get a real status code.
            if ((reply == null) || (reply.Status <= 0))
            {
                return new PlusRelayReply { Status = 502, Body = "La réponse du Hub est illisible." };
            }

            return reply;
        }
    }
}
