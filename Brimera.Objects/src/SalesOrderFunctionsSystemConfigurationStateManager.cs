/*
 * Ties a SalesOrderFunctionsOptions object to a SystemConfigurationState. Options is parsed lazily
 * from OpeConfig and cached. Synchronize writes Options back to OpeConfig as JSON and writes
 * Peripheric into TechConfig. Info reports ACTIVE only while IsActive is true.
 */
using System;

namespace Brimera.Objects
{
    public class SalesOrderFunctionsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        string _Peripheric;
        SalesOrderFunctionsOptions _Options;

        public SalesOrderFunctionsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // Peripheric is only ever set to String.Empty, by its own getter, so this writes an
            // empty string to TechConfig; this class never reads TechConfig.
            SystemConfigurationState.TechConfig = Peripheric.ToString();
            SystemConfigurationState.OpeConfig = Options.ToString();
        }

        public string Peripheric
        {
            get
            {
                if (_Peripheric == null)
                {
                    _Peripheric = String.Empty;
                }
                return _Peripheric;
            }
        }

        public SalesOrderFunctionsOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    // The parse is done once and cached; an empty OpeConfig or a null result is
                    // replaced by a default object, so Options never returns null.
                    var options = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : SalesOrderFunctionsOptions.Deserialize(SystemConfigurationState.OpeConfig);
                    if (options == null)
                    {
                        options = new SalesOrderFunctionsOptions();
                    }
                    _Options = options;
                }
                return _Options;
            }
        }

        public override string Info
        {
            get
            {
                if (IsActive)
                {
                    return $"ACTIVE";
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
