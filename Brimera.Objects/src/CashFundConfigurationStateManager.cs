using Brimera.ApplicationObjects;
using Brimera.Objects;

//*******************************
//CashFundConfigurationStateManager
//*******************************

namespace Brimera.Objects
{
    /// <summary>
    /// Gestionnaire personnalisé de l'état d'une configuration système pour le fond de caisse
    /// </summary>
    public class CashFundConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// Données du fond de caisse
        /// </summary>
        private Brimera.Objects.CashFundData _CashFundData;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="systemConfigurationState"></param>
        public CashFundConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        /// <summary>
        /// Synchronise les données
        /// </summary>
        public override void Synchronize()
        {
            // Cash fund settings live only in OpeConfig; TechConfig is cleared so that no stale
            // technical payload is left on this state.
            SystemConfigurationState.TechConfig = null;
            // This reads through the lazy property, so synchronizing before any edit still writes
            // a complete default object rather than null.
            SystemConfigurationState.OpeConfig = CashFundData.ToString();
        }

        #region Public Properties

        /// <summary>
        /// Données du fond de caisse
        /// </summary>
        public Brimera.Objects.CashFundData CashFundData
        {
            get
            {
                // The object is built once from OpeConfig and cached; later changes to OpeConfig
                // are not picked up by this manager.
                if (_CashFundData == null)
                {
                    Brimera.Objects.CashFundData cashFundData = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? Brimera.Objects.CashFundData.Deserialize(SystemConfigurationState.OpeConfig) : null;
                    // A null result from deserialization, as well as an empty OpeConfig, falls
                    // back to default values so the property never returns null.
                    if (cashFundData == null)
                        cashFundData = new Brimera.Objects.CashFundData();
                    _CashFundData = cashFundData;
                }

                return _CashFundData;
            }
        }

        /// <summary>
        /// Information issue de la configuration système
        /// </summary>
        public override string Info
        {
            get
            {
                // Inactive configurations give no summary line, so callers must accept null.
                if (IsActive)
                
                    return string.Format("FOND DE CAISSE : {0}",  SystemConfig.FormatAmount(CashFundData.ESPValue));
                
                return null;
            }
        }

        #endregion
    }
}
