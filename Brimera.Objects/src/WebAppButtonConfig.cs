/*
 * Stores a configurable web button, made of a short caption and a typed URL, and turns the typed
 * URL into one that can be opened. ToOpenUrl normalizes any text to an absolute http or https
 * address, or to an empty string. OpenUrl, IsActive and OpenUrlWith all go through ToOpenUrl.
 * OpenUrlWith first replaces brace keywords in Url with values from a WebAppUrlData supplied by
 * the caller, escaping each value, and then normalizes the result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Brimera.Objects
{
    /// <summary>
    /// Bouton applicatif configurable : libellé nudge pavé + URL web.
    /// Les mots-clés (ex. {DATE}) sont résolus via WebAppUrlData.
    /// </summary>
    [DataContract]
    public class WebAppButtonConfig : BaseObject
    {
        public const int NameMaxLength = 10;
        /// <summary>
        /// Lists the same eight keywords that ValueOf recognizes, so adding a keyword means
        /// changing both places.
        /// </summary>
        public const string KeywordsHint = "MOTS-CLÉS : {LOGICIEL} {ETABLISSEMENT} {CAISSE} {UTILISATEUR} {PARTICIPANTS} {TACHES} {DATE} {HEURE}";

        public static WebAppButtonConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new WebAppButtonConfig();
            }
            // The ?? guards against the helper returning null, so callers always get an instance.
            return ObjectHelper.DeserializeObject<WebAppButtonConfig>(dataInJson, true) ?? new WebAppButtonConfig();
        }

        public static string Serialize(WebAppButtonConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        private string _Name;
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        private string _Url;
        [DataMember]
        public string Url
        {
            get { return _Url; }
            set
            {
                if (_Url != value)
                {
                    _Url = value;
                    NotifyPropertyChanged("Url");
                }
            }
        }

        /// <summary>
        /// URL normalisée : préfixe https:// si absent ; chaîne vide si http(s) absent.
        /// </summary>
        public string OpenUrl
        {
            get
            {
                return ToOpenUrl(Url);
            }
        }

        public static string ToOpenUrl(string typed)
        {
            string url = (typed ?? string.Empty).Trim();
            if (url.Length == 0)
            {
                return string.Empty;
            }
            if (url.IndexOf("://", StringComparison.Ordinal) < 0)
            {
                url = "https://" + url;
            }
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) ||
                (uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp) ||
                string.IsNullOrEmpty(uri.Host))
            {
                return string.Empty;
            }
            return uri.AbsoluteUri;
        }

        /// <summary>
        /// Libellé affiché sur le nudge : configuré, sinon « APP WEB ».
        /// </summary>
        public string Caption
        {
            get
            {
                return string.IsNullOrWhiteSpace(Name) ? "APP WEB" : Name.Trim();
            }
        }

        /// <summary>
        /// Le bouton n'est actif que s'il a une URL ouvrable.
        /// </summary>
        public bool IsActive
        {
            get { return OpenUrl.Length > 0; }
        }

        /// <summary>
        /// L'URL nécessite un utilisateur (mot-clé {UTILISATEUR}).
        /// </summary>
        public bool AsksForUser
        {
            get
            {
                // With a null Url, the null-conditional gives a null int?. Because null >= 0 is
                // false, the property returns false.
                return Url?.IndexOf("{UTILISATEUR}", StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        /// <summary>
        /// URL ouvrable après remplacement des mots-clés par les valeurs
        /// fournies, valeurs encodées comme composant de requête.
        /// </summary>
        public string OpenUrlWith(WebAppUrlData data)
        {
            // The pattern only matches letters inside braces, so a token containing digits or
            // spaces is left untouched. Keywords are upper-cased before lookup, which makes {date}
            // equal to {DATE}. Unknown keywords get null back and stay as typed in the text passed
            // to ToOpenUrl. Known values go through Uri.EscapeDataString, so {HEURE} at 09:30
            // becomes 09%3A30 and the commas in lists become %2C.
            string resolved = Regex.Replace(
                Url ?? string.Empty,
                @"\{[A-Za-z]+\}",
                match =>
                {
                    string value = ValueOf(match.Value.ToUpperInvariant(), data);
                    return value != null ? Uri.EscapeDataString(value) : match.Value;
                });
            return ToOpenUrl(resolved);
        }

        private static string ValueOf(string keyword, WebAppUrlData data)
        {
            switch (keyword)
            {
                case "{LOGICIEL}":
                    return data.Software ?? string.Empty;
                case "{ETABLISSEMENT}":
                    return data.Establishment ?? string.Empty;
                case "{CAISSE}":
                    return data.Machine ?? string.Empty;
                case "{UTILISATEUR}":
                    return data.User ?? string.Empty;
                case "{PARTICIPANTS}":
                    // Falls back to all users only when no user is planned. Each delegate is
                    // invoked only when its keyword appears in Url, and a null delegate throws at
                    // that point.
                    List<string> userNames = data.PlannedUsers().ToList();
                    return string.Join(",", userNames.Count > 0 ? userNames : data.AllUsers());
                case "{TACHES}":
                    return string.Join(",", data.Tasks());
                case "{DATE}":
                    // Dates and times come from data.Now, not from the clock. They use the
                    // invariant culture, so the format does not follow the machine's locale.
                    return data.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case "{HEURE}":
                    return data.Now.ToString("HH:mm", CultureInfo.InvariantCulture);
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Valeurs disponibles pour la résolution des mots-clés d'une URL WebApp.
    /// </summary>
    public class WebAppUrlData
    {
        public string Software { get; set; }
        public string Establishment { get; set; }
        public string Machine { get; set; }
        public string User { get; set; }
        public Func<IEnumerable<string>> PlannedUsers { get; set; }
        public Func<IEnumerable<string>> AllUsers { get; set; }
        public Func<IEnumerable<string>> Tasks { get; set; }
        public DateTime Now { get; set; }
    }
}
