using Brimera.ApplicationObjects;
using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

//*******************************
//CashInSalesOrderLineColumnsSystemConfigurationStateManager
//*******************************

namespace Brimera.Objects
{
    /// <summary>
    /// Gestionnaire personnalisé de l'état d'une configuration système pour les colonnes des lignes des encaissements en espèces
    /// </summary>
    public class CashInSalesOrderLineColumnsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// Static constructor
        /// </summary>
        static CashInSalesOrderLineColumnsSystemConfigurationStateManager()
        {
            // The map is built once per type from every public property of the line that carries
            // exactly one DisplayAttribute; its Name becomes the column key.
            S_Dictionnary = new Dictionary<string, System.Reflection.PropertyInfo>();

            foreach (var pInfo in typeof(CashInSalesOrderLine).GetProperties())
            {
                var attrs = pInfo.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DisplayAttribute), false);

                // Add throws on duplicate keys, so two properties with the same display name would
                // make the type initializer fail and the class unusable.
                if (attrs != null && attrs.Length == 1)

                    S_Dictionnary.Add((attrs[0] as System.ComponentModel.DataAnnotations.DisplayAttribute).Name, pInfo);
            }
        }

        private static Dictionary<string, System.Reflection.PropertyInfo> S_Dictionnary;
        private List<string> _Columns;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="systemConfigurationState"></param>
        public CashInSalesOrderLineColumnsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        /// <summary>
        /// Retourne la liste de toutes les colonnes contôlées par le gestionnaire
        /// </summary>
        /// <returns></returns>
        public static string[] GetAllColumns()
        {
            return S_Dictionnary.Keys.ToArray();
        }

        /// <summary>
        /// Retourne le type de la colonne considérée
        /// </summary>
        public Type GetColumnDataType(string column)
        {
            // An unknown column is typed as string so that a grid column can still be built for
            // it.
            if (!S_Dictionnary.ContainsKey(column))
                return typeof(string);

            return SystemConfigurationStateManager.GetDataTableColumnType(S_Dictionnary[column]);
        }

        /// <summary>
        /// Retourne la valeur dans la ligne à la colonne considérée
        /// </summary>
        /// <param name="line">Objet.</param>
        /// <param name="column">Colonne, qui doit être dans le "Dictionnaire".</param>
        /// <returns>Valeur, null si la colonne n'est pas trouvée.</returns>
        public string GetValue(CashInSalesOrderLine line, string column)
        {
            CultureInfo frCultureInfo = ObjectHelper.GetFrCultureInfo();

            string decimalFormatInString = "0.00##";
            string doubleFormatInString = "0.###";
            string dateFormatInString = "dd/MM/yyyy HH:mm:ss";

            if (line == null)
                return null;

            // Unknown column names, such as stale entries left in OpeConfig, yield null rather
            // than an exception.
            if (!S_Dictionnary.ContainsKey(column))
                return null;

            object value = S_Dictionnary[column].GetValue(line, null);

            // Dates include the time to the second, for example "05/03/2024 14:07:09"; decimals
            // and doubles follow the current thread culture.
            if (value is DateTime)
                return ((DateTime)value).ToString(dateFormatInString, frCultureInfo);
            else if (value is decimal)
                return ((decimal)value).ToString(decimalFormatInString);
            else if (value is double)
                return ((double)value).ToString(doubleFormatInString);
            else if (value == null)
                return string.Empty;
            else
                return value.ToString();
        }
        /// <summary>
        /// Synchronise les données
        /// </summary>
        public override void Synchronize()
        {
            // The joined string must round-trip through Split in Columns, so a column name
            // containing ';' would be split into two entries.
            SystemConfigurationState.OpeConfig = string.Join(";", Columns.ToArray());
            SystemConfigurationState.TechConfig = null;
        }

        /// <summary>
        /// Colonnes sélectionnées pour l'affichage
        /// </summary>
        public List<string> Columns
        {
            get
            {
                if (_Columns == null)
                {
                    // The list is parsed once and cached, and edits to the returned list are saved
                    // only when Synchronize runs.
                    if (string.IsNullOrEmpty(SystemConfigurationState.OpeConfig))

                        _Columns = new List<string>();
                    else
                        _Columns = new List<string>(SystemConfigurationState.OpeConfig.Split(';'));
                }
                return _Columns;
            }
            set
            {
                _Columns = value;
            }
        }

        /// <summary>
        /// Information issue de la configuration système
        /// </summary>
        public override string Info
        {
            get
            {
                return SystemConfigurationState.SystemConfigurationItemCode;
            }
        }
    }
}
