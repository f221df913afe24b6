/*
 * Holds one last-modified timestamp per kind of stored data, such as business entities, taxes,
 * products and their pages and items, users, machines, customers, accounting and recipes. All of
 * them are non-nullable DateTime data members. The type sits in the Brimera.Objects namespace
 * although its file is under Dtos, so code refers to it through Brimera.Objects. It has no logic:
 * every field is set and read independently.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class OpRowVersion
    {
        /// <summary>
        /// An unset field reads as DateTime.MinValue, which sorts before any real modification
        /// time. DateTime comparison ignores Kind, so mixing local and UTC values across fields or
        /// copies gives misleading order.
        /// </summary>
        [DataMember]
        public System.DateTime LastModifiedBusinessEntityDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedTaxDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedProductDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedBusinessEntityHeaderDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// The only member without the DateTime suffix. Since [DataMember] uses the property name
        /// as written, renaming it would stop it from matching previously serialized data.
        /// </summary>
        [DataMember]
        public System.DateTime LastModifiedFinancialPeriod
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedProductPageDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedProductItemDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Each field stands alone, so adding a new kind means adding a new [DataMember] here.
        /// Copies serialized before the change simply lack it and deserialize it as
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        public System.DateTime LastModifiedConfigStateDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedUserDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedPosMachineDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedAdjectiveDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedSpecialOfferDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedProductSetDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedProductSetPageDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedPreparedMessageDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedProductCategoryDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedProductSubCategoryDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedProductSizeDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedProductColorDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedBrandDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedSupplierDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedPaymentTypeDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedSalesTypeDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedSalesLocationDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedSalesLocationDecorationDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedSalesLocationItemDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedProductInStockDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedProductConfigurationDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedAddressDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedCustomerDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedPersonDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// The two accounting fields keep their names exactly as spelled here. The serialized
        /// member names come from these spellings, so any respelling breaks matching with existing
        /// data.
        /// </summary>
        [DataMember]
        public System.DateTime LastModifiedAccoutingJournalDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedAccoutingAccountDateTime
        {
            get;
            set;
        }

        [DataMember]
        public System.DateTime LastModifiedRecipeDateTime
        {
            // Last field of the set. Order in the serialized form follows DataContractSerializer's
            // default ordering, not necessarily this listing.
            get;
            set;
        }
    }
}
