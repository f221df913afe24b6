using Brimera.Objects;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    /// <summary>
    /// Loyalty programme settings carried inside a CustomerOption. The two enums come from
    /// Brimera.Objects, so changing their members changes this contract.
    /// </summary>
    [DataContract]
    public class FidelityProgram
    {
        [DataMember]
        public ERewardCalculationMethod RewardCalculationMethod
        {
            get;
            set;
        }

        [DataMember]
        public ERewardProductType RewardProductType
        {
            get;
            set;
        }

        [DataMember]
        public string RewardProductName
        {
            get;
            set;
        }

        [DataMember]
        public string RewardProductCategoryName
        {
            get;
            set;
        }

        [DataMember]
        public string RewardProductSubCategoryName
        {
            get;
            set;
        }

        /// <summary>
        /// Double rather than decimal, so quantity and value may carry binary rounding; compare
        /// them with a tolerance.
        /// </summary>
        [DataMember]
        public double RewardQty
        {
            get;
            set;
        }

        [DataMember]
        public double RewardValue
        {
            get;
            set;
        }
    }
}
