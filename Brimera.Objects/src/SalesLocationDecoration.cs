/*
 * Describes a decoration placed on a sales location: a text and an image, a rectangle given by
 * Top, Left, Width and Height, and back and fore colour strings. It is tied to a location through
 * its SalesLocationId Guid. It is a DataContract type whose notifying setters call BaseObject's
 * NotifyPropertyChanged with the property's name, but only when the new value differs from the
 * stored one. The identifier and xModifiedDate are plain auto-properties that notify nothing.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesLocationDecoration : BaseObject
    {
        /// <summary>
        /// Static, so every instance shares it and it is never serialized with one.
        /// </summary>
        public static readonly string FilePrefix = "SLD_";

        /// <summary>
        /// Kept empty, since DataContractSerializer does not run it when it materializes instances.
        /// </summary>
        public SalesLocationDecoration()
        {
        }

        /// <summary>
        /// No notification on change, unlike the SalesLocationId property further down.
        /// </summary>
        [DataMember]
        public Guid SalesLocationDecorationId { get; set; }

        private string _Text;
        [DataMember]
        public string Text
        {
            get { return _Text; }
            set
            {
                // The comparison is ordinal by value: null and an empty string differ, so
                // switching between them notifies.
                if (_Text != value)
                {
                    _Text = value;
                    this.NotifyPropertyChanged("Text");
                }
            }
        }

        private string _ImageSource;
        [DataMember]
        public string ImageSource
        {
            get { return _ImageSource; }
            set
            {
                if (_ImageSource != value)
                {
                    _ImageSource = value;
                    this.NotifyPropertyChanged("ImageSource");
                }
            }
        }

        [DataMember]
        public DateTime xModifiedDate { get; set; }

        /// <summary>
        /// Holds the same kind of Guid as SalesLocation.SalesLocationId; an unset value stays
        /// Guid.Empty, and assigning Guid.Empty to a fresh instance raises nothing because it
        /// equals the default.
        /// </summary>
        private Guid _SalesLocationId;
        [DataMember]
        public Guid SalesLocationId
        {
            get { return _SalesLocationId; }
            set
            {
                if (_SalesLocationId != value)
                {
                    _SalesLocationId = value;
                    this.NotifyPropertyChanged("SalesLocationId");
                }
            }
        }

        /// <summary>
        /// Top, Left, Width and Height are stored as given with no range or sign check; for
        /// example, Width = -5 is kept and notified like any other change.
        /// </summary>
        private int _Top;
        [DataMember]
        public int Top
        {
            get { return _Top; }
            set
            {
                if (_Top != value)
                {
                    _Top = value;
                    this.NotifyPropertyChanged("Top");
                }
            }
        }

        private int _Left;
        [DataMember]
        public int Left
        {
            get { return _Left; }
            set
            {
                if (_Left != value)
                {
                    _Left = value;
                    this.NotifyPropertyChanged("Left");
                }
            }
        }

        private int _Width;
        [DataMember]
        public int Width
        {
            get { return _Width; }
            set
            {
                if (_Width != value)
                {
                    _Width = value;
                    this.NotifyPropertyChanged("Width");
                }
            }
        }

        private int _Height;
        [DataMember]
        public int Height
        {
            get { return _Height; }
            set
            {
                if (_Height != value)
                {
                    _Height = value;
                    this.NotifyPropertyChanged("Height");
                }
            }
        }

        /// <summary>
        /// Colours are kept as raw strings; nothing here parses or validates them.
        /// </summary>
        private string _BackColor;
        [DataMember]
        public string BackColor
        {
            get { return _BackColor; }
            set
            {
                if (_BackColor != value)
                {
                    _BackColor = value;
                    this.NotifyPropertyChanged("BackColor");
                }
            }
        }

        private string _ForeColor;
        [DataMember]
        public string ForeColor
        {
            get { return _ForeColor; }
            set
            {
                if (_ForeColor != value)
                {
                    _ForeColor = value;
                    this.NotifyPropertyChanged("ForeColor");
                }
            }
        }
    }
}
