/*
 * JSON envelope holding a numeric code and a level array. Null or empty input yields a new
 * instance whose data stays null.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using Brimera.Common;

namespace Brimera.Objects
{
    [DataContract]
    public class CashDroLevelsResponse : BaseObject
    {
        public static CashDroLevelsResponse Deserialize(String dataInJson)
        {
            if (String.IsNullOrEmpty(dataInJson))
            {
                return new CashDroLevelsResponse();
            }
            else
            {
                return ObjectHelper.DeserializeObject<CashDroLevelsResponse>(dataInJson, true);
            }
        }

        [DataMember]
        public Int32 code { get; set; }

        [DataMember]
        public CashDroLevel[] data { get; set; }
    }
}
