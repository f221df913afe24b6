using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices
{
    /// <summary>
    /// Service métier <c>BillGroup</c> (facturation groupée hors POS).
    /// Couche fine au-dessus du <see cref="BillGroupApiService"/> : l'API
    /// portant déjà la logique métier côté serveur (table de bascule),
    /// ce service sert d'abstraction pour les écrans WPF.
    /// </summary>
    public class BillGroupService
    {
        /// <summary>
        /// Each method forwards the ApiResult unchanged, so server errors reach the screens as is.
        /// </summary>
        private readonly BillGroupApiService _ApiService;

        public BillGroupService(BillGroupApiService apiService)
        {
            _ApiService = apiService;
        }

        /// <summary>
        /// Recherche les commandes clients <c>ToBill</c> disponibles pour composer un futur BillGroup.
        /// Contrat de sortie : <see cref="SalesOrder"/> (voir <see cref="BillGroupApiService.GetCustomerSalesOrdersAsync"/>).
        /// </summary>
        public async Task<ApiResult<SalesOrder[]>> GetCustomerSalesOrdersAsync(
            CustomerSalesOrderFilter filter)
        {
            // Only forwards the filter; which orders count as ToBill is decided by the API.
            return await _ApiService.GetCustomerSalesOrdersAsync(filter);
        }

        /// <summary>
        /// Lie des <c>BillGroup</c> distincts sélectionnés dans l'arborescence en un nouveau BillGroup unique,
        /// puis bascule atomiquement les commandes des BillGroup liés en <c>CheckedOut</c> (côté API, table de bascule).
        /// Seules les lignes portant déjà un <c>BillGroupCode</c> sont prises en compte ; les lignes directes sont ignorées.
        /// Contrat : <see cref="BillGroupCreateRequest"/> → <see cref="SalesOrder"/> (cf. <see cref="BillGroupApiService.CreateBillGroupFromToBillAsync"/>).
        /// </summary>
        public async Task<ApiResult<SalesOrder>> CreateBillGroupFromToBillAsync(BillGroupCreateRequest request)
        {
            // The switch of orders to CheckedOut happens on the server, so no local state is
            // changed here.
            return await _ApiService.CreateBillGroupFromToBillAsync(request);
        }
    }
}
