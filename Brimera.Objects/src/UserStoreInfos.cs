namespace Brimera.Objects
{
    /// <summary>A store as the account's store list shows it: codes, names, group and address.</summary>
    public class UserStoreInfos
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string GroupName { get; set; }
        /// <summary>The group's reference store, whose catalogue the others follow.</summary>
        public bool IsRef { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
    }
}
