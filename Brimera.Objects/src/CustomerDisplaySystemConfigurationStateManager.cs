namespace Brimera.Objects
{
    /// <summary>
    /// Customer display (SystemConfigurationItem.CustomerDisplay1); OpeConfig holds the display
    /// options, TechConfig (the port) is left as it is.
    /// </summary>
    public class CustomerDisplaySystemConfigurationStateManager : SystemConfigurationStateManager
    {
        CustomerDisplayOptions _Options = null;

        public CustomerDisplaySystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.OpeConfig = Options.ToString();
        }

        /// <summary>An empty OpeConfig, or one that reads as null, gives the default options.</summary>
        public CustomerDisplayOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    _Options = string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? null : CustomerDisplayOptions.Deserialize(this.SystemConfigurationState.OpeConfig);
                    if (_Options == null)
                    {
                        _Options = new CustomerDisplayOptions();
                    }
                }
                return _Options;
            }
        }

        public override string Info => null;
    }
}
