using Brimera.Objects;
using Microsoft.Extensions.Caching.Memory;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices
{
    /// <summary>
    /// Service métier pour la gestion des types de paiement
    /// </summary>
    /// <remarks>
    /// Ce service fournit toutes les opérations liées aux types de paiement :
    /// - Lecture des types de paiement depuis la configuration
    /// - Vérification de l'utilisation des types (espèces, chèques, etc.)
    /// - Filtrage selon le contexte métier
    ///
    /// Les types de paiement incluent :
    /// - ESP: Espèces
    /// - VIR: Virement bancaire
    /// - PBP: Paybyphone
    /// - CEE/CVE/VNCC/CMCC: Chèques
    /// - CL/AAV/AJCL: Comptes clients (non utilisés pour la caisse)
    /// - PER: Perte
    /// - EXCD: Excédent
    /// - AN: Annulation
    ///
    /// Chaque type a des conditions d'utilisation spécifiques
    /// </remarks>
    public class PaymentTypeService
    {
        private readonly ConfigDataStore _ConfigDataStore;
        private readonly IMemoryCache _MemoryCache;

        private readonly IPosMachineContext _PosMachineContext;
        private readonly PaymentTypeApiService _ApiService;
        private readonly SystemConfigurationStateService _SystemConfigurationStateService;

        public PaymentTypeService(
                ConfigDataStore configDataStore,
                IPosMachineContext posMachineContext,
                PaymentTypeApiService apiService,
                IMemoryCache memoryCache,
                SystemConfigurationStateService systemConfigurationStateService)
        {
            this._ConfigDataStore = configDataStore;
            this._PosMachineContext = posMachineContext;
            this._ApiService = apiService;
            this._MemoryCache = memoryCache;
            this._SystemConfigurationStateService = systemConfigurationStateService;
        }

        /// <summary>
        /// Récupère les moyens de paiement utilisables dans la caisse (classique)
        /// </summary>
        /// <param name="activeOnly">true = seulement actifs, false = tous</param>
        /// <returns>Liste des types utilisables pour saisie dans le terminal</returns>
        /// <remarks>
        /// Exclut : CL (Compte client), A_FACTURER, AJUST_CL, PER, EXCD, AN.
        /// Respecte l'ordre et la sélection configurés dans PaymentTypeOptions.
        /// </remarks>
        public List<PaymentType> GetUsablePaymentTypes(bool activeOnly)
        {
            // ESP is looked up by id before any filtering and always ends up at index 0, even when
            // it is inactive or absent from the selection. First() throws if no configured type
            // has this id, so every call needs ESP in the configuration.
            var esp = this.GetPaymentTypeById(PaymentType.ESP_Id);

            if (activeOnly)
            {
                var options = _SystemConfigurationStateService.GetPaymentTypeOptionsConfiguration();
                var selectedIds = options.PaymentTypeOptions.SelectedPaymentTypeIds;

                // An empty or null selection is treated as having no selection at all. All active
                // usable types are then returned in configuration order, the same way as in the
                // activeOnly=false branch.
                if (selectedIds == null || selectedIds.Count == 0)
                {
                    var list = new List<PaymentType>();
                    foreach (var pt in this.GetPaymentTypes(true))
                    {
                        if (pt.PaymentTypeId == PaymentType.ESP_Id) continue;
                        if (this.IsUsable(pt.PaymentTypeId)) list.Add(pt);
                    }
                    list.Insert(0, esp);
                    return list;
                }
                else
                {
                    var list = new List<PaymentType>();
                    // Selected ids keep their configured order. An id that matches no configured
                    // type makes GetPaymentTypeById throw. Ids are not checked against IsActive
                    // here, so an inactive type that is selected is still returned.
                    foreach (var id in selectedIds)
                    {
                        // ESP is skipped wherever it appears so that it is not added twice.
                        // Insert(0, ...) below places it first.
                        if (id == PaymentType.ESP_Id) continue;
                        if (this.IsUsable(id))
                        {
                            list.Add(this.GetPaymentTypeById(id));
                        }
                    }
                    list.Insert(0, esp);
                    return list;
                }
            }
            else
            {
                // Even with activeOnly=false, only active types are read. The flag only decides
                // whether the configured selection is applied.
                var list = new List<PaymentType>();
                foreach (var pt in this.GetPaymentTypes(true))
                {
                    if (pt.PaymentTypeId == PaymentType.ESP_Id) continue;
                    if (this.IsUsable(pt.PaymentTypeId)) list.Add(pt);
                }
                list.Insert(0, esp);
                return list;
            }
        }

        /// <summary>
        /// Vérifie si un type de paiement peut être utilisé dans la caisse
        /// </summary>
        /// <param name="paymentTypeId">ID du type à vérifier</param>
        /// <returns>true si utilisable dans la caisse classique</returns>
        /// <remarks>
        /// Exclut : CL (Compte client), A_FACTURER, AJUST_CL, PER, EXCD, AN.
        /// </remarks>
        public bool IsUsable(Guid paymentTypeId)
        {
            // This is a blacklist. Any id not listed here, including one that is unknown, counts
            // as usable.
            if (paymentTypeId == PaymentType.CL_Id) return false;
            if (paymentTypeId == PaymentType.A_FACTURER_Id) return false;
            if (paymentTypeId == PaymentType.AJUST_CL_Id) return false;
            if (paymentTypeId == PaymentType.PER_Id) return false;
            if (paymentTypeId == PaymentType.EXCD_Id) return false;
            if (paymentTypeId == PaymentType.AN_Id) return false;

            return true;
        }

        /// <summary>
        /// Vérifie si un type de paiement existe déjà
        /// </summary>
        /// <param name="value">Code du type à vérifier</param>
        /// <param name="self">Type de paiement actuel (pour exclure de la vérification)</param>
        /// <returns>true si un type avec ce code existe</returns>
        /// <remarks>
        /// Utilisé lors de la modification d'un type de paiement
        /// pour éviter les doublons
        /// </remarks>
        public bool IsExists(string value, PaymentType self)
        {
            var exists = false;

            // Only active types are checked, so a code that duplicates an inactive type is not
            // reported.
            var paymentTypes = GetPaymentTypes(true);

            foreach (var paymentType in paymentTypes)
            {
                // The comparison uses the current culture and ignores case, so "esp" matches
                // "ESP". Excluding self's id lets a type keep its own code when it is edited. A
                // null Type on a stored entry would throw here.
                if (paymentType.Type.Equals(value, StringComparison.CurrentCultureIgnoreCase) && paymentType.PaymentTypeId != self.PaymentTypeId)
                {
                    exists = true;
                    break;
                }
            }

            return exists;
        }
        /// <summary>
        /// Récupère tous les types de paiement
        /// </summary>
        /// <param name="isActive">Ne retourner que les actifs</param>
        /// <returns>Liste des types de paiement</returns>
        public IEnumerable<PaymentType> GetPaymentTypes(bool isActive = true)
        {
            // When isActive=false, the filter passes every entry, inactive ones included.
            return this._ConfigDataStore.GetConfigObject().PaymentTypes
                .Where(pt => !isActive || pt.IsActive).ToList();
        }

        /// <summary>
        /// Récupère les moyens de paiement pour règlement de compte client (A_FACTURER et CL inclus).
        /// </summary>
        public List<PaymentType> GetInvoiceSettlementPaymentTypes()
        {
            // Account settlement starts from the till list (cash first, active selection). Types
            // looked up in the full list, including inactive ones, are passed for
            // CustomerAccountRules to add.
            return CustomerAccountRules.WithTransfer(GetUsablePaymentTypes(true), GetPaymentTypes(false));
        }

        /// <summary>
        /// Récupère un type de paiement par son code
        /// </summary>
        /// <param name="type">Code du type (ex: "ESP", "VIR")</param>
        /// <returns>Le type de paiement</returns>
        /// <remarks>
        /// Les codes standards :
        /// - ESP : Espèces
        /// - VIR : Virement bancaire
        /// - PBP : Paybyphone
        /// - etc.
        /// </remarks>
        public PaymentType GetPaymentTypeByCode(string type)
        {
            // The match is exact and case-sensitive. First() throws when no code matches, so
            // callers never receive null.
            return this._ConfigDataStore.GetConfigObject().PaymentTypes.Where(it => it.Type == type).First();
        }

        /// <summary>
        /// Récupère un type de paiement par son libellé
        /// </summary>
        /// <param name="paymentTypeName">Libellé du type</param>
        /// <returns>Le type de paiement</returns>
        public PaymentType GetPaymentTypeByName(string paymentTypeName)
        {
            return this._ConfigDataStore.GetConfigObject().PaymentTypes
                .Where(it => it.Label == paymentTypeName).First();
        }

        /// <summary>
        /// Récupère un type de paiement par son identifiant unique
        /// </summary>
        /// <param name="id">GUID du type de paiement</param>
        /// <returns>Le type de paiement correspondant</returns>
        /// <remarks>
        /// Méthode principale pour récupérer un type de paiement.
        /// Plus fiable que GetPaymentTypeByCode ou GetPaymentTypeByName
        /// car utilise l'identifiant unique.
        /// </remarks>
        public PaymentType GetPaymentTypeById(Guid id)
        {
            return this._ConfigDataStore.GetConfigObject().PaymentTypes.Where(it => it.PaymentTypeId == id).First();
        }

        /// <summary>
        /// Obtient la liste des moyens de paiement disponibles pour souscription (Custom) configurés pour ce poste
        /// </summary>
        /// <returns>Liste des types de paiement personnalisés</returns>
        public List<PaymentType> GetCustomPaymentTypes()
        {
            var custom = this._PosMachineContext.CustomPaymentTypes;
            // Only the selection configured for this terminal, with ESP first, can be narrowed
            // down by the terminal's own list.
            var paymentTypes = GetUsablePaymentTypes(true);

            // Si pas de configuration → tous les moyens utilisables
            if (string.IsNullOrEmpty(custom))
            {
                return paymentTypes;
            }

            // Transformer les codes en objets PaymentType
            List<PaymentType> customPaymentTypes = new List<PaymentType>();
            // Codes are not trimmed, so "ESP, VIR" looks up " VIR". Split always returns at least
            // one element, so the Length check never fails.
            var customSplit = custom.Split(',');

            if (customSplit.Length > 0)
            {
                foreach (var paymentTypeCustom in customSplit)
                {
                    // GetPaymentTypeByCode throws rather than returning null when a code is
                    // unknown, so these null checks never filter anything out. An unknown code
                    // stops the whole call.
                    if (this.GetPaymentTypeByCode(paymentTypeCustom) != null)
                    {
                        var currentPayment = this.GetPaymentTypeByCode(paymentTypeCustom);
                        // Contains relies on PaymentType equality. A code that is configured but
                        // excluded from the usable list is dropped silently.
                        if (currentPayment != null && paymentTypes.Contains(currentPayment))
                        {
                            // Codes keep their order in the terminal setting, and a repeated code
                            // is added again. For "VIR,ESP", VIR comes first and ESP second.
                            customPaymentTypes.Add(currentPayment);
                        }
                    }
                }
            }

            // If the terminal list matches nothing usable, the full usable list is returned rather
            // than an empty one, so the till always has at least ESP.
            if (customPaymentTypes.Count == 0)
            {
                customPaymentTypes.AddRange(paymentTypes);
            }

            return customPaymentTypes;
        }

        /// <summary>
        /// Détermine si un type de paiement permet de rendre la monnaie
        /// </summary>
        /// <param name="paymentType">Code du type de paiement</param>
        /// <returns>true si le type permet de rendre la monnaie</returns>
        public bool CanMoneyBack(string paymentType)
        {
            return ExcessAllocation.CanMoneyBack(paymentType);
        }
    }
}
