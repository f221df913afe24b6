/*
 * Holds the supplier-order export settings: which columns to write, and which column and decimal
 * separators to use. It converts these to and from JSON through ObjectHelper.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SupplierOrderExportOptions : BaseObject
    {
        public static SupplierOrderExportOptions Deserialize(string dataInJson)
        {
            // Empty text yields the defaults set by the constructor.
            if (string.IsNullOrEmpty(dataInJson))
                return new SupplierOrderExportOptions();

            return ObjectHelper.DeserializeObject<SupplierOrderExportOptions>(dataInJson, true);
        }
        public static string Serialize(SupplierOrderExportOptions data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        /// <summary>
        /// Defaults go through the property setters, so notifications fire during construction.
        /// Columns come from the manager's GetDefaultColumns, which reads its static column names
        /// at call time; the column separator is a tab and the decimal separator a comma.
        /// </summary>
        public SupplierOrderExportOptions()
        {
            Columns = SupplierOrderExportOptionsConfigurationStateManager.GetDefaultColumns();
            ColumnSeparator = "\t";
            DecimalSeparator = ",";
        }

        string[] _Columns;
        [DataMember]
        public string[] Columns
        {
            get { return _Columns; }
            set
            {
                // Array comparison is by reference, so replacing an element inside the current
                // array does not notify.
                if (_Columns == value)
                    return;
                _Columns = value;
                NotifyPropertyChanged("Columns");
            }
        }
        string _ColumnSeparator;
        [DataMember]
        public string ColumnSeparator
        {
            get { return _ColumnSeparator; }
            set
            {
                if (_ColumnSeparator == value)
                    return;
                _ColumnSeparator = value;
                NotifyPropertyChanged("ColumnSeparator");
            }
        }
        string _DecimalSeparator;
        [DataMember]
        public string DecimalSeparator
        {
            get { return _DecimalSeparator; }
            set
            {
                if (_DecimalSeparator == value)
                    return;
                _DecimalSeparator = value;
                NotifyPropertyChanged("DecimalSeparator");
            }
        }

        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
