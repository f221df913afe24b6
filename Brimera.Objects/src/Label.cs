/*
 * Holds a tag record with code, name, category and description, and raises change notifications
 * when these values change. It also builds numbered codes and default names. Names made by
 * BuildDefaultName start with DefaultNamePrefix, so IsNamed is false for them.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Resources;

namespace Brimera.Objects
{
    [DataContract]
    public class Label: BaseObject
    {
        public static readonly string CategoryProductTag = "ProductTag";

        public Label()
        {
        }

        private string _Code;
        [DataMember]
        public string Code
        {
            get
            {
                return _Code;
            }
            set
            {
                if (_Code != value)
                {
                    _Code = value;
                    NotifyPropertyChanged("Code");
                }
            }
        }

        private string _Name;
        [DataMember]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                    // IsNamed is computed from Name, so listeners are also told to re-read it.
                    NotifyPropertyChanged("IsNamed");
                }
            }
        }

        private string _Category;
        [DataMember]
        public string Category
        {
            get
            {
                return _Category;
            }
            set
            {
                if (_Category != value)
                {
                    _Category = value;
                    NotifyPropertyChanged("Category");
                }
            }
        }

        private string _Description;
        [DataMember]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// A plain auto-property: setting it raises no change notification, unlike Code, Name,
        /// Category and Description.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; }
        
        // --------------------------------------------------
        // Computed properties
        // --------------------------------------------------

        public bool IsNamed
        {
            get
            {
                // False for null, empty or whitespace names, and for names starting with "TAG " in
                // any letter case. Example: "tag 012" gives false, while "TAG012" and "Terrace"
                // give true, because the prefix includes the space.
                return !String.IsNullOrWhiteSpace(Name) && !Name.StartsWith(DefaultNamePrefix, StringComparison.OrdinalIgnoreCase);
            }
        }

        // --------------------------------------------------
        // Static methods
        // --------------------------------------------------
        
        public const int MaxTagCount = 200;
        public const string DefaultNamePrefix = "TAG ";

        public static string BuildCode(int index)
        {
            // Zero-pads the index to at least three digits: 7 gives "TAG007", and 1234 gives
            // "TAG1234".
            return string.Format("TAG{0:D3}", index);
        }

        public static string BuildDefaultName(int index)
        {
            // Uses the same padding after the prefix and its space: 7 gives "TAG 007", which
            // IsNamed treats as a default name.
            return string.Format("{0}{1:D3}", DefaultNamePrefix, index);
        }

    }
}
