/*
 * Request filter for a configuration transfer, holding a row version, a list of product ids and
 * data flags. It converts to and from JSON through ObjectHelper.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ConfigObjectFilter
    {
        /// <summary>
        /// RowVersion and ProductIds are public fields rather than properties, yet they are still
        /// serialized as data members.
        /// </summary>
        [DataMember]
        public OpRowVersion RowVersion;

        [DataMember]
        public Guid[] ProductIds;

        #region Methods

        public static ConfigObjectFilter Deserialize(string filter)
        {
            // Null or empty text yields null, matching ConfigObject.Deserialize.
            if (string.IsNullOrEmpty(filter))
            {
                return null;
            }

            return ObjectHelper.DeserializeObject<ConfigObjectFilter>(filter, true);
        }

        public static string Serialize(ConfigObjectFilter filter)
        {
            return ObjectHelper.SerializeObject(filter, true);
        }
        #endregion

        #region Properties

        [DataMember]
        public ETransferConfigDataFlag Flags { get; set; }

        #endregion
    }
}
