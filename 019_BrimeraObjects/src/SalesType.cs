using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// A way of selling (on site, take away, delivery...): its code and name, the price tier and
    /// tax it sells at, and the keyboard it opens on. The built-in types have fixed ids.
    /// </summary>
    [DataContract]
    public class SalesType : BaseObject
    {
        /// <summary>Sur place (on site): its rights are the users' xSP role flags.</summary>
        public static readonly Guid SP_Id = new Guid("5e1e5000-0000-4000-8000-000000000001");
        public static readonly Guid EMP_Id = new Guid("5e1e5000-0000-4000-8000-000000000002");
        public static readonly Guid LIV_Id = new Guid("5e1e5000-0000-4000-8000-000000000003");
        public static readonly Guid DIR_Id = new Guid("5e1e5000-0000-4000-8000-000000000004");
        public static readonly Guid LIM_Id = new Guid("5e1e5000-0000-4000-8000-000000000005");

        [DataMember] public DateTime xModifiedDate { get; set; }
        [DataMember] public Guid SalesTypeId { get; set; }
        [DataMember] public string Code { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Description { get; set; }
        /// <summary>PriceTypeMode.Id of the tier this type sells at.</summary>
        [DataMember] public int PriceType { get; set; }
        [DataMember] public Guid TaxId { get; set; }
        [DataMember] public bool IsOnSite { get; set; }
        /// <summary>Keyboard (EProductPageType) the type opens on; null for the one its code gives.</summary>
        [DataMember] public int? Kb { get; set; }
        /// <summary>Operation category of its lines when none is set; null for the on-site/take-away default.</summary>
        [DataMember] public int? DefaultOperationCategory { get; set; }

        public PriceTypeMode PriceTypeMode => PriceTypeMode.GetById(PriceType);
        [DataMember] public ELevelMode LevelMode { get; set; }
        /// <summary>GuestCountBehaviour.Id: how the order's guest count is taken.</summary>
        [DataMember] public int GuestCountBehaviour { get; set; }
        /// <summary>Print profile of the orders of this type.</summary>
        [DataMember] public string ProfilId { get; set; }
        /// <summary>SalesTypeMode.Id: what the direct sale (DIR) opens as.</summary>
        [DataMember] public int SalesTypeModeId { get; set; }
        public SalesTypeMode SalesTypeMode => SalesTypeMode.GetById(SalesTypeModeId);
        [DataMember] public bool ComputeSpecialOfferSet { get; set; }

        public static readonly string FilePrefix = "SLTP";
    }
}
