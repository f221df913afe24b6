/*
 * Reflects once over SalesAndCashInLine's public properties, keying each one that has a
 * DisplayAttribute by its Display name. The map supplies the column list, with or without
 * exclusions, column types, and text for a line's values, with dates including time. Each instance
 * reads its selection lazily from the ';'-separated SystemConfigurationState.OpeConfig, where an
 * empty setting means no columns, and Synchronize writes it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Brimera.Objects
{
    public class SalesAndCashInLineColumnsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// Shared by all instances. A repeated Display name would make Add throw in the static
        /// constructor.
        /// </summary>
        private static Dictionary<string, PropertyInfo> S_Dictionnary;

        public SalesAndCashInLineColumnsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        static SalesAndCashInLineColumnsSystemConfigurationStateManager()
        {
            S_Dictionnary = new Dictionary<string, PropertyInfo>();
			foreach (var l_Property in typeof(SalesAndCashInLine).GetProperties())
            {
                var l_CustomAttributs = l_Property.GetCustomAttributes(typeof(DisplayAttribute), false);
                // Properties lacking a DisplayAttribute are left out.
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
                // Every key is kept when the list is null. Otherwise exact, case-sensitive names
                // are skipped: keys {Date, Cash, Total} minus ["Cash"] give Date and Total.
                if (columnsToExclude == null || !columnsToExclude.Contains(l_Key))
                {
                    l_List.Add(l_Key);
                }
            }

            return l_List;
        }

        public Type GetColumnDataType(string column)
        {
            // A name absent from the map is typed as string. Nullable property types become String
            // through the base helper.
            if (!S_Dictionnary.ContainsKey(column))
            {
                return typeof(string);
            }

            return GetDataTableColumnType(S_Dictionnary[column]);
        }

        public string GetValue(SalesAndCashInLine line, string column)
        {
            var cultureInfo = ObjectHelper.GetFrCultureInfo();
            var decimalFormat = "0.00##";
            var floatFormat = "0.###";
            var dateFormat = "dd/MM/yyyy HH:mm:ss";

            // Null comes back for a null line or an unknown column, and an empty string for a null
            // property value.
            if (line == null)
            {
                return null;
            }

            if (!S_Dictionnary.ContainsKey(column))
            {
                return null;
            }

            var l_Result = S_Dictionnary[column].GetValue(line, null);

            // Nullable values box to their underlying type or to null, so they follow the same
            // branches.
            if (l_Result is DateTime)
            {
                // Includes the time to the second on a 24-hour clock. Separators are taken from
                // cultureInfo.
                return ((DateTime)l_Result).ToString(dateFormat, cultureInfo);
            }
            else if (l_Result is decimal)
            {
                // This uses the current culture: 100m gives 100.00, and 0.98765m gives 0.9877.
                return ((decimal)l_Result).ToString(decimalFormat);
            }
            else if (l_Result is double)
            {
                // At most three decimals, with trailing zeros dropped: 0.1 gives 0.1, and 5.0
                // gives 5.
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
                        // With no stored setting, no columns are selected.
                        _Columns = new List<string>();
                    }
                    else
                    {
                        // Split keeps empty entries, so "Date;;Cash" carries an empty name.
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
            // ["Date","Cash"] is saved as "Date;Cash". An empty list saves an empty string, which
            // reloads as no columns.
            this.SystemConfigurationState.OpeConfig = String.Join(";", this.Columns.ToArray());
            this.SystemConfigurationState.TechConfig = null;
        }
    }
}
