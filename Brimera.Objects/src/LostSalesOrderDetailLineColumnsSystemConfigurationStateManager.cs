/*
 * Builds, once per process, a map from the Display names of LostSalesOrderDetailLine's public
 * properties to the properties, used to list columns (all, or all but some), type them, and render
 * a line's values as text, with dates including their time. The column selection is parsed lazily
 * from the ';'-separated SystemConfigurationState.OpeConfig, an empty setting giving no columns,
 * and only Synchronize writes it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Brimera.Objects
{
    public class LostSalesOrderDetailLineColumnsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// One map for all instances. A duplicate Display name throws from Add during static
        /// initialisation.
        /// </summary>
        private static Dictionary<string, PropertyInfo> S_Dictionnary;

        public LostSalesOrderDetailLineColumnsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        static LostSalesOrderDetailLineColumnsSystemConfigurationStateManager()
        {
            S_Dictionnary = new Dictionary<string, PropertyInfo>();
			foreach (var l_Property in typeof(LostSalesOrderDetailLine).GetProperties())
            {
                var l_CustomAttributs = l_Property.GetCustomAttributes(typeof(DisplayAttribute), false);
                // Properties without a DisplayAttribute are ignored.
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
                // A null exclusion list keeps every key. Names are compared exactly and
                // case-sensitively: keys {Ref, Lost, Date} with ["Lost"] give Ref and Date.
                if (columnsToExclude == null || !columnsToExclude.Contains(l_Key))
                {
                    l_List.Add(l_Key);
                }
            }

            return l_List;
        }

        public Type GetColumnDataType(string column)
        {
            // Names outside the map are typed as string. Nullable property types come back as
            // String from the base helper.
            if (!S_Dictionnary.ContainsKey(column))
            {
                return typeof(string);
            }

            return GetDataTableColumnType(S_Dictionnary[column]);
        }

        public string GetValue(LostSalesOrderDetailLine line, string column)
        {
            var cultureInfo = ObjectHelper.GetFrCultureInfo();
            var decimalFormat = "0.00##";
            var floatFormat = "0.###";
            var dateFormat = "dd/MM/yyyy HH:mm:ss";

            // A null line or an unknown column yields null. A null property value yields an empty
            // string instead.
            if (line == null)
            {
                return null;
            }

            if (!S_Dictionnary.ContainsKey(column))
            {
                return null;
            }

            var l_Result = S_Dictionnary[column].GetValue(line, null);

            // Nullable properties box to their underlying type or to null, so they reach the same
            // branches as plain values.
            if (l_Result is DateTime)
            {
                // Date with 24-hour time to the second. Separators come from cultureInfo.
                return ((DateTime)l_Result).ToString(dateFormat, cultureInfo);
            }
            else if (l_Result is decimal)
            {
                // This uses the current culture: 3m gives 3.00, and 5.43219m gives 5.4322.
                return ((decimal)l_Result).ToString(decimalFormat);
            }
            else if (l_Result is double)
            {
                // Up to three decimals, and no trailing zeros: 0.25 gives 0.25, and 8.0 gives 8.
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
                        // An empty or missing setting selects no columns.
                        _Columns = new List<string>();
                    }
                    else
                    {
                        // Split keeps empty pieces, so "Ref;" yields Ref plus an empty name.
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
            // ["Ref","Date"] becomes "Ref;Date". An empty list becomes an empty string, which
            // loads back as no columns.
            this.SystemConfigurationState.OpeConfig = String.Join(";", this.Columns.ToArray());
            this.SystemConfigurationState.TechConfig = null;
        }
    }
}
