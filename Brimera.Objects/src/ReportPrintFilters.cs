/*
 * Defines a data contract whose only member, the private PosMachine property, has no DataMember
 * attribute, so DataContractSerializer writes none of its state.
 */
namespace Brimera.Objects
{
    using System.Runtime.Serialization;

    [DataContract(Name = "ReportPrintFilters")]
    public class ReportPrintFilters
    {
        #region properties
        private string PosMachine { get; set; }
        #endregion

        #region constructors
        public ReportPrintFilters()
        { 


        }
        #endregion
    }
}
