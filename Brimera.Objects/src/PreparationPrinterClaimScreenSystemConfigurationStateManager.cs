/*
 * Keeps a SystemConfigurationState's two text fields as cached objects: Peripheric is parsed from
 * TechConfig and Options from OpeConfig on first access, and edits are made on those objects.
 * Synchronize writes both back through ToString, building defaults first if nothing was stored.
 * CancelChanges drops the caches, so the next access re-reads the stored text and edits made since
 * the last Synchronize are lost.
 */
namespace Brimera.Objects
{
    public class PreparationPrinterClaimScreenSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public PreparationPrinterClaimScreenSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState) { }
        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = this.Peripheric.ToString();
            SystemConfigurationState.OpeConfig = this.Options.ToString();
        }
        public void CancelChanges()
        {
            this._Peripheric = null;
            this._Options = null;
        }
        private PosComPeripheric _Peripheric;
        public PosComPeripheric Peripheric
        {
            get
            {
                if (this._Peripheric == null)
                {
                    // An empty TechConfig or a null parse result both fall back to a new TCP/IP
                    // peripheric named after the configuration item found by
                    // SystemConfigurationItemCode.
                    this._Peripheric = (!string.IsNullOrEmpty(SystemConfigurationState.TechConfig))
                        ? PosComPeripheric.Deserialize(SystemConfigurationState.TechConfig)
                        : null;
                    if (this._Peripheric == null)
                    {
                        this._Peripheric = new PosComPeripheric();
                        this._Peripheric.Name = SystemConfigurationItem.GetByCode(SystemConfigurationState.SystemConfigurationItemCode).Name;
                        this._Peripheric.IsTcpIpPeripheric = true;
                    }
                }
                return this._Peripheric;
            }
        }

        private PreparationPrinterClaimScreenOptions _Options;
        public PreparationPrinterClaimScreenOptions Options
        {
            get
            {
                if (this._Options == null)
                {
                    // Deserialize already builds a default for empty text; this null check also
                    // covers a null parse result.
                    this._Options = (!string.IsNullOrEmpty(SystemConfigurationState.OpeConfig))
                        ? PreparationPrinterClaimScreenOptions.Deserialize(SystemConfigurationState.OpeConfig)
                        : null;
                    if (this._Options == null)
                    {
                        this._Options = new PreparationPrinterClaimScreenOptions();
                    }
                }
                return this._Options;
            }
        }
        public override string Info => null;
    }
}
