/*
 * Builds, once per process, a map from the Display names on CancelledDetailLine's public
 * properties to those properties, and uses it to report column types and to format a line's values
 * as text. Each instance keeps a column selection that is read lazily from
 * SystemConfigurationState.OpeConfig as a ';'-separated list, where an empty setting means every
 * mapped column. Edits to Columns reach OpeConfig only when Synchronize is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Brimera.Objects
{
    public class CancelledDetailLineColumnsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// Shared by all instances. Two properties with the same Display name would make Add throw
        /// during static initialisation.
        /// </summary>
        private static Dictionary<string, PropertyInfo> S_Dictionnary;

        public CancelledDetailLineColumnsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        static CancelledDetailLineColumnsSystemConfigurationStateManager()
        {
            S_Dictionnary = new Dictionary<string, PropertyInfo>();
            foreach (var l_Property in typeof(CancelledDetailLine).GetProperties())
            {
                var l_CustomAttributs = l_Property.GetCustomAttributes(typeof(DisplayAttribute), false);
                // Properties without a DisplayAttribute never become columns.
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
            // Unknown names fall back to string. The base helper also maps nullable property types
            // to String.
            if (!S_Dictionnary.ContainsKey(column))
            {
                return typeof(string);
            }

            return GetDataTableColumnType(S_Dictionnary[column]);
        }

        public string GetValue(CancelledDetailLine line, string column)
        {
            var cultureInfo = ObjectHelper.GetFrCultureInfo();
            var decimalFormat = "0.00##";
            var floatFormat = "0.###";
            var dateFormat = "dd/MM/yyyy";

            // A null line or an unknown column gives null, while a null property value gives an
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

            // Nullable properties box either to their underlying type or to null, so DateTime? and
            // decimal? values also reach these branches.
            if (l_Result is DateTime)
            {
                return ((DateTime)l_Result).ToString(dateFormat, cultureInfo);
            }
            else if (l_Result is decimal)
            {
                // This uses the current culture, not cultureInfo: 3.5m gives 3.50 and 1.23456m
                // gives 1.2346.
                return ((decimal)l_Result).ToString(decimalFormat);
            }
            else if (l_Result is double)
            {
                // At most three decimals and none forced: 2.0 gives 2, and 1.23456 gives 1.235.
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
                        // Empty entries survive the split, so "Ref;;Qty" yields an empty name,
                        // which GetValue answers with null.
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
            // ["Ref","Qty"] is stored as "Ref;Qty". An empty list stores an empty string, which a
            // fresh manager reads back as all columns.
            this.SystemConfigurationState.OpeConfig = String.Join(";", this.Columns.ToArray());
            this.SystemConfigurationState.TechConfig = null;
        }
    }
}
