using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Brimera.Objects
{
    /// <summary>
    /// Only [DataMember] members are serialized, with the enum properties carried by their Int32
    /// backing values. This class refers to the configuration by file path instead of embedding it.
    /// </summary>
    [DataContract]
    public class ImportProductConfigFromFileContent : BaseObject
    {
        /// <summary>
        /// Deserializes the specified data in json.
        /// </summary>
        /// <param name="dataInJson">The data in json.</param>
        /// <returns></returns>
        public static ImportProductConfigFromFileContent Deserialize(string dataInJson)
        {
            // Empty input or a null result gives a new instance, so callers never get null and get
            // the default flags.
            if (!String.IsNullOrEmpty(dataInJson))
                return ObjectHelper.DeserializeObject<ImportProductConfigFromFileContent>(dataInJson, false) ?? new ImportProductConfigFromFileContent();
            else
                return new ImportProductConfigFromFileContent();
        }

        /// <summary>
        /// Serializes the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        public static String Serialize(ImportProductConfigFromFileContent data)
        {
            return ObjectHelper.SerializeObject(data, false);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportProductConfigFromFileContent"/> class.
        /// </summary>
        public ImportProductConfigFromFileContent()
        {
            // New instances start with Products and Keyboards selected, including the fallback
            // from Deserialize.
            DataFlag = ETransferConfigDataFlag.Products | ETransferConfigDataFlag.Keyboards;
        }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // ToString returns the serialized JSON of the whole instance.
            return Serialize(this);
        }


        /// <summary>
        /// Gets or sets the action after processing.
        /// </summary>
        /// <value>
        /// The action after processing.
        /// </value>
        [DataMember]
        public Int32 ActionAfterProcessingValue { get; set; }


        /// <summary>
        /// Gets or sets the force action after processing.
        /// </summary>
        /// <value>
        /// The force action after processing.
        /// </value>
        [DataMember]
        public Boolean ForceActionAfterProcessing { get; set; }


        /// <summary>
        /// This integer is the stored form of DataFlag, and any value is cast to the enum as is.
        /// </summary>
        [DataMember]
        public Int32 DataFlagValue { get; set; }
        /// <summary>
        /// Gets or sets the data flag.
        /// </summary>
        /// <value>
        /// The data flag.
        /// </value>
        public ETransferConfigDataFlag DataFlag
        {
            get
            {
                return (ETransferConfigDataFlag)DataFlagValue;
            }

            set
            {
                DataFlagValue = (Int32)value;
            }
        }




        /// <summary>
        /// Gets or sets the action after processing.
        /// </summary>
        /// <value>
        /// The action after processing.
        /// </value>
        public ETransferConfigActionAfterProcessing ActionAfterProcessing
        {
            // The stored integer is cast without a range check.
            get
            {
                return (ETransferConfigActionAfterProcessing)ActionAfterProcessingValue;
            }

            set
            {
                ActionAfterProcessingValue = (Int32)value;
            }
        }
        /// <summary>
        /// Gets or sets the excluded machine names.
        /// </summary>
        /// <value>
        /// The excluded machine names.
        /// </value>
        [DataMember]
        public List<String> ExcludedMachineNames { get; set; }
        /// <summary>
        /// Gets or sets the config object file path.
        /// </summary>
        /// <value>
        /// The config object file path.
        /// </value>
        [DataMember]
        public String ConfigObjectFilePath { get; set; }
    }
}
