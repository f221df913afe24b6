
/*
 * Holds a beverage dispenser configuration for one SystemConfigurationState, stored only in
 * TechConfig. Configuration deserializes that string once and caches the object, or starts from a
 * new BeverageDispenser when the string is empty. Synchronize writes the cached object back in its
 * ToString form. OpeConfig is neither read nor written.
 */
namespace Brimera.Objects
{
    public class BarDistributionSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        BeverageDispenser _beverageDispenser = null;

        public BarDistributionSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.TechConfig = Configuration.ToString();
        }

        public BeverageDispenser Configuration
        {
            get
            {
                if (_beverageDispenser == null)
                {
                    // The cache is filled once, so later changes to TechConfig are not re-read
                    // while this manager lives.
                    _beverageDispenser = !string.IsNullOrEmpty(this.SystemConfigurationState.TechConfig) ? BeverageDispenser.Deserialize(this.SystemConfigurationState.TechConfig) : new BeverageDispenser();
                }

                return _beverageDispenser;
            }
        }

        public override string Info
        {
            get
            {
                bool result = IsActive;
                return null;
            }
        }

        public string Name
        {
            get
            {
                return null;
            }
        }
    }
}
