/*
 * Wraps a SystemConfigurationState whose OpeConfig string carries EndOfServiceOptions JSON.
 * Options parses that string once on first read and caches the instance. Synchronize writes the
 * instance back as JSON and clears TechConfig.
 */
namespace Brimera.Objects
{
    public class EndOfServiceSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private EndOfServiceOptions _Options;

        public EndOfServiceSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.TechConfig = null;
            this.SystemConfigurationState.OpeConfig = Options.ToString();
        }

        public EndOfServiceOptions Options
        {
            get
            {
                // After the first read, later changes to OpeConfig are not picked up. Empty text,
                // or JSON that deserializes to null, yields default options.
                if (_Options == null)
                {
                    EndOfServiceOptions endOfServiceOptions = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig)
                        ? EndOfServiceOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (endOfServiceOptions == null)
                    {
                        endOfServiceOptions = new EndOfServiceOptions();
                    }
                    _Options = endOfServiceOptions;
                }
                return _Options;
            }
        }

        public override string Info
        {
            get
            {
                if (this.IsActive)
                {
                    // Gives a status only while the item is active, otherwise Info is null.
                    return string.Format("ACTIVE");
                }
                return null;
            }
        }
    }
}
