/*
 * Builds, once per process, a map from the Display names on SalesDetailLine's public properties to
 * those properties. The map lists columns (all, or all but some), reports their types, and formats
 * a line's values as text, with dates including time. The selection is parsed lazily from
 * ';'-separated SystemConfigurationState.OpeConfig, where an empty setting means no columns, and
 * only Synchronize writes it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Brimera.Objects
{
    public class SalesDetailLineColumnsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// Static and shared. Two properties with one Display name would make Add throw while the
        /// type initialises.
        /// </summary>
        private static Dictionary<string, PropertyInfo> S_Dictionnary;

        public SalesDetailLineColumnsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        static SalesDetailLineColumnsSystemConfigurationStateManager()
        {
            S_Dictionnary = new Dictionary<string, PropertyInfo>();
            foreach (var l_Property in typeof(SalesDetailLine).GetProperties())
            {
                var l_CustomAttributs = l_Property.GetCustomAttributes(typeof(DisplayAttribute), false);
                // Unattributed properties never appear as columns.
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
                // A null exclusion list keeps all keys. Matching is exact and case-sensitive: keys
                // {Item, Price} without ["Price"] give Item.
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

        public string GetValue(SalesDetailLine line, string column)
        {
            var cultureInfo = ObjectHelper.GetFrCultureInfo();
            var decimalFormat = "0.00##";
            var floatFormat = "0.###";
            var dateFormat = "dd/MM/yyyy HH:mm:ss";

            // A null line or an unknown column gives null, and a property holding null gives an
            // empty string.
            if (line == null)
            {
                return null;
            }

            if (!S_Dictionnary.ContainsKey(column))
            {
                return null;
            }

            var l_Result = S_Dictionnary[column].GetValue(line, null);

            // Nullable properties box to their underlying type or to null, so they take these same
            // branches.
            if (l_Result is DateTime)
            {
                // Adds 24-hour time to the second, with separators from cultureInfo.
                return ((DateTime)l_Result).ToString(dateFormat, cultureInfo);
            }
            else if (l_Result is decimal)
            {
                // This uses the current culture: 1.5m gives 1.50, and 2.71828m gives 2.7183.
                return ((decimal)l_Result).ToString(decimalFormat);
            }
            else if (l_Result is double)
            {
                // Up to three decimals: 3.14159 gives 3.142, and 1.0 gives 1.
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
                        // An empty or missing setting gives an empty selection.
                        _Columns = new List<string>();
                    }
                    else
                    {
                        // Empty entries from ";;" or a trailing ';' stay in the list.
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
            // ["Item","Price"] is stored as "Item;Price". An empty list stores an empty string,
            // which reloads as no columns.
            this.SystemConfigurationState.OpeConfig = String.Join(";", this.Columns.ToArray());
            this.SystemConfigurationState.TechConfig = null;
        }
    }
}
