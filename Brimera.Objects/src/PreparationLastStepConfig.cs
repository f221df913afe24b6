/*
 * A configuration with no settings of its own, kept as JSON like the other configs. Deserialize
 * turns null or empty text into a new instance and anything else into an object through
 * ObjectHelper. ToString returns Serialize's JSON, which the matching state manager stores. Unlike
 * PlanificationConfig, both helper calls omit the extra true argument.
 */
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
        /// Nothing to initialize, since the class declares no fields.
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
                return ObjectHelper.DeserializeObject<PreparationLastStepConfig>(dataInJson);
            }
        }
        /// <summary>
        /// Object -> Json string
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Serialize(PreparationLastStepConfig data)
        {
            return ObjectHelper.SerializeObject(data);
        }
        #endregion
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
