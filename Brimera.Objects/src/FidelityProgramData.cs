using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// The reward data a customer option carries in its AdditionalInfo (JSON): the reward it gives,
    /// its point lines, and the reward operations recorded as text lines (RewardOperationMarker).
    /// </summary>
    [DataContract]
    public sealed class FidelityProgramData
    {
        /// <summary>
        /// Empty text gives null: an option without data.
        /// </summary>
        public static FidelityProgramData? Deserialize(string dataInJson)
        {
            return string.IsNullOrEmpty(dataInJson) ? null : ObjectHelper.DeserializeObject<FidelityProgramData>(dataInJson, true);
        }

        public static string Serialize(FidelityProgramData data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        [DataMember]
        public string RewardTitle { get; set; }

        [DataMember]
        public ERewardCalculationMethod RewardCalculationMethod { get; set; }

        [DataMember]
        public double RewardValue { get; set; }

        [DataMember]
        public string RewardDiscountVoucherName { get; set; }

        [DataMember]
        public List<FidelityProgramDataItem> Data { get; set; } = new List<FidelityProgramDataItem>();

        [DataMember]
        public List<string> Operations { get; set; } = new List<string>();

        public override string ToString()
        {
            return Serialize(this);
        }
    }

    /// <summary>
    /// One point line of a customer option: when, what, and the signed quantity.
    /// </summary>
    [DataContract]
    public class FidelityProgramDataItem
    {
        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double Qty { get; set; }
    }
}
