using System;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Brimera.Objects.Licences;

namespace Brimera.Licence.Client
{
    /// <summary>
    /// Every call builds a new HttpClient with the same base address, JSON Accept header and Basic
    /// authorization. The caller owns the client and must dispose it.
    /// </summary>
    internal static class HttpClientBuilder
    {
        private static string s_BaseAddress = "http://licence-api.example/";
        /// <summary>
        /// The Basic credential is the machine id and the key joined by a colon, so each licence
        /// call carries that machine's id.
        /// </summary>
        internal static System.Net.Http.HttpClient GetLicenceClient(Guid posMachineId)
        {
            var Client = new System.Net.Http.HttpClient();
            Client.BaseAddress = new Uri(s_BaseAddress);

            // Configurer le Client pour recevoir une réponse en JSON.
            Client.DefaultRequestHeaders.Accept.Clear();
            Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", posMachineId.ToString() + ":" + "<LICENCE_API_KEY>");

            return Client;
        }
        /// <summary>
        /// Same setup as GetLicenceClient, but the credential joins login, password and key with
        /// colons.
        /// </summary>
        internal static System.Net.Http.HttpClient GetCloudClient(string login, string password)
        {
            var Client = new System.Net.Http.HttpClient();
            Client.BaseAddress = new Uri(s_BaseAddress);

            // Configurer le Client pour recevoir une réponse en JSON.
            Client.DefaultRequestHeaders.Accept.Clear();
            Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", login + ":" + password + ":" + "<LICENCE_API_KEY>");

            return Client;
        }
    }
    public static class LicenceClientService
    {
        /// <summary>
        /// Throws ArgumentNullException on a null form, and HttpRequestException on a non-success
        /// status. Otherwise it always returns true.
        /// </summary>
        public static bool SendRequest(LicenceRequestForm requestForm)
        {
            if (requestForm == null)
                throw new ArgumentNullException("requestForm");

            // The client is disposed when this block ends, so neither it nor the response may be
            // kept beyond the call.
            using (System.Net.Http.HttpClient client = HttpClientBuilder.GetLicenceClient(requestForm.PosMachineId))
            {    // Convertir la requête en un string JSON

                string jsonlegoFactionTpe = JsonConvert.SerializeObject(requestForm, _serializerSettings);
                // Construire les données de la requête en indiquant dans les entêtes 
                // que les données sont du type JSON.
                var stringContent =
                    new System.Net.Http.StringContent(jsonlegoFactionTpe);
                stringContent.Headers.ContentType =
                    new MediaTypeHeaderValue("application/json");

                // Envoyer la requête
                System.Net.Http.HttpResponseMessage response = client.PostAsync("api/Cis", stringContent).Result;
                response.EnsureSuccessStatusCode();

                // Récupérer le contenu sous forme d'un string au format JSON.
                string json = response.Content.ReadAsStringAsync().Result;

                // The body must parse as a DateTime or JsonConvert throws, so a 2xx reply with
                // another body still fails.
                DateTime LastUpdateDate = JsonConvert.DeserializeObject<DateTime>(json, _serializerSettings);
                // Retour de l'opération
                return true;
            }
        }
        /// <summary>
        /// The machine id is used both as the path segment and as the credential user.
        /// </summary>
        public static LicenceResult GetLicence(Guid posMachineId)
        {
            using (System.Net.Http.HttpClient client = HttpClientBuilder.GetLicenceClient(posMachineId))
            {
                // Envoyer la requête
                System.Net.Http.HttpResponseMessage response = client.GetAsync("api/Cis/" + posMachineId.ToString()).Result;
                response.EnsureSuccessStatusCode();

                // Récupérer le contenu sous forme d'un string au format JSON.
                string json = response.Content.ReadAsStringAsync().Result;

                LicenceResult result = JsonConvert.DeserializeObject<LicenceResult>(json, _serializerSettings);

                // JsonConvert yields null for an empty or literal null body. Returning a default
                // instance means callers never receive null.
                if (result == null)
                    return new LicenceResult();

                return result;
            }
        }
        /// <summary>
        /// Same request as GetLicence, with licenceId placed in both the path and the credential.
        /// </summary>
        public static LicenceResult GetWebApiLicence(Guid licenceId)
        {
            using (System.Net.Http.HttpClient client = HttpClientBuilder.GetLicenceClient(licenceId))
            {
                // Envoyer la requête
                System.Net.Http.HttpResponseMessage response = client.GetAsync("api/Cis/" + licenceId.ToString()).Result;
                response.EnsureSuccessStatusCode();

                // Récupérer le contenu sous forme d'un string au format JSON.
                string json = response.Content.ReadAsStringAsync().Result;

                LicenceResult result = JsonConvert.DeserializeObject<LicenceResult>(json, _serializerSettings);

                if (result == null)
                    return new LicenceResult();

                return result;
            }
        }
        /// <summary>
        /// Same contract as SendRequest: throws on a null form, a non-success status or a
        /// non-DateTime body, and otherwise returns true.
        /// </summary>
        public static bool SendWebApiRequest(LicenceRequestForm requestForm)
        {
            if (requestForm == null)
                throw new ArgumentNullException("requestForm");

            using (System.Net.Http.HttpClient client = HttpClientBuilder.GetLicenceClient(requestForm.PosMachineId))
            {    // Convertir la requête en un string JSON

                string jsonlegoFactionTpe = JsonConvert.SerializeObject(requestForm, _serializerSettings);
                // Construire les données de la requête en indiquant dans les entêtes 
                // que les données sont du type JSON.
                var stringContent =
                    new System.Net.Http.StringContent(jsonlegoFactionTpe);
                stringContent.Headers.ContentType =
                    new MediaTypeHeaderValue("application/json");

                // Envoyer la requête
                System.Net.Http.HttpResponseMessage response = client.PostAsync("api/Cis", stringContent).Result;
                response.EnsureSuccessStatusCode();

                // Récupérer le contenu sous forme d'un string au format JSON.
                string json = response.Content.ReadAsStringAsync().Result;

                DateTime LastUpdateDate = JsonConvert.DeserializeObject<DateTime>(json, _serializerSettings);
                // Retour de l'opération
                return true;
            }
        }
        /// <summary>
        /// Shared by every call. It camel-cases names, converts dates to local time and drops null
        /// properties from sent JSON, so changes affect both requests and responses.
        /// </summary>
        private static JsonSerializerSettings _serializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
            DateTimeZoneHandling = DateTimeZoneHandling.Local,
            NullValueHandling = NullValueHandling.Ignore
        };
    }
}
