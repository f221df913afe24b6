using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Loyalty settings of the business (SystemConfigurationItem.FidelityOptions): ask for the
    /// loyalty card on every sale, and give the rewards when the customer is identified or when
    /// the sale is cashed in.
    /// </summary>
    [DataContract]
    public class FidelityOptions : BaseObject
    {
        [DataMember] public bool AlwaysRequestFidelityCard { get; set; }
        [DataMember] public bool UseRewardOnIdentification { get; set; }
        [DataMember] public bool UseRewardOnCashIn { get; set; }

        public static FidelityOptions Deserialize(string json) => ObjectHelper.DeserializeObject<FidelityOptions>(json);

        public override string ToString() => ObjectHelper.SerializeObject(this);
    }

    /// <summary>TechConfig is cleared; the options live in OpeConfig.</summary>
    public class FidelityOptionsConfigurationStateManager : SystemConfigurationStateManager
    {
        private FidelityOptions _FidelityOptions;

        public FidelityOptionsConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = FidelityOptions.ToString();
        }

        public FidelityOptions FidelityOptions
        {
            get
            {
                if (_FidelityOptions == null)
                {
                    _FidelityOptions = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : FidelityOptions.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_FidelityOptions == null)
                    {
                        _FidelityOptions = new FidelityOptions();
                    }
                }
                return _FidelityOptions;
            }
        }

        public override string Info => null;
    }
}
