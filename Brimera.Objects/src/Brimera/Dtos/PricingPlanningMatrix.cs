/*
 * Ties a sales type, named by a string, to the array of PricingPlanningRule entries given for it.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class PricingPlanningMatrix
    {
        [DataMember]
        public string SalesType
        {
            get;
            set;
        }

        [DataMember]
        public PricingPlanningRule[] Rules
        {
            get;
            set;
        }
    }
}
