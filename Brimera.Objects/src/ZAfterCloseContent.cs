/*
 * Carries the report number, cash drawer code and user login of a closed report, serialized
 * through ObjectHelper with an extra true flag passed the same way in both directions.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ZAfterCloseContent : BaseObject
    {
        public static ZAfterCloseContent Deserialize(string dataInJson)
        {
            // A null or empty input yields a new empty instance rather than reaching the
            // deserializer, so the result is never null from this branch.
            if (!string.IsNullOrEmpty(dataInJson))
                return ObjectHelper.DeserializeObject<ZAfterCloseContent>(dataInJson, true);
            else
                return new ZAfterCloseContent();
        }

        public static string Serialize(ZAfterCloseContent data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        public override string ToString()
        {
            // Gives the same serialized text as Serialize, so logging or display shows the full
            // content.
            return Serialize(this);
        }

        [DataMember]
        public string ReportNumber { get; set; }
        [DataMember]
        public string CashDrawerCode { get; set; }
        [DataMember]
        public string UserLogin { get; set; }

        public ZAfterCloseContent()
        {
        }



    }
}
