/*
 * Holds the header, middle and footer text, barcode and label sizes, and two template names for
 * product labels, and converts the whole object to and from text through ObjectHelper; ToString
 * returns that text. Each field-backed setter raises a change notification only when the new value
 * differs, so assigning an equal value stays silent. Template names are stored as plain strings
 * and resolved to ShelfLabelTemplate objects on every read through FindShelfLabelTemplate. Since
 * that lookup goes through a getter that assigns the list, reading a resolved template before
 * serializing writes the default templates into the stored text.
 */
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Label layout and template choices serialized into OpeConfig.
    /// </summary>
    [DataContract]
    public class ProductBarCodeOptions : BaseObject
    {
        /// <summary>
        /// These fields back the notifying properties; ShelfLabelTemplates has no field of its own
        /// and raises no notification.
        /// </summary>
        string _HeaderText;
        string _MiddleText;
        string _FooterText;
        int _BarCodeHeight;
        int _LabelHeight;
        int _LabelWidth;
        string _ShelfLabelTemplateName;
        string _ReceiptShelfLabelTemplateName;

        public static ProductBarCodeOptions Deserialize(string dataInJson)
        {
            // Empty text gives defaults rather than a null object.
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<ProductBarCodeOptions>(dataInJson, true);
            }
            return new ProductBarCodeOptions();
        }

        public static string Serialize(ProductBarCodeOptions data)
        {
            // Passes the same true flag that Deserialize uses.
            return ObjectHelper.SerializeObject(data, true);
        }

        public ProductBarCodeOptions()
        {
            // MiddleText, the template list and both template names start null.
            _HeaderText = string.Empty;
            // Defaults give a barcode height of 2 and a label 70 wide by 35 high.
            _BarCodeHeight = 2;
            _LabelWidth = 70;
            _LabelHeight = 35;
            // The footer defaults to one line break rather than empty text.
            _FooterText = Environment.NewLine;
        }

        [DataMember]
        public string HeaderText
        {
            get { return _HeaderText; }
            set
            {
                // String != compares by value, so setting an identical string raises no
                // notification.
                if (_HeaderText != value)
                {
                    _HeaderText = value;
                    NotifyPropertyChanged("HeaderText");
                }
            }
        }

        [DataMember]
        public string MiddleText
        {
            get { return _MiddleText; }
            set
            {
                if (_MiddleText != value)
                {
                    _MiddleText = value;
                    NotifyPropertyChanged("MiddleText");
                }
            }
        }

        [DataMember]
        public string FooterText
        {
            get { return _FooterText; }
            set
            {
                if (_FooterText != value)
                {
                    _FooterText = value;
                    NotifyPropertyChanged("FooterText");
                }
            }
        }

        [DataMember]
        public int BarCodeHeight
        {
            get { return _BarCodeHeight; }
            set
            {
                if (_BarCodeHeight != value)
                {
                    _BarCodeHeight = value;
                    NotifyPropertyChanged("BarCodeHeight");
                }
            }
        }

        [DataMember]
        public int LabelHeight
        {
            get { return _LabelHeight; }
            set
            {
                if (_LabelHeight != value)
                {
                    _LabelHeight = value;
                    NotifyPropertyChanged("LabelHeight");
                }
            }
        }

        [DataMember]
        public int LabelWidth
        {
            get { return _LabelWidth; }
            set
            {
                if (_LabelWidth != value)
                {
                    _LabelWidth = value;
                    NotifyPropertyChanged("LabelWidth");
                }
            }
        }

        /// <summary>
        /// Auto-property: replacing the list or editing its items raises no PropertyChanged event.
        /// </summary>
        [DataMember]
        public List<ShelfLabelTemplate> ShelfLabelTemplates { get; set; }

        /// <summary>
        /// Reading this fills ShelfLabelTemplates with defaults when it is null or empty, so a
        /// getter changes serialized state.
        /// </summary>
        public List<ShelfLabelTemplate> ShelfLabelTemplatesOrDefaults
        {
            get
            {
                // An empty list counts like null, so an empty list read back from stored text is
                // replaced by the defaults.
                if (ShelfLabelTemplates == null || ShelfLabelTemplates.Count <= 0)
                {
                    ShelfLabelTemplates = ShelfLabelTemplate.CreateDefaults();
                }                
                return ShelfLabelTemplates;
            }
        }

        [DataMember]
        public string ShelfLabelTemplateName
        {
            get { return _ShelfLabelTemplateName; }
            set
            {
                if (_ShelfLabelTemplateName != value)
                {
                    _ShelfLabelTemplateName = value;
                    NotifyPropertyChanged("ShelfLabelTemplateName");
                }
            }
        }

        /// <summary>
        /// Not serialized; it resolves the stored name against the template list on each read.
        /// </summary>
        public ShelfLabelTemplate ShelfLabelTemplate
        {
            // For example, with templates named A and B, a stored name of B returns B, while null
            // or an unknown name returns A.
            get { return FindShelfLabelTemplate(ShelfLabelTemplateName); }
        }

        [DataMember]
        public string ReceiptShelfLabelTemplateName {
            get { return _ReceiptShelfLabelTemplateName; }
            set
            {
                if (_ReceiptShelfLabelTemplateName != value)
                {
                    _ReceiptShelfLabelTemplateName = value;
                    NotifyPropertyChanged("ReceiptShelfLabelTemplateName");
                }
            }
        }

        /// <summary>
        /// Resolved the same way as ShelfLabelTemplate but from its own name, so the two can
        /// resolve to the same template or to different ones.
        /// </summary>
        public ShelfLabelTemplate ReceiptShelfLabelTemplate {
            get { return FindShelfLabelTemplate(ReceiptShelfLabelTemplateName); }
        }

        private ShelfLabelTemplate FindShelfLabelTemplate(string name)
        {
            // Goes through the defaulting property so the list is filled before lookup.
            var templates = ShelfLabelTemplatesOrDefaults;

            // An unknown or null name falls back to the first template; if CreateDefaults returned
            // an empty list, indexing would throw.
            return templates.Find(template => template.Name == name) ?? templates[0];   
        }

        /// <summary>
        /// Returns the serialized text rather than a display name, so any string formatting of this
        /// object yields the full stored form.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
