/*
 * Stores function-security options as the operational config text of the shared configuration
 * state, parsing it lazily once and writing it back on Synchronize.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;

namespace Brimera.Objects
{
    public class FunctionSecuritySystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public FunctionSecuritySystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }
        public override void Synchronize()
        {
            // Synchronize clears the technical part and serializes the cached options, creating
            // defaults if none were read.
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = Options.ToString();
        }
        private FunctionSecurityOptions _Options = null;
        /// <summary>
        /// Parsed once and cached; empty text or a null parse result gives default options, so this
        /// is never null, and later changes to OpeConfig are not re-read.
        /// </summary>
        public FunctionSecurityOptions Options => _Options ??= (!string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? FunctionSecurityOptions.Deserialize(SystemConfigurationState.OpeConfig) : null) ?? new FunctionSecurityOptions();
        public override string Info => IsActive ? $"ACTIVE" : null;
    }
}
