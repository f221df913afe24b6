using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Opérationnel : libellés des niveaux d'un produit. Dictionnaire codé
    /// niveau → nom au même format que les libellés de clavier.
    /// </summary>
    public class LevelNameConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// Level number → label, using the same "Name&lt;n&gt;" JSON format as the keyboard labels.
        /// </summary>
        private NameDictionary? _Names;

        public LevelNameConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        /// <summary>
        /// Only renamed levels are written back. Defaults stay in
        /// SalesOrderDetailLevel.LevelNameDefaults.
        /// </summary>
        public override void Synchronize()
        {
            SystemConfigurationState.OpeConfig = Names.ToJson();
        }

        /// <summary>
        /// Parsed once on first access. Keys without a default in LevelNameDefaults are dropped
        /// while parsing.
        /// </summary>
        public NameDictionary Names => _Names ?? (_Names = NameDictionary.Parse(
            SystemConfigurationState.OpeConfig, SalesOrderDetailLevel.LevelNameDefaults));

        public override string? Info => null;
    }
}
