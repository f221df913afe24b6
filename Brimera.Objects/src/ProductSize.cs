/*
 * Product size record: an ordering index plus a name, two aliases and a description, each raising
 * a change notification only when its value actually differs. The id and xModifiedDate are plain
 * auto-properties.
 */
#nullable enable
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductSize : BaseObject
    {
        /// <summary>
        /// Backing fields start as 0 and null.
        /// </summary>
        private int _SizeIndex;
        private String? _Name;
        private String? _NameAlias1;
        private String? _NameAlias2;
        private String? _Description;

        public ProductSize()
        {
        }
        [DataMember]
        public DateTime xModifiedDate { get; set; }
        /// <summary>
        /// Plain auto-property, so changing the id raises no notification.
        /// </summary>
        [DataMember]
        public Guid ProductSizeId { get; set; }
        /// <summary>
        /// SizeIndex accepts any int; no range or uniqueness is enforced here.
        /// </summary>
        [DataMember]
        public int SizeIndex
        {
            get { return _SizeIndex; }
            set
            {
                if (_SizeIndex != value)
                {
                    _SizeIndex = value;
                    NotifyPropertyChanged("SizeIndex");
                }
            }
        }
        /// <summary>
        /// Strings are compared by value with !=, so reassigning equal text, or null over null, is
        /// silent.
        /// </summary>
        [DataMember]
        public String? Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        [DataMember]
        public String? NameAlias1
        {
            get { return _NameAlias1; }
            set
            {
                if (_NameAlias1 != value)
                {
                    _NameAlias1 = value;
                    NotifyPropertyChanged("NameAlias1");
                }
            }
        }
        [DataMember]
        public String? NameAlias2
        {
            get { return _NameAlias2; }
            set
            {
                if (_NameAlias2 != value)
                {
                    _NameAlias2 = value;
                    NotifyPropertyChanged("NameAlias2");
                }
            }
        }
        [DataMember]
        public String? Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

    }
}
