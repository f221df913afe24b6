/*
 * Groups GrandTotalItem arrays by kind of period: Service, Day, Month and Exercice. Any of the
 * arrays can be null or empty when no period of that kind is sent.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class GrandTotals
    {
        [DataMember]
        public GrandTotalItem[] Service
        {
            get;
            set;
        }

        [DataMember]
        public GrandTotalItem[] Day
        {
            get;
            set;
        }

        [DataMember]
        public GrandTotalItem[] Month
        {
            get;
            set;
        }

        [DataMember]
        public GrandTotalItem[] Exercice
        {
            get;
            set;
        }
    }
}
