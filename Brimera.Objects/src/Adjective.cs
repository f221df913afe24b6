using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// A choice that qualifies a product on a ticket line (cooking, sauce...), grouped by category;
    /// Index orders the choices of a category.
    /// </summary>
    [DataContract]
    public class Adjective : BaseObject
    {
        [DataMember] public DateTime xModifiedDate { get; set; }
        [DataMember] public Guid AdjectiveId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Category { get; set; }
        [DataMember] public int Index { get; set; }
        [DataMember] public string Description { get; set; }

        /// <summary>The category the till always offers besides the product's own ones.</summary>
        public const string CategoryOthers = "AUTRES";
    }

    /// <summary>An adjective picked for a line, and the group of categories it falls in.</summary>
    public class SelectableAdjective : BaseObject
    {
        public Adjective Adjective { get; set; }
        public int CategoryIndex { get; set; }
    }
}
