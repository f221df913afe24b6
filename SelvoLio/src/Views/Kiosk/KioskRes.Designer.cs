namespace SelvoLio.Views.Kiosk {
    /// <summary>
    ///   Classe de ressource fortement typée, destinée, entre autres, à la consultation des chaînes traduites.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, comme ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class KioskRes {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal KioskRes() {
        }
        /// <summary>
        ///   Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelvoLio.Views.Kiosk.KioskRes", typeof(KioskRes).Assembly);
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
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Avertissement allergènes.
        /// </summary>
        internal static string AllergenFilterOverlayMessage {
            get {
                return ResourceManager.GetString("AllergenFilterOverlayMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Demandez les allergènes affichés à notre équipe pour confirmer l&apos;absence d&apos;allergène et composer en toute sécurité.
        /// </summary>
        internal static string AllergenFilterOverlayTitle {
            get {
                return ResourceManager.GetString("AllergenFilterOverlayTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Allergènes.
        /// </summary>
        internal static string AllergensFilterLabel {
            get {
                return ResourceManager.GetString("AllergensFilterLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Allergènes ({0}).
        /// </summary>
        internal static string AllergensFilterLabelWithCount {
            get {
                return ResourceManager.GetString("AllergensFilterLabelWithCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Toutes les offres débloquées !.
        /// </summary>
        internal static string AllOffersUnlocked {
            get {
                return ResourceManager.GetString("AllOffersUnlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisissez au moins {0} produits pour personnaliser.
        /// </summary>
        internal static string AtLeastNItems {
            get {
                return ResourceManager.GetString("AtLeastNItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisissez entre {0} et {1} produits pour personnaliser.
        /// </summary>
        internal static string BetweenNAndMItems {
            get {
                return ResourceManager.GetString("BetweenNAndMItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Je certifie l&apos;avoir lue et je l&apos;accepte dans son intégralité..
        /// </summary>
        internal static string CgvAcceptanceBullet1 {
            get {
                return ResourceManager.GetString("CgvAcceptanceBullet1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Je m&apos;engage à la respecter..
        /// </summary>
        internal static string CgvAcceptanceBullet2 {
            get {
                return ResourceManager.GetString("CgvAcceptanceBullet2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ces dispositions priment sur toutes autres conditions..
        /// </summary>
        internal static string CgvAcceptanceConclusion {
            get {
                return ResourceManager.GetString("CgvAcceptanceConclusion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La passation d&apos;une commande de nourriture sur cette borne implique de la part du client l&apos;acceptation des conditions générales de vente.
        /// </summary>
        internal static string CgvAcceptanceIntro {
            get {
                return ResourceManager.GetString("CgvAcceptanceIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prise de connaissance et acceptation.
        /// </summary>
        internal static string CgvAcceptanceTitle {
            get {
                return ResourceManager.GetString("CgvAcceptanceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les informations concernant les allergènes s&apos;affichent sur le site dans la rubrique « la carte ».
        /// </summary>
        internal static string CgvAllergenInfoBullet1 {
            get {
                return ResourceManager.GetString("CgvAllergenInfoBullet1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rapprochez-vous de notre équipe pour recueillir des informations complémentaires avant toute commande..
        /// </summary>
        internal static string CgvAllergenInfoBullet2 {
            get {
                return ResourceManager.GetString("CgvAllergenInfoBullet2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Si vous présentez une allergie ou une intolérance, il est impératif de vous assurer de la composition de chaque mets que vous souhaitez consommer..
        /// </summary>
        internal static string CgvAllergenInfoIntro {
            get {
                return ResourceManager.GetString("CgvAllergenInfoIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nous ne sommes pas en mesure d&apos;assurer le déroulement optimal de votre passage auprès de notre établissement sans prodiguer la totalité de ces informations..
        /// </summary>
        internal static string CgvAllergenInfoNote {
            get {
                return ResourceManager.GetString("CgvAllergenInfoNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Information allergies / intolérances.
        /// </summary>
        internal static string CgvAllergenInfoTitle {
            get {
                return ResourceManager.GetString("CgvAllergenInfoTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Régis ci-dessous.
        /// </summary>
        internal static string CgvHeaderSubtitle {
            get {
                return ResourceManager.GetString("CgvHeaderSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nos conditions générales de vente.
        /// </summary>
        internal static string CgvHeaderTitle {
            get {
                return ResourceManager.GetString("CgvHeaderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mentions légales.
        /// </summary>
        internal static string CgvLegalNoticeSectionTitle {
            get {
                return ResourceManager.GetString("CgvLegalNoticeSectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Origine de la viande de bœuf.
        /// </summary>
        internal static string CgvMeatOriginSectionTitle {
            get {
                return ResourceManager.GetString("CgvMeatOriginSectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CGV.
        /// </summary>
        internal static string CgvTabCGV {
            get {
                return ResourceManager.GetString("CgvTabCGV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mentions légales.
        /// </summary>
        internal static string CgvTabLegalNotice {
            get {
                return ResourceManager.GetString("CgvTabLegalNotice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Origine viande.
        /// </summary>
        internal static string CgvTabMeatOrigin {
            get {
                return ResourceManager.GetString("CgvTabMeatOrigin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Conditions générales de vente.
        /// </summary>
        internal static string CgvTermsSectionTitle {
            get {
                return ResourceManager.GetString("CgvTermsSectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compris.
        /// </summary>
        internal static string CgvUnderstoodButton {
            get {
                return ResourceManager.GetString("CgvUnderstoodButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisissez au moins {0} produits pour personnaliser.
        /// </summary>
        internal static string ChooseAtLeastNProducts {
            get {
                return ResourceManager.GetString("ChooseAtLeastNProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisissez jusqu&apos;à {0} produits pour personnaliser.
        /// </summary>
        internal static string ChooseAtMostNProducts {
            get {
                return ResourceManager.GetString("ChooseAtMostNProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisissez entre {0} et {1} produits pour personnaliser.
        /// </summary>
        internal static string ChooseBetweenNAndMProducts {
            get {
                return ResourceManager.GetString("ChooseBetweenNAndMProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisissez {0} items.
        /// </summary>
        internal static string ChooseNItems {
            get {
                return ResourceManager.GetString("ChooseNItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisissez {0} produits pour personnaliser.
        /// </summary>
        internal static string ChooseNProducts {
            get {
                return ResourceManager.GetString("ChooseNProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisissez un item.
        /// </summary>
        internal static string ChooseOneItem {
            get {
                return ResourceManager.GetString("ChooseOneItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0} — menu complété.
        /// </summary>
        internal static string CompletedCustomerName {
            get {
                return ResourceManager.GetString("CompletedCustomerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Table {0}.
        /// </summary>
        internal static string CompletedTableMarker {
            get {
                return ResourceManager.GetString("CompletedTableMarker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ce produit a des rubriques à compléter (choix, sauces, options). Scannez-le au site pour personnaliser votre choix.
        /// </summary>
        internal static string ComplicatedProductMessage {
            get {
                return ResourceManager.GetString("ComplicatedProductMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion à la caisse…
        /// </summary>
        internal static string ConnectingToRegister {
            get {
                return ResourceManager.GetString("ConnectingToRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Réduction.
        /// </summary>
        internal static string DiscountLabel {
            get {
                return ResourceManager.GetString("DiscountLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à E-mail : {0}.
        /// </summary>
        internal static string EmailFormat {
            get {
                return ResourceManager.GetString("EmailFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre panier est vide.
        /// </summary>
        internal static string EmptyCartLabel {
            get {
                return ResourceManager.GetString("EmptyCartLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        /// </summary>
        internal static string ErrorTitle {
            get {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Siège social : {0}.
        /// </summary>
        internal static string HeadOfficeFormat {
            get {
                return ResourceManager.GetString("HeadOfficeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Produit en rupture : il en reste {0} en stock, vous en avez déjà {1} dans le panier.
        /// </summary>
        internal static string InsufficientStockMessage {
            get {
                return ResourceManager.GetString("InsufficientStockMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stock insuffisant.
        /// </summary>
        internal static string InsufficientStockTitle {
            get {
                return ResourceManager.GetString("InsufficientStockTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun QR Code valide détecté. Veuillez réessayer avec un repère de table valide.
        /// </summary>
        internal static string InvalidTableMarkerMessage {
            get {
                return ResourceManager.GetString("InvalidTableMarkerMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez indiquer le nom associé à votre repère de table (ex: table, comptoir)..
        /// </summary>
        internal static string InvalidTableMarkerNameMessage {
            get {
                return ResourceManager.GetString("InvalidTableMarkerNameMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom requis.
        /// </summary>
        internal static string InvalidTableMarkerNameTitle {
            get {
                return ResourceManager.GetString("InvalidTableMarkerNameTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur de repère de table.
        /// </summary>
        internal static string InvalidTableMarkerTitle {
            get {
                return ResourceManager.GetString("InvalidTableMarkerTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Forme juridique : {0}.
        /// </summary>
        internal static string LegalFormFormat {
            get {
                return ResourceManager.GetString("LegalFormFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quantité maximale atteinte pour ce produit.
        /// </summary>
        internal static string MaxPerProductReached {
            get {
                return ResourceManager.GetString("MaxPerProductReached", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Maximum atteint ({0}) pour cette configuration.
        /// </summary>
        internal static string MaxSelectionReached {
            get {
                return ResourceManager.GetString("MaxSelectionReached", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Composition au moins {0}.
        /// </summary>
        internal static string ModifierAtLeastNChoices {
            get {
                return ResourceManager.GetString("ModifierAtLeastNChoices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Composition au plus {0}.
        /// </summary>
        internal static string ModifierAtMostNChoices {
            get {
                return ResourceManager.GetString("ModifierAtMostNChoices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Composition entre {0} et {1}.
        /// </summary>
        internal static string ModifierBetweenNAndMChoices {
            get {
                return ResourceManager.GetString("ModifierBetweenNAndMChoices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Composition choisissez {0}.
        /// </summary>
        internal static string ModifierChooseExactlyN {
            get {
                return ResourceManager.GetString("ModifierChooseExactlyN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Supplément au-delà de {0}.
        /// </summary>
        internal static string ModifierExtraBeyond {
            get {
                return ResourceManager.GetString("ModifierExtraBeyond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choix libre.
        /// </summary>
        internal static string ModifierFreeSelection {
            get {
                return ResourceManager.GetString("ModifierFreeSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Composition {0}{1} inclus + {2}{3} supplémentaires.
        /// </summary>
        internal static string ModifierIncludedPlusExtra {
            get {
                return ResourceManager.GetString("ModifierIncludedPlusExtra", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Composition jusqu&apos;à {0} fois le même choix.
        /// </summary>
        internal static string ModifierMaxTimesPerOption {
            get {
                return ResourceManager.GetString("ModifierMaxTimesPerOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Composition optionnel au plus {0}.
        /// </summary>
        internal static string ModifierOptionalAtMostOne {
            get {
                return ResourceManager.GetString("ModifierOptionalAtMostOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Composition obligatoire.
        /// </summary>
        internal static string ModifierRequiredChoice {
            get {
                return ResourceManager.GetString("ModifierRequiredChoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mes offres.
        /// </summary>
        internal static string MyOffers {
            get {
                return ResourceManager.GetString("MyOffers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Code NAF : {0}.
        /// </summary>
        internal static string NafCodeFormat {
            get {
                return ResourceManager.GetString("NafCodeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun.
        /// </summary>
        internal static string NoFilterLabel {
            get {
                return ResourceManager.GetString("NoFilterLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucune offre disponible.
        /// </summary>
        internal static string NoOffersAvailable {
            get {
                return ResourceManager.GetString("NoOffersAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélectionnez un produit à offrir.
        /// </summary>
        internal static string NoProductAvailableForOffer {
            get {
                return ResourceManager.GetString("NoProductAvailableForOffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cette offre (étape {0}) est déjà appliquée — utilisez la prochaine étape.
        /// </summary>
        internal static string OfferAlreadyApplied {
            get {
                return ResourceManager.GetString("OfferAlreadyApplied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à -{0} fixes.
        /// </summary>
        internal static string OfferBadgeFlat {
            get {
                return ResourceManager.GetString("OfferBadgeFlat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à -{0}%.
        /// </summary>
        internal static string OfferBadgePercentage {
            get {
                return ResourceManager.GetString("OfferBadgePercentage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Offert.
        /// </summary>
        internal static string OfferBadgeProduct {
            get {
                return ResourceManager.GetString("OfferBadgeProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Produit offert — {0}.
        /// </summary>
        internal static string OfferedProductLabel {
            get {
                return ResourceManager.GetString("OfferedProductLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisir un produit offert.
        /// </summary>
        internal static string OfferProductPickerTitle {
            get {
                return ResourceManager.GetString("OfferProductPickerTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rupture.
        /// </summary>
        internal static string OutOfStockSuffix {
            get {
                return ResourceManager.GetString("OutOfStockSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun client trouvé avec ce numéro de téléphone.
        /// </summary>
        internal static string PhoneCustomerNotFound {
            get {
                return ResourceManager.GetString("PhoneCustomerNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez saisir un numéro de téléphone.
        /// </summary>
        internal static string PhoneEmpty {
            get {
                return ResourceManager.GetString("PhoneEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléphone : {0}.
        /// </summary>
        internal static string PhoneFormat {
            get {
                return ResourceManager.GetString("PhoneFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entrez votre numéro de téléphone au clavier (touches +_#/-), Entrée pour valider, C pour effacer.
        /// </summary>
        internal static string PhoneHint {
            get {
                return ResourceManager.GetString("PhoneHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Points disponibles.
        /// </summary>
        internal static string PointsAvailableLabel {
            get {
                return ResourceManager.GetString("PointsAvailableLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0} pts pour la prochaine offre.
        /// </summary>
        internal static string PointsToNextOffer {
            get {
                return ResourceManager.GetString("PointsToNextOffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à « {0} » ajouté au panier.
        /// </summary>
        internal static string ProductAddedToast {
            get {
                return ResourceManager.GetString("ProductAddedToast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun client trouvé avec le QR Code {0}.
        /// </summary>
        internal static string QrCustomerNotFound {
            get {
                return ResourceManager.GetString("QrCustomerNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Recherche des infos du client…
        /// </summary>
        internal static string QrLookupBusy {
            get {
                return ResourceManager.GetString("QrLookupBusy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouvrez l&apos;application sur votre téléphone et scannez la QR Code avec la caméra pour vous connecter..
        /// </summary>
        internal static string QrScannerHint {
            get {
                return ResourceManager.GetString("QrScannerHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à RCS : {0}.
        /// </summary>
        internal static string RcsFormat {
            get {
                return ResourceManager.GetString("RcsFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre ticket.
        /// </summary>
        internal static string ReceiptOverlayTitle {
            get {
                return ResourceManager.GetString("ReceiptOverlayTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ticket de commande.
        /// </summary>
        internal static string PrintChoiceOrder {
            get {
                return ResourceManager.GetString("PrintChoiceOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ticket de banque (paiement).
        /// </summary>
        internal static string PrintChoiceBank {
            get {
                return ResourceManager.GetString("PrintChoiceBank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tous.
        /// </summary>
        internal static string PrintChoiceAll {
            get {
                return ResourceManager.GetString("PrintChoiceAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisir lequel (0 / 1 / A).
        /// </summary>
        internal static string PrintChoiceSome {
            get {
                return ResourceManager.GetString("PrintChoiceSome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun.
        /// </summary>
        internal static string PrintChoiceNone {
            get {
                return ResourceManager.GetString("PrintChoiceNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utiliser mes points.
        /// </summary>
        internal static string RedeemButtonLabel {
            get {
                return ResourceManager.GetString("RedeemButtonLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la recherche.
        /// </summary>
        internal static string SearchError {
            get {
                return ResourceManager.GetString("SearchError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisir tout.
        /// </summary>
        internal static string SelectAllLabel {
            get {
                return ResourceManager.GetString("SelectAllLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Composition.
        /// </summary>
        internal static string SetSummaryTitle {
            get {
                return ResourceManager.GetString("SetSummaryTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Capital social : {0}.
        /// </summary>
        internal static string ShareCapitalFormat {
            get {
                return ResourceManager.GetString("ShareCapitalFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SIRET : {0}.
        /// </summary>
        internal static string SiretFormat {
            get {
                return ResourceManager.GetString("SiretFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Espace.
        /// </summary>
        internal static string SpaceKey {
            get {
                return ResourceManager.GetString("SpaceKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Étape {0}/{1}.
        /// </summary>
        internal static string StepLabel {
            get {
                return ResourceManager.GetString("StepLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de vérifier le stock pour le moment. Réessayez plus tard.
        /// </summary>
        internal static string StockCheckError {
            get {
                return ResourceManager.GetString("StockCheckError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à (dans le panier {0}).
        /// </summary>
        internal static string StockOrderedSuffix {
            get {
                return ResourceManager.GetString("StockOrderedSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récapitulatif.
        /// </summary>
        internal static string SummaryLabel {
            get {
                return ResourceManager.GetString("SummaryLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom associé au repère de table.
        /// </summary>
        internal static string TableMarkerNameTitle {
            get {
                return ResourceManager.GetString("TableMarkerNameTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Avertissement étiquettes.
        /// </summary>
        internal static string TagFilterOverlayMessage {
            get {
                return ResourceManager.GetString("TagFilterOverlayMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Demandez les informations affichées à notre équipe pour composer en toute sécurité.
        /// </summary>
        internal static string TagFilterOverlayTitle {
            get {
                return ResourceManager.GetString("TagFilterOverlayTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Étiquettes.
        /// </summary>
        internal static string TagsFilterLabel {
            get {
                return ResourceManager.GetString("TagsFilterLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Étiquettes ({0}).
        /// </summary>
        internal static string TagsFilterLabelWithCount {
            get {
                return ResourceManager.GetString("TagsFilterLabelWithCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une transaction est déjà en cours. Veuillez patienter.
        /// </summary>
        internal static string TransactionInProgress {
            get {
                return ResourceManager.GetString("TransactionInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisissez jusqu&apos;à {0} items.
        /// </summary>
        internal static string UpToNItems {
            get {
                return ResourceManager.GetString("UpToNItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Valable.
        /// </summary>
        internal static string ValidLabel {
            get {
                return ResourceManager.GetString("ValidLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à N° TVA intracommunautaire : {0}.
        /// </summary>
        internal static string VatFormat {
            get {
                return ResourceManager.GetString("VatFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vérification de votre commande en cours. Patientez un instant.
        /// </summary>
        internal static string VerifyingOrderBusy {
            get {
                return ResourceManager.GetString("VerifyingOrderBusy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bon retour,.
        /// </summary>
        internal static string WelcomeBackGreeting {
            get {
                return ResourceManager.GetString("WelcomeBackGreeting", resourceCulture);
            }
        }
    }
}
