using System;
using System.Threading.Tasks;
using Brimera.TechnicalServices;

namespace SelvoLio.TechnicalServices
{
    public interface IQnABotRequestProvider
    {
        /// <summary>
        /// Returns TResult directly rather than an ApiResult, and takes no client configuration.
        /// </summary>
        Task<TResult> PostAnonymousAsync<TResult>(string uri, object data);
        /// <summary>
        /// When no configuration is given, the ApiResult calls fall back to
        /// EHttpClientConfiguration.Default.
        /// </summary>
        Task<ApiResult<string>> GetTokenAsync(
            EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default);
        Task<ApiResult<TResult>> GetAsync<TResult>(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default);
        Task<ApiResult<TResult>> PostAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default);
        /// <summary>
        /// Méthode utilisée par le HttpClient pour envoyer une requête de mis à jour
        /// vers l'API Web. Cette méthode autorise un retour de données par l'API REST.
        /// </summary>
        /// <typeparam name="TResult">Type de données en retour de la méthode</typeparam>
        /// <param name="uri">Url de l'API orientée vers la méthode de mis à jour</param>
        /// <param name="data">Données de mis à jour</param>
        /// <param name="httpClientConfiguration">Configuration du client HTTP</param>
        /// <returns>Un ApiResult qui contient le type de donnée résultant de l'opération</returns>
        Task<ApiResult<TResult>> PutAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default);
        /// <summary>
        /// Méthode utilisée par le HttpClient pour envoyer une requête de mis à jour partiel
        /// vers l'API Web. Cette méthode autorise un retour de données par l'API REST.
        /// </summary>
        /// <typeparam name="TResult">Type de données en retour de la méthode</typeparam>
        /// <param name="uri">Url de l'API orientée vers la méthode de mis à jour partiel</param>
        /// <param name="data">Données de mis à jour partiel</param>
        /// <param name="httpClientConfiguration">Configuration du client HTTP</param>
        /// <returns>Un ApiResult qui contient le type de donnée résultant de l'opération</returns>
        Task<ApiResult<TResult>> PatchAsync<TResult>(string uri, object data, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default);
        /// <summary>
        /// Méthode utilisée par le HttpClient pour envoyer une requête de suppression vers
        /// l'API Web.
        /// </summary>
        /// <param name="uri">Url de l'API orientée vers la méthode de suppression</param>
        /// <param name="httpClientConfiguration">Configuration du client HTTP</param>
        Task<ApiResult<bool>> DeleteAsync(string uri, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default);
        /// <summary>
        /// Reset toutes les connexions du Service Provider pour prendre en compte
        /// une modification de la configuration.
        /// </summary>
        void RefreshConnection();
    }
    /// <summary>
    /// These are const, so their values are copied into every assembly that uses them. Changing
    /// them requires rebuilding those assemblies.
    /// </summary>
    public static class MobConstants
    {
        public const string Username = "RenriLiaMobileXF4";
        public const string Password = "<API_PASSWORD>";
    }
}
