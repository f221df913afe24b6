/*
 * Alert records parsed from a JSON array, with null or empty text yielding an empty array instead
 * of a deserializer call.
 */
using Brimera.Common;
using Newtonsoft.Json;
using System;

namespace Brimera.Objects
{
    public class CashDroAlert
    {
        public static CashDroAlert[] Deserialize(String dataInJson)
        {
            if (String.IsNullOrEmpty(dataInJson))
            {
                return new CashDroAlert[0];
            }
            else
            {
                return ObjectHelper.DeserializeObject<CashDroAlert[]>(dataInJson, true);
            }
        }

        public string AlertId { get; set; }
        public int Value { get; set; }
        public string Source { get; set; }
        public string Type { get; set; }
        public string CurrencyId { get; set; }
    }
}
