using Brimera.ApplicationObjects;
using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;

//*******************************
//CustomerAccountLineColumnsSystemConfigurationStateManager
//*******************************

namespace Brimera.Objects
{
    /// <summary>
    /// Gestionnaire personnalisé de l'état d'une configuration système pour les colonnes des lignes de compte client
    /// </summary>
    public class CustomerAccountLineColumnsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// Static constructor
        /// </summary>
        static CustomerAccountLineColumnsSystemConfigurationStateManager()
        {
            // The map is built once per type from every public property of the line that carries
            // exactly one DisplayAttribute; its Name becomes the column key.
            S_Dictionnary = new Dictionary<string, PropertyInfo>();

            foreach (PropertyInfo pInfo in typeof(CustomerAccountLine).GetProperties())
            {
                object[] attrs = pInfo.GetCustomAttributes(typeof(DisplayAttribute), false);

                // Add throws on duplicate keys, so two properties with the same display name would
                // make the type initializer fail and the class unusable.
                if (attrs != null && attrs.Length == 1)

                    S_Dictionnary.Add((attrs[0] as DisplayAttribute).Name, pInfo);
            }
        }

        private static Dictionary<string, PropertyInfo> S_Dictionnary;
        private List<string> _Columns;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="systemConfigurationState"></param>
        public CustomerAccountLineColumnsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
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
        /// Retourne la liste des colonnes contôlées par le gestionnaire, hors colonnes exclues
        /// </summary>
        /// <param name="columnsToExclude">Liste des colonnes à exclure</param>
        /// <returns></returns>
        public static IEnumerable<string> GetAllColumns(List<string> columnsToExclude)
        {
            List<string> result = new List<string>();

            foreach (string key in S_Dictionnary.Keys)
            {
                // A null exclusion list excludes nothing, and the keys come back in the
                // dictionary's enumeration order.
                if (columnsToExclude == null || !columnsToExclude.Contains(key))

                    result.Add(key);
            }

            return result;
        }

        /// <summary>
        /// Retourne le type de la colonne considérée
        /// </summary>
        public Type GetColumnDataType(string column)
        {
            if (!S_Dictionnary.ContainsKey(column))
                return typeof(string);

            PropertyInfo pInfo = S_Dictionnary[column];

            // Nullable properties report their underlying type, for example decimal for decimal?,
            // so the grid column gets a concrete value type.
            Type utp = Nullable.GetUnderlyingType(pInfo.PropertyType);

            if (utp != null)

                return utp;

            return SystemConfigurationStateManager.GetDataTableColumnType(pInfo);
        }

        /// <summary>
        /// Retourne la valeur dans la ligne à la colonne considérée
        /// </summary>
        /// <param name="line">Objet.</param>
        /// <param name="column">Colonne, qui doit être dans le "Dictionnaire".</param>
        /// <returns>Valeur, null si la colonne n'est pas trouvée.</returns>
        public string GetValue(CustomerAccountLine line, string column)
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

            // A null property value gives null here, not the empty string used by most of the
            // other managers, so callers must handle null cells.
            if (value is DateTime)
                return ((DateTime)value).ToString(dateFormatInString, frCultureInfo);
            else if (value is decimal)
                return ((decimal)value).ToString(decimalFormatInString);
            else if (value is double)
                return ((double)value).ToString(doubleFormatInString);
            else if (value == null)
                return null;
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
