/*
 * Reads a PadConfigGeneral from the shared state's OpeConfig text on first access and keeps that
 * copy for editing. Synchronize writes the copy's ToString text back and clears TechConfig.
 * CancelChanges drops the cached copy, so the next read parses the stored text again.
 */
namespace Brimera.Objects
{
    public class PadSystemConfigurationManager : SystemConfigurationStateManager
    {
        public override string Info => null;

        private PadConfigGeneral _ConfigGeneral;

        public PadSystemConfigurationManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }
        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = ConfigGeneral.ToString();
        }
        public void CancelChanges()
        {
            _ConfigGeneral = null;
        }
        public PadConfigGeneral ConfigGeneral
        {
            get
            {
                if (_ConfigGeneral == null)
                {
                    _ConfigGeneral = PadConfigGeneral.Deserialize(SystemConfigurationState.OpeConfig);
                }
                return _ConfigGeneral;
            }
        }
    }
}
