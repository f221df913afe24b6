using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Brimera.Objects
{
    /// <summary>
    /// BeginDate, EndDate and IsArchiveData are nullable, so an unset value stays distinct from a
    /// default date or false. The With flags default to false and pair by name with the arrays of
    /// InventoryDataResult.
    /// </summary>
    [DataContract]
    public class InventoryDataFilter : BaseObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryDataFilter"/> class.
        /// </summary>
        public InventoryDataFilter()
        {
        }

        /// <summary>
        /// Gets or sets the begin date.
        /// </summary>
        /// <value>
        /// The begin date.
        /// </value>
        [DataMember]
        public DateTime? BeginDate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>
        /// The end date.
        /// </value>
        [DataMember]
        public DateTime? EndDate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is archive data.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is archive data; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public Boolean? IsArchiveData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ref data.
        /// </summary>
        /// <value>
        /// The ref data.
        /// </value>
        [DataMember]
        public String RefData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [with ref data].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [with ref data]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool WithRefData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [with inventory forms].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [with inventory forms]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool WithInventoryForms
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [with inventory lines].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [with inventory lines]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool WithInventoryLines
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [with inventory export lines].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [with inventory export lines]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool WithInventoryExportLines
        {
            get;
            set;
        }

    }
}
