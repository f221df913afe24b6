/*
 * JSON envelope holding a numeric code and an alert array. Null or empty input yields a new
 * instance whose data stays null.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using Brimera.Common;

namespace Brimera.Objects
{
    [DataContract]
    public class CashDroAlertsResponse : BaseObject
    {
        public static CashDroAlertsResponse Deserialize(String dataInJson)
        {
            if (String.IsNullOrEmpty(dataInJson))
            {
                return new CashDroAlertsResponse();
            }
            else
            {
                return ObjectHelper.DeserializeObject<CashDroAlertsResponse>(dataInJson, true);
            }
        }

        [DataMember]
        public Int32 code { get; set; }

        [DataMember]
        public CashDroAlert[] data { get; set; }
    }
}
