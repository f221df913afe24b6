using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Preparation configuration of a store
    /// </summary>
    [DataContract]
    public class PreparationLastStepConfig : BaseObject
    {
        /// <summary>
        /// Holds no settings of its own yet; only its serialization is defined.
        /// </summary>
        public PreparationLastStepConfig()
        {
		}
        #region Deserialization / Deserialization
        /// <summary>
        /// Json From -> Object
        /// </summary>
        /// <param name="dataInJson"></param>
        /// <returns></returns>
        public static PreparationLastStepConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new PreparationLastStepConfig();
            }
            else
            {
                // Uses the same secret-string checksum option as Serialize, so a round trip reads
                // back what was written.
                return ObjectHelper.DeserializeObject<PreparationLastStepConfig>(dataInJson, bInceptionWithCheckSumForSecretString: true);
            }
        }
        /// <summary>
        /// Object -> Json string
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Serialize(PreparationLastStepConfig data)
        {
            return ObjectHelper.SerializeObject(data, bInceptionWithCheckSumForSecretString: true);
        }
        #endregion
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
