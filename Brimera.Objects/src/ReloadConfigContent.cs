/*
 * Carries reload options: which data sets to transfer and what to do after processing. Both are
 * stored as ints, exposed as enums, and round-tripped as strings through ObjectHelper.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ReloadConfigContent : BaseObject
    {
        [DataMember]
        public int ActionAfterProcessingValue { get; set; }

        [DataMember]
        public bool ForceActionAfterProcessing { get; set; }


        /// <summary>
        /// Never returns null: empty input or a null result from the helper both yield a new
        /// instance with the constructor's defaults.
        /// </summary>
        public static ReloadConfigContent Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new ReloadConfigContent();
            }

            return ObjectHelper.DeserializeObject<ReloadConfigContent>(dataInJson, false) ?? new ReloadConfigContent();
        }

        public static string Serialize(ReloadConfigContent data)
        {
            return ObjectHelper.SerializeObject(data, false);
        }

        public ReloadConfigContent()
        {
            // New instances default to the Products and Keyboards flags combined.
            DataFlag = ETransferConfigDataFlag.Products | ETransferConfigDataFlag.Keyboards;
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        /// <summary>
        /// The flags are kept as an int so the serialized form holds a plain number. DataFlag and
        /// ActionAfterProcessing cast to and from it without range checks, so an unknown number
        /// reads back as an undefined enum value.
        /// </summary>
        [DataMember]
        public int DataFlagValue { get; set; }

        public ETransferConfigDataFlag DataFlag
        {
            get { return (ETransferConfigDataFlag)DataFlagValue; }
            set { DataFlagValue = (int)value; }

        }

        public ETransferConfigActionAfterProcessing ActionAfterProcessing
        {
            get { return (ETransferConfigActionAfterProcessing)ActionAfterProcessingValue; }
            set { ActionAfterProcessingValue = (int)value; }
        }
    }
}
