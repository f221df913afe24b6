using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Each array defaults to null, not empty, and the constructor sets nothing, so every array
    /// must be checked for null before use.
    /// </summary>
    [DataContract]
    public class InventoryDataResult : BaseObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryDataResult"/> class.
        /// </summary>
        public InventoryDataResult()
        {
        }

        /// <summary>
        /// Gets or sets the ref data list.
        /// </summary>
        /// <value>
        /// The ref data list.
        /// </value>
        [DataMember]
        public string[] RefDataList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the inventory forms.
        /// </summary>
        /// <value>
        /// The inventory forms.
        /// </value>
        [DataMember]
        public InventoryForm[] InventoryForms
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the inventory lines.
        /// </summary>
        /// <value>
        /// The inventory lines.
        /// </value>
        [DataMember]
        public InventoryLine[] InventoryLines
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the inventory export lines.
        /// </summary>
        /// <value>
        /// The inventory export lines.
        /// </value>
        [DataMember]
        public InventoryExportLine[] InventoryExportLines
        {
            get;
            set;
        }

    }
}
