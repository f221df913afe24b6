/*
 * Reflects once over InventoryLine's public properties, keying each one that has a
 * DisplayAttribute by its Display name. That map drives the column list (optionally minus excluded
 * names), column types, and text formatting of a line's values, with dates shown with their time.
 * Each instance parses its column selection lazily from the ';'-separated
 * SystemConfigurationState.OpeConfig, where an empty setting means no columns, and Synchronize
 * stores it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Brimera.Objects
{
    public class InventoryLineColumnsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// Static, so all instances share it. Two properties with one Display name would make Add
        /// throw while the type initialises.
        /// </summary>
        private static Dictionary<string, PropertyInfo> S_Dictionnary;

        public InventoryLineColumnsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        static InventoryLineColumnsSystemConfigurationStateManager()
        {
            S_Dictionnary = new Dictionary<string, PropertyInfo>();
            foreach (var l_Property in typeof(InventoryLine).GetProperties())
            {
                var l_CustomAttributs = l_Property.GetCustomAttributes(typeof(DisplayAttribute), false);
                // Only attributed properties become columns.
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
                // With a null list every key is returned. Otherwise exact, case-sensitive matches
                // are dropped: keys {Code, Qty} minus ["Code"] gives Qty.
                if (columnsToExclude == null || !columnsToExclude.Contains(l_Key))
                {
                    l_List.Add(l_Key);
                }
            }

            return l_List;
        }

        public Type GetColumnDataType(string column)
        {
            // Missing names default to string. Nullable property types are reported as String by
            // the base helper.
            if (!S_Dictionnary.ContainsKey(column))
            {
                return typeof(string);
            }

            return GetDataTableColumnType(S_Dictionnary[column]);
        }

        public string GetValue(InventoryLine line, string column)
        {
            var cultureInfo = ObjectHelper.GetFrCultureInfo();
            var decimalFormat = "0.00##";
            var floatFormat = "0.###";
            var dateFormat = "dd/MM/yyyy HH:mm:ss";

            // Null is returned for a null line or an unknown column, and an empty string when the
            // property value is null.
            if (line == null)
            {
                return null;
            }

            if (!S_Dictionnary.ContainsKey(column))
            {
                return null;
            }

            var l_Result = S_Dictionnary[column].GetValue(line, null);

            // A boxed nullable is its underlying value or null, so nullable dates and numbers are
            // handled here as well.
            if (l_Result is DateTime)
            {
                // Includes hours, minutes and seconds on a 24-hour clock, with separators from
                // cultureInfo.
                return ((DateTime)l_Result).ToString(dateFormat, cultureInfo);
            }
            else if (l_Result is decimal)
            {
                // No culture is passed, so the current one applies: 0.5m gives 0.50, and 9.87654m
                // gives 9.8765.
                return ((decimal)l_Result).ToString(decimalFormat);
            }
            else if (l_Result is double)
            {
                // At most three decimals: 2.25 gives 2.25, and 6.0 gives 6.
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
                        // Here an empty setting means an empty selection.
                        _Columns = new List<string>();
                    }
                    else
                    {
                        // Empty entries from doubled or trailing ';' stay in the list as empty
                        // names.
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
            // ["Code","Qty"] is saved as "Code;Qty". An empty list saves an empty string, which
            // reloads as no columns.
            this.SystemConfigurationState.OpeConfig = String.Join(";", this.Columns.ToArray());
            this.SystemConfigurationState.TechConfig = null;
        }
    }
}
