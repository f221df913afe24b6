/*
 * JSON envelope holding a numeric code and a string payload, readable and writable through
 * ObjectHelper. Null or empty input yields a default instance with code 0 and null data.
 */
using System;
using System.Runtime.Serialization;
using Brimera.Common;

namespace Brimera.Objects
{
    [DataContract]
    public class CashDroResponse : BaseObject
    {
        public static CashDroResponse Deserialize(String dataInJson)
        {
            if (String.IsNullOrEmpty(dataInJson))
            {
                return new CashDroResponse();
            }
            else
            {
                return ObjectHelper.DeserializeObject<CashDroResponse>(dataInJson, true);
            }
        }

        public static String Serialize(CashDroResponse result)
        {
            return ObjectHelper.SerializeObject(result, true);
        }

        /// <summary>
        /// Returns the serialized JSON text, so logging the object shows its code and data.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }

        [DataMember]
        public Int32 code { get; set; }

        [DataMember]
        public string data { get; set; }
    }
}
