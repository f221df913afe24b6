/*
 * Exposes the preparation profiles stored in a configuration entry's OpeConfig as a lazily parsed,
 * cached PreparationProfils object. Synchronize clears TechConfig and writes the profiles' JSON to
 * OpeConfig. CancelChanges drops the cache, so the next read parses the stored text again.
 */
namespace Brimera.Objects
{
    public class PreparationProfilsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private PreparationProfils _Profils;

        public PreparationProfilsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = Profils.ToString();
        }

        public void CancelChanges()
        {
            _Profils = null;
        }

        public PreparationProfils Profils
        {
            get
            {
                if (_Profils == null)
                {
                    // Empty OpeConfig, or a null parse result, falls back to the four default
                    // profiles.
                    PreparationProfils profils =
                        string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) == false ? PreparationProfils.Deserialize(SystemConfigurationState.OpeConfig) : null;

                    if (profils == null)
                    {
                        profils = new PreparationProfils();
                    }
                    _Profils = profils;
                }

                return _Profils;
            }
        }

        public override string Info { get { return null; } }
    }
}
