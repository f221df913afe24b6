using System;
using System.Threading.Tasks;
using Brimera.BookTable.DTO.Request;

namespace SelvoLio.TechnicalServices
{
    /// <summary>
    /// Unlike IQnABotRequestProvider, every call returns TResult or Task directly and takes no
    /// client configuration.
    /// </summary>
    public interface ITrzaRequestProvider
    {
        /// <summary>
        /// The only member with typed request and response objects. The others take a uri and an
        /// untyped data object.
        /// </summary>
        Task<LoginResponse> LoginAsync(LoginRequest request);
        /// <summary>
        /// Kept apart from PostAsync, and returns the result type directly like the other calls.
        /// </summary>
        Task<TResult> PostAnonymousAsync<TResult>(string uri, object data);
        /// <summary>
        /// Méthode utilisée par HttpClient pour envoyer une requête de consultation
        /// à l'API Web.
        /// </summary>
        /// <typeparam name="TResult">Type de données en retour de la méthode</typeparam>
        /// <param name="uri">Url de l'API orientée vers la méthode de consultation</param>
        /// <returns>Un ApiResult de type de donnée attendu</returns>
        Task<TResult> GetAsync<TResult>(string uri);
        /// <summary>
        /// Méthode utilisée par HttpClient pour envoyer une requête de mise à jour 
        /// vers l'API Web.
        /// </summary>
        /// <typeparam name="TResult">Type de données en retour de la méthode</typeparam>
        /// <param name="uri">Url de l'API orientée vers la méthode de mise à jour</param>
        /// <param name="data">Donnée de mise à jour</param>
        /// <returns>Un ApiResult de type de donnée attendu</returns>
        Task<TResult> PostAsync<TResult>(string uri, object data);
        /// <summary>
        /// Méthode utilisée par HttpClient pour envoyer une requête de mise à jour complète
        /// vers l'API Web.
        /// </summary>
        /// <typeparam name="TResult">Type de données en retour de la méthode</typeparam>
        /// <param name="uri">Url de l'API orientée vers la méthode de mise à jour complète</param>
        /// <param name="data">Donnée de mise à jour complète</param>
        /// <returns>Un ApiResult de type de donnée attendu</returns>
        Task<TResult> PutAsync<TResult>(string uri, object data);
        /// <summary>
        /// Méthode utilisée par HttpClient pour envoyer une requête de mise à jour partiel
        /// vers l'API Web.
        /// </summary>
        /// <typeparam name="TResult">Type de données en retour de la méthode</typeparam>
        /// <param name="uri">Url de l'API orientée vers la méthode de mise à jour partiel</param>
        /// <param name="data">Donnée de mise à jour partiel</param>
        /// <returns>Un ApiResult de type de donnée attendu</returns>
        Task<TResult> PatchAsync<TResult>(string uri, object data);
        /// <summary>
        /// Méthode utilisée par HttpClient pour envoyer une requête de suppression
        /// vers l'API Web.
        /// </summary>
        /// <param name="uri">Url de l'API orientée vers la méthode de suppression</param>
        Task DeleteAsync(string uri);
        /// <summary>
        /// Méthode utilisée pour réinitialiser le token du jeton de sécurité
        /// </summary>
        void ResetToken();
    }
}
