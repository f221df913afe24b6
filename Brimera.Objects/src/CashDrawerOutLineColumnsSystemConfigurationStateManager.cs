/*
 * Maps the Display names of CashDrawerOutLine's public properties to those properties once per
 * process, then uses the map to give column types and to turn a line's values into display text.
 * The chosen columns come lazily from SystemConfigurationState.OpeConfig split on ';', and an
 * empty setting selects every mapped column. Synchronize is the only step that writes the current
 * Columns list back into OpeConfig.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Brimera.Objects
{
    public class CashDrawerOutLineColumnsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// Static and shared by every instance. A repeated Display name makes Add throw while the
        /// type initialises.
        /// </summary>
        private static Dictionary<string, PropertyInfo> S_Dictionnary;

        public CashDrawerOutLineColumnsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        static CashDrawerOutLineColumnsSystemConfigurationStateManager()
        {
            S_Dictionnary = new Dictionary<string, PropertyInfo>();
            foreach (var l_Property in typeof(CashDrawerOutLine).GetProperties())
            {
                var l_CustomAttributs = l_Property.GetCustomAttributes(typeof(DisplayAttribute), false);
                // Only properties carrying a DisplayAttribute are kept as columns.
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

        public Type GetColumnDataType(string column)
        {
            // A name missing from the map is typed as string. Nullable property types come back as
            // String from the base helper.
            if (!S_Dictionnary.ContainsKey(column))
            {
                return typeof(string);
            }

            return GetDataTableColumnType(S_Dictionnary[column]);
        }

        public string GetValue(CashDrawerOutLine line, string column)
        {
            var cultureInfo = ObjectHelper.GetFrCultureInfo();
            var decimalFormat = "0.00##";
            var floatFormat = "0.###";
            var dateFormat = "dd/MM/yyyy";

            // Returns null for a null line or an unknown column, but an empty string when the
            // property itself holds null.
            if (line == null)
            {
                return null;
            }

            if (!S_Dictionnary.ContainsKey(column))
            {
                return null;
            }

            var l_Result = S_Dictionnary[column].GetValue(line, null);

            // A boxed nullable is either null or its underlying value, so nullable dates and
            // numbers are formatted here too.
            if (l_Result is DateTime)
            {
                return ((DateTime)l_Result).ToString(dateFormat, cultureInfo);
            }
            else if (l_Result is decimal)
            {
                // Formatted with the current culture rather than cultureInfo: 12m gives 12.00, and
                // 0.12345m gives 0.1235.
                return ((decimal)l_Result).ToString(decimalFormat);
            }
            else if (l_Result is double)
            {
                // Trailing zeros are dropped: 4.5 gives 4.5, and 4.0 gives 4.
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
                        _Columns = GetAllColumns().ToList();
                    }
                    else
                    {
                        // Split keeps empty pieces, so a trailing ';' adds an empty column name.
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
            // ["Date","Amount"] becomes "Date;Amount". An empty list becomes an empty string,
            // which later loads as all columns.
            this.SystemConfigurationState.OpeConfig = String.Join(";", this.Columns.ToArray());
            this.SystemConfigurationState.TechConfig = null;
        }
    }
}
