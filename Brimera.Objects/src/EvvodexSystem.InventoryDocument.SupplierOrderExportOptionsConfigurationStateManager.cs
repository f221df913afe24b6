/*
 * Maps supplier-order export columns to data. It defines six column labels, provides them as the
 * default column list, reports each column's value type, and extracts either a formatted string or
 * the raw value from a SupplierOrderLine. It also caches the SupplierOrderExportOptions parsed
 * from a SystemConfigurationState's OpeConfig and writes them back on Synchronize, clearing
 * TechConfig. Columns are matched by exact, case-sensitive comparison against the static labels.
 */
using System;

namespace Brimera.Objects
{
    public class SupplierOrderExportOptionsConfigurationStateManager : SystemConfigurationStateManager
    {
        SupplierOrderExportOptions _SupplierOrderExportOptions;

        public SupplierOrderExportOptionsConfigurationStateManager(
            SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState) { }
        /// <summary>
        /// The labels also serve as column keys in stored options. They are mutable statics, so
        /// reassigning one changes matching in every method and in defaults returned afterwards,
        /// while options already stored keep the old text.
        /// </summary>
        public static string ProductName = "Marchandise";
        public static string BarCode = "Code barre";
        public static string Quantity = "Quantité";
        public static string UnitCostPriceTaxExcluding = "Prix unitaire HT";
        public static string SubTotalTaxExcluding = "Montant HT";
        public static string Comment = "Commentaire";

        /// <summary>
        /// Returns a new array on each call, so a caller can change it without affecting later
        /// defaults.
        /// </summary>
        public static string[] GetDefaultColumns()
        {
            return [ProductName, BarCode, Quantity, UnitCostPriceTaxExcluding, SubTotalTaxExcluding, Comment];
        }


        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = SupplierOrderExportOptions.ToString();
        }

        /// <summary>
        /// Unknown columns report string, as the text columns do.
        /// </summary>
        public Type GetColumnDataType(string column)
        {
            if (column == ProductName || column == BarCode || column == Comment)
                return typeof(string);
            else if (column == Quantity || column == UnitCostPriceTaxExcluding || column == SubTotalTaxExcluding)
                return typeof(decimal);
            else
                return typeof(string);
        }
        
        /// <summary>
        /// Numeric columns use the format 0.0000## with the culture from
        /// ObjectHelper.GetFrCultureInfo, giving at least four and at most six decimals: 2.5
        /// becomes 2.5000 and 1.1234567 becomes 1.123457, each with that culture's decimal
        /// separator. A missing cost or subtotal, or an unknown column, gives null.
        /// </summary>
        public string GetValue(Brimera.Objects.SupplierOrderLine line, string column)
        {
            var culture = ObjectHelper.GetFrCultureInfo();
            const string decimalFormat = "0.0000##";

            if (column == ProductName)
                return line.Name;
            else if (column == BarCode)
                return line.BarCode;
            else if (column == Quantity)
                return line.Qty.ToString(decimalFormat, culture);
            else if (column == UnitCostPriceTaxExcluding)
                return !line.UnitCostPriceTaxExcluding.HasValue ? null : line.UnitCostPriceTaxExcluding.Value.ToString(decimalFormat, culture);
            else if (column == SubTotalTaxExcluding)
                return !line.SubTotalTaxExcluding.HasValue ? null : line.SubTotalTaxExcluding.Value.ToString(decimalFormat, culture);
            else if (column == Comment)
                return line.Comment;
            else
                return null;
        }

        /// <summary>
        /// Returns values unformatted, and a nullable cost without a value boxes to null.
        /// </summary>
        public object GetRawValue(Brimera.Objects.SupplierOrderLine line, string column)
        {
            if (column == ProductName)
                return line.Name;
            else if (column == BarCode)
                return line.BarCode;
            else if (column == Quantity)
                return line.Qty;
            else if (column == UnitCostPriceTaxExcluding)
                return line.UnitCostPriceTaxExcluding;
            else if (column == SubTotalTaxExcluding)
                return line.SubTotalTaxExcluding;
            else if (column == Comment)
                return line.Comment;
            else
                return null;
        }

        public SupplierOrderExportOptions SupplierOrderExportOptions
        {
            get => _SupplierOrderExportOptions ?? (_SupplierOrderExportOptions = (string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : SupplierOrderExportOptions.Deserialize(SystemConfigurationState.OpeConfig)) ?? new SupplierOrderExportOptions());
        }

        public override string Info => null;
    }
}
