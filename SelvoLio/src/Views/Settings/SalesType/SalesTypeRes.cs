#pragma warning disable CS1591

namespace SelvoLio.Views.Settings.SalesType {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée, destinée entre autres à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SalesTypeRes {
        
        /// <summary>
        /// Built lazily on the first lookup, then kept for the process lifetime.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means each lookup uses the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SalesTypeRes() {
        }
        
        /// <summary>
        ///   Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // This string must equal the embedded resource name for SalesTypeRes.resx.
                    // Renaming the namespace or the file without changing it breaks every property
                    // below.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelvoLio.Views.Settings.SalesType.SalesTypeRes", typeof(SalesTypeRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // The value is shared by all callers of this class and does not reach other resource
            // classes.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Après l&apos;envoi.
        /// </summary>
        internal static string AfterSending {
            get {
                // A key absent from the .resx makes GetString return null, and the label renders
                // empty.
                return ResourceManager.GetString("AfterSending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Envoi automatique.
        /// </summary>
        internal static string AutoSend {
            get {
                return ResourceManager.GetString("AutoSend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Clôture.
        /// </summary>
        internal static string Closing {
            get {
                return ResourceManager.GetString("Closing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stratégie de couverts.
        /// </summary>
        internal static string CoversStrategy {
            get {
                return ResourceManager.GetString("CoversStrategy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Défaut.
        /// </summary>
        internal static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Libellé.
        /// </summary>
        internal static string Label {
            get {
                return ResourceManager.GetString("Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mode de niveau.
        /// </summary>
        internal static string LevelMode {
            get {
                return ResourceManager.GetString("LevelMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options à l&apos;ouverture.
        /// </summary>
        internal static string OpeningOption {
            get {
                return ResourceManager.GetString("OpeningOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prefixe.
        /// </summary>
        internal static string Prefix {
            get {
                return ResourceManager.GetString("Prefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Taux de prix.
        /// </summary>
        internal static string PriceRate {
            get {
                return ResourceManager.GetString("PriceRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Profil d&apos;impression.
        /// </summary>
        internal static string PrintProfile {
            get {
                return ResourceManager.GetString("PrintProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Clavier produits.
        /// </summary>
        internal static string ProductKeyboard {
            get {
                return ResourceManager.GetString("ProductKeyboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Reçu.
        /// </summary>
        internal static string Receipt {
            get {
                return ResourceManager.GetString("Receipt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Couverts demandés.
        /// </summary>
        internal static string RequestCovers {
            get {
                return ResourceManager.GetString("RequestCovers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Client demandé.
        /// </summary>
        internal static string RequestCustomer {
            get {
                return ResourceManager.GetString("RequestCustomer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Table demandée.
        /// </summary>
        internal static string RequestTable {
            get {
                return ResourceManager.GetString("RequestTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type de vente.
        /// </summary>
        internal static string SalesType {
            get {
                // SalesTypeLabel holds the same text under its own key. Translators must update
                // both entries.
                return ResourceManager.GetString("SalesType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type de vente.
        /// </summary>
        internal static string SalesTypeLabel {
            get {
                return ResourceManager.GetString("SalesTypeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ventes simultanées.
        /// </summary>
        internal static string SimultaneousSales {
            get {
                return ResourceManager.GetString("SimultaneousSales", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Puis.
        /// </summary>
        internal static string Then {
            get {
                return ResourceManager.GetString("Then", resourceCulture);
            }
        }
    }
}
#pragma warning restore CS1591
