/*
 * Bundles customers with their persons, addresses and option records into one serializable export,
 * along with fields describing the export itself.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract()]
    public class CustomerAccountsExport
    {
        [DataMember()]
        public Customer[] Customers { get; set; }
        [DataMember()]
        public Person[] Persons { get; set; }
        [DataMember()]
        public PersonAddress[] PersonAddresses { get; set; }
        [DataMember()]
        public Address[] Addresses { get; set; }
        [DataMember()]
        public CustomerOption[] CustomerOptions { get; set; }
        [DataMember()]
        public OptionForCustomer[] OptionForCustomers { get; set; }
        [DataMember()]
        public int xExportType { get; set; }
        [DataMember()]
        public System.DateTime xCreatedDate { get; set; }
        [DataMember()]
        public System.DateTime xMinModifiedDate { get; set; }
        [DataMember()]
        public string xCreatedMachineName { get; set; }
        [DataMember()]
        public string xBusinessEntityName { get; set; }
        [DataMember()]
        public string xBrimeraCode { get; set; }

        /// <summary>
        /// Counts customers only, giving 0 when the array is null. Not a DataMember, so it is not
        /// serialized.
        /// </summary>
        public int Length => Customers?.Length ?? 0;
    }
}
