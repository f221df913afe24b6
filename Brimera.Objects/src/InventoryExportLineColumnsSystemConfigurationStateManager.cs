/*
 * Builds, once per process, a map from the Display names of InventoryExportLine's public
 * properties to those properties. The map gives the list of columns, with or without some
 * excluded, each column's type, and each value as text, where dates carry the time. The
 * per-instance selection is parsed lazily from the ';'-separated
 * SystemConfigurationState.OpeConfig, and an empty setting selects no columns. Synchronize writes
 * the selection back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Brimera.Objects
{
    public class InventoryExportLineColumnsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// Shared by all instances. A duplicate Display name would make Add throw in the static
        /// constructor.
        /// </summary>
        private static Dictionary<string, PropertyInfo> S_Dictionnary;

        public InventoryExportLineColumnsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        static InventoryExportLineColumnsSystemConfigurationStateManager()
        {
            S_Dictionnary = new Dictionary<string, PropertyInfo>();
			foreach (var l_Property in typeof(InventoryExportLine).GetProperties())
            {
                var l_CustomAttributs = l_Property.GetCustomAttributes(typeof(DisplayAttribute), false);
                // Properties without a DisplayAttribute are not columns.
                if (l_CustomAttributs != null && l_CustomAttributs.Length == 1)
                {
                    S_Dictionnary.Add((l_CustomAttributs[0] as DisplayAttribute).Name, l_Property);
                }
            }
        }

        public static string[] GetAllColumns()
        {
            return S_Dictionnary.Keys.ToArray();
        }

        public static IEnumerable<string> GetAllColumns(List<string> columnsToExclude)
        {
            List<string> l_List = new List<string>();

            foreach (var l_Key in S_Dictionnary.Keys)
            {
                // A null exclusion list excludes nothing. Matching is exact and case-sensitive:
                // keys {Ref, Qty, Date} with ["Qty"] excluded give Ref and Date.
                if (columnsToExclude == null || !columnsToExclude.Contains(l_Key))
                {
                    l_List.Add(l_Key);
                }
            }

            return l_List;
        }

        public Type GetColumnDataType(string column)
        {
            // Unknown names are typed as string, and nullable property types come back as String
            // from the base helper.
            if (!S_Dictionnary.ContainsKey(column))
            {
                return typeof(string);
            }

            return GetDataTableColumnType(S_Dictionnary[column]);
        }

        public string GetValue(InventoryExportLine line, string column)
        {
            var cultureInfo = ObjectHelper.GetFrCultureInfo();
            var decimalFormat = "0.00##";
            var floatFormat = "0.###";
            var dateFormat = "dd/MM/yyyy HH:mm:ss";

            // A null line or an unknown column yields null, while a property holding null yields
            // an empty string.
            if (line == null)
            {
                return null;
            }

            if (!S_Dictionnary.ContainsKey(column))
            {
                return null;
            }

            var l_Result = S_Dictionnary[column].GetValue(line, null);

            // Nullable properties box to their underlying type or to null, so nullable dates and
            // numbers land in these branches.
            if (l_Result is DateTime)
            {
                // Day, month, year and 24-hour time to the second, with the separators taken from
                // cultureInfo.
                return ((DateTime)l_Result).ToString(dateFormat, cultureInfo);
            }
            else if (l_Result is decimal)
            {
                // This uses the current culture: 7m gives 7.00, and 2.34567m gives 2.3457.
                return ((decimal)l_Result).ToString(decimalFormat);
            }
            else if (l_Result is double)
            {
                // Up to three decimals, with none forced: 1.5 gives 1.5, and 3.0 gives 3.
                return ((double)l_Result).ToString(floatFormat);
            }
            else if (l_Result == null)
            {
                return string.Empty;
            }
            else
            {
                return l_Result.ToString();
            }
        }

        private List<string> _Columns;
        public List<string> Columns
        {
            get
            {
                if (_Columns == null)
                {
                    if (String.IsNullOrEmpty(SystemConfigurationState.OpeConfig))
                    {
                        // An empty or missing setting selects no columns, not all of them.
                        _Columns = new List<string>();
                    }
                    else
                    {
                        // Empty pieces are kept, so "Ref;;Qty" holds an empty name that GetValue
                        // answers with null.
                        _Columns = new List<string>(SystemConfigurationState.OpeConfig.Split(';'));
                    }
                }

                return _Columns;
            }

            set
            {
                _Columns = value;
            }
        }

        public override string Info
        {
            get
            {
                return SystemConfigurationState.SystemConfigurationItemCode;
            }
        }

        public override void Synchronize()
        {
            // ["Ref","Qty"] is stored as "Ref;Qty". An empty list stores an empty string, which
            // reloads as an empty selection.
            this.SystemConfigurationState.OpeConfig = String.Join(";", this.Columns.ToArray());
            this.SystemConfigurationState.TechConfig = null;
        }
    }
}
