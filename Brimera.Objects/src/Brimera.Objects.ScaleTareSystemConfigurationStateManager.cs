/*
 * Caches the ScaleTareOption parsed from a SystemConfigurationState's OpeConfig and writes it back
 * as JSON on Synchronize.
 */
namespace Brimera.Objects
{
    public class ScaleTareSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        ScaleTareOption _Options;

        public ScaleTareSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {

        }
        public override void Synchronize()
        {
            SystemConfigurationState.OpeConfig = Options.ToString();
        }

        public ScaleTareOption Options
        {
            get
            {
                // The empty check here is the only guard before parsing, since
                // ScaleTareOption.Deserialize has none, and a null parse result falls back to a
                // new instance with an empty list. No method clears this cache, so later changes
                // to OpeConfig are not reread.
                return _Options ?? (_Options = (string.IsNullOrEmpty(SystemConfigurationState.OpeConfig)
                               ? null
                               : ScaleTareOption.Deserialize(SystemConfigurationState.OpeConfig))
                              ?? new Brimera.Objects.ScaleTareOption());
            }
        }
        public override string Info
        {
            get { return null; }
        }
    }
}
