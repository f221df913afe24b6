/*
 * Manages cash tracer options for one SystemConfigurationState, kept only in OpeConfig. Options
 * loads and caches them on first access, using new defaults if the string is empty or yields null.
 * On every access it also points the options' CashTracerManager back at this manager. Synchronize
 * writes the options back and raises a change notification for Info, whose text is built from
 * those options.
 */
namespace Brimera.Objects
{
    public class CashTracerSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        CashTracerOptions _Options = null;

        public CashTracerSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {

        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.OpeConfig = Options.ToString();
            NotifyPropertyChanged("Info");
        }

        /// <summary>
        /// Raises the Info notification without touching the stored state.
        /// </summary>
        public void NotifyInfoChanged()
        {
            NotifyPropertyChanged("Info");
        }

        public CashTracerOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    _Options = (!string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) == true) ? CashTracerOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Options == null)
                    {
                        _Options = new CashTracerOptions();
                    }
                }
                _Options.CashTracerManager = this;
                return _Options;
            }
        }

        public override string Info
        {
            get
            {
                if (IsActive)
                {
                    return string.Format("ACTIVE : {0}", this.Options.GetConfigurationAsString());
                }
                return null;
            }
        }
    }
}
