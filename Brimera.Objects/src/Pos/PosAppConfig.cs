/*
 * Holds the app-section settings of the POS config as data-contract properties: order modes,
 * payment switches, upsell and translation flags, the inactivity dialog, keyboard names, the
 * default kiosk layout, and the CGVText and legal-notice texts. CreateDefault builds an instance
 * through the plain constructor, whose field initializers set the first values, and then runs
 * SetDefaultValues over them. OverrideWith copies most settings from another instance onto this
 * one through the same setters. Each setter stores the value and calls NotifyPropertyChanged only
 * when the new value differs from the stored one, so assigning an equal value is silent.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;
using Brimera.Objects.Promotions;
using Brimera.Objects.Kiosk;

namespace Brimera.Objects.Pos;

[DataContract]
public class PosAppConfig : PosConfigBase
{
    /// <summary>
    /// These six backing fields start false, the same values SetDefaultValues gives their
    /// properties, so CreateDefault leaves them unchanged.
    /// </summary>
    private bool _IsEatInAskTableMarker = false;
    private bool _IsTakeAwayAskTableMarker = false;
    private bool _WebPeltarixEnabled = false;
    private bool _IsTranslationEnabled = false;
    private bool _IsCheckoutUpsellEnabled = false;
    private bool _IsItemUpsellEnabled = false;

    /// <summary>
    /// Overrides the PosConfigBase member so this type reports the App section, whatever the
    /// instance data.
    /// </summary>
    public override EPosSection PosSection => EPosSection.App;

    /// <summary>
    /// Each call returns a new instance, so a caller can change it without affecting other configs.
    /// </summary>
    public static PosAppConfig CreateDefault()
    {
        PosAppConfig config = new PosAppConfig();
        // On a fresh instance only DefaultAppearanceMode ends up different (Layout2 from its
        // initializer, Layout1 after this call), so it is the only property of a new default
        // config that raises a change notification here.
        config.SetDefaultValues();
        return config;
    }

    #region Properties
    /// <summary>
    /// SetDefaultValues does not touch IsPosPaymentActive, IsPeltarixPaymentActive,
    /// EatInKeyboardName or TakeAwayKeyboardName, so these initializer values are the defaults
    /// CreateDefault returns for them.
    /// </summary>
    private bool _IsTakeAwayActive = true;
    private bool _IsEatInActive = true;
    private bool _IsPosPaymentActive = true;
    private bool _IsPeltarixPaymentActive = true;
    private bool _AppPeltarixEnabled = true;
    private bool _IsInactivityDialogEnabled = true;
    private string _CheckoutUpSellProductPageName = string.Empty;
    private string _EatInKeyboardName = string.Empty;
    private string _TakeAwayKeyboardName = string.Empty;
    /// <summary>
    /// A config made with the plain constructor keeps Layout2, while CreateDefault switches it to
    /// Layout1.
    /// </summary>
    private EKioskAppearanceMode _DefaultAppearanceMode = EKioskAppearanceMode.Layout2;
    /// <summary>
    /// CreateDefaultCGVText returns the same literal on every call, so every instance starts with
    /// equal text, and the later reassignment in SetDefaultValues compares equal and stores
    /// nothing.
    /// </summary>
    private string _CGVText = CreateDefaultCGVText();
    /// <summary>
    /// This value and the next one are repeated as literals in SetDefaultValues; change both places
    /// together or instances made with the plain constructor and with CreateDefault will disagree.
    /// </summary>
    private string _LegalNoticeDirectorName = "Le gérant";
    private string _OriginMeet = "Bovines : France, Porcins : France, Volailles : France";

    #endregion

    #region Ctor
    /// <summary>
    /// Leaves every setting at its field initializer; use CreateDefault to get the values of
    /// SetDefaultValues.
    /// </summary>
    public PosAppConfig() { }
    #endregion

    /// <summary>
    /// Private and called only from CreateDefault in this type. It assigns through the public
    /// setters, not the fields, so listeners get a notification for each value that actually
    /// changes.
    /// </summary>
    private void SetDefaultValues()
    {
        WebPeltarixEnabled = false;
        AppPeltarixEnabled = true;
        IsTranslationEnabled = false;
        IsTakeAwayActive = true;
        IsEatInActive = true;
        IsInactivityDialogEnabled = true;
        IsCheckoutUpsellEnabled = false;
        IsItemUpsellEnabled = false;
        CheckoutUpSellProductPageName = string.Empty;
        DefaultAppearanceMode = EKioskAppearanceMode.Layout1;
        IsEatInAskTableMarker = false;
        IsTakeAwayAskTableMarker = false;
        CGVText = CreateDefaultCGVText();
        OriginMeet = "Bovines : France, Porcins : France, Volailles : France";
        LegalNoticeDirectorName = "Le gérant";
    }

    /// <summary>
    /// Every setting is copied except AppPeltarixEnabled and OriginMeet, which keep their current
    /// values. A null source leaves the object unchanged. String values are assigned by reference.
    /// </summary>
    public void OverrideWith(PosAppConfig PeltarixAppConfig)
    {
        if (PeltarixAppConfig == null)
            return;

        // Assignments go through the setters, so only settings whose value differs from the source
        // raise a change notification, one per property, in this order.
        IsTakeAwayActive = PeltarixAppConfig.IsTakeAwayActive;
        IsEatInActive = PeltarixAppConfig.IsEatInActive;
        IsTranslationEnabled = PeltarixAppConfig.IsTranslationEnabled;
        IsInactivityDialogEnabled = PeltarixAppConfig.IsInactivityDialogEnabled;
        WebPeltarixEnabled = PeltarixAppConfig.WebPeltarixEnabled;
        IsPosPaymentActive = PeltarixAppConfig.IsPosPaymentActive;
        IsPeltarixPaymentActive = PeltarixAppConfig.IsPeltarixPaymentActive;
        IsCheckoutUpsellEnabled = PeltarixAppConfig.IsCheckoutUpsellEnabled;
        IsItemUpsellEnabled = PeltarixAppConfig.IsItemUpsellEnabled;
        CheckoutUpSellProductPageName = PeltarixAppConfig.CheckoutUpSellProductPageName;
        EatInKeyboardName = PeltarixAppConfig.EatInKeyboardName;
        TakeAwayKeyboardName = PeltarixAppConfig.TakeAwayKeyboardName;
        DefaultAppearanceMode = PeltarixAppConfig.DefaultAppearanceMode;
        IsEatInAskTableMarker = PeltarixAppConfig.IsEatInAskTableMarker;
        IsTakeAwayAskTableMarker = PeltarixAppConfig.IsTakeAwayAskTableMarker;
        CGVText = PeltarixAppConfig.CGVText;
        LegalNoticeDirectorName = PeltarixAppConfig.LegalNoticeDirectorName;
    }
    #region Properties

    /// <summary>
    /// Every property below follows one pattern: serialized as a DataMember, the setter compares
    /// with !=, stores, then notifies with nameof of the property. For the string properties !=
    /// compares text by value, so an equal string from another instance raises nothing; null is
    /// accepted and stored like any other value.
    /// </summary>
    [DataMember]
    public bool IsEatInAskTableMarker
    {
        get => _IsEatInAskTableMarker;
        set { if (_IsEatInAskTableMarker != value) { _IsEatInAskTableMarker = value; NotifyPropertyChanged(nameof(IsEatInAskTableMarker)); } }
    }

    [DataMember]
    public bool IsTakeAwayAskTableMarker
    {
        get => _IsTakeAwayAskTableMarker;
        set { if (_IsTakeAwayAskTableMarker != value) { _IsTakeAwayAskTableMarker = value; NotifyPropertyChanged(nameof(IsTakeAwayAskTableMarker)); } }
    }
    [DataMember]
    public bool IsTakeAwayActive
    {
        get => _IsTakeAwayActive;
        set { if (_IsTakeAwayActive != value) { _IsTakeAwayActive = value; NotifyPropertyChanged(nameof(IsTakeAwayActive)); } }
    }
    [DataMember]
    public bool IsEatInActive
    {
        get => _IsEatInActive;
        set { if (_IsEatInActive != value) { _IsEatInActive = value; NotifyPropertyChanged(nameof(IsEatInActive)); } }
    }
    [DataMember]
    public bool IsPosPaymentActive
    {
        get => _IsPosPaymentActive;
        set { if (_IsPosPaymentActive != value) { _IsPosPaymentActive = value; NotifyPropertyChanged(nameof(IsPosPaymentActive)); } }
    }
    [DataMember]
    public bool IsPeltarixPaymentActive
    {
        get => _IsPeltarixPaymentActive;
        set { if (_IsPeltarixPaymentActive != value) { _IsPeltarixPaymentActive = value; NotifyPropertyChanged(nameof(IsPeltarixPaymentActive)); } }
    }
    [DataMember]
    public bool WebPeltarixEnabled
    {
        get => _WebPeltarixEnabled;
        set { if (_WebPeltarixEnabled != value) { _WebPeltarixEnabled = value; NotifyPropertyChanged(nameof(WebPeltarixEnabled)); } }
    }
    [DataMember]
    public bool AppPeltarixEnabled
    {
        get => _AppPeltarixEnabled;
        set { if (_AppPeltarixEnabled != value) { _AppPeltarixEnabled = value; NotifyPropertyChanged(nameof(AppPeltarixEnabled)); } }
    }
    [DataMember]
    public bool IsTranslationEnabled
    {
        get => _IsTranslationEnabled;
        set { if (_IsTranslationEnabled != value) { _IsTranslationEnabled = value; NotifyPropertyChanged(nameof(IsTranslationEnabled)); } }
    }
    [DataMember]
    public bool IsInactivityDialogEnabled
    {
        get => _IsInactivityDialogEnabled;
        set { if (_IsInactivityDialogEnabled != value) { _IsInactivityDialogEnabled = value; NotifyPropertyChanged(nameof(IsInactivityDialogEnabled)); } }
    }

    [DataMember]
    public bool IsCheckoutUpsellEnabled
    {
        get => _IsCheckoutUpsellEnabled;
        set { if (_IsCheckoutUpsellEnabled != value) { _IsCheckoutUpsellEnabled = value; NotifyPropertyChanged(nameof(IsCheckoutUpsellEnabled)); } }
    }
    [DataMember]
    public string CheckoutUpSellProductPageName
    {
        get => _CheckoutUpSellProductPageName;
        set { if (_CheckoutUpSellProductPageName != value) { _CheckoutUpSellProductPageName = value; NotifyPropertyChanged(nameof(CheckoutUpSellProductPageName)); } }
    }
    [DataMember]
    public bool IsItemUpsellEnabled
    {
        get => _IsItemUpsellEnabled;
        set { if (_IsItemUpsellEnabled != value) { _IsItemUpsellEnabled = value; NotifyPropertyChanged(nameof(IsItemUpsellEnabled)); } }
    }

    [DataMember]
    public string EatInKeyboardName
    {
        get => _EatInKeyboardName;
        set { if (_EatInKeyboardName != value) { _EatInKeyboardName = value; NotifyPropertyChanged(nameof(EatInKeyboardName)); } }
    }

    [DataMember]
    public string TakeAwayKeyboardName
    {
        get => _TakeAwayKeyboardName;
        set { if (_TakeAwayKeyboardName != value) { _TakeAwayKeyboardName = value; NotifyPropertyChanged(nameof(TakeAwayKeyboardName)); } }
    }

    [DataMember]
    public EKioskAppearanceMode DefaultAppearanceMode
    {
        get => _DefaultAppearanceMode;
        // An enum compares by its underlying value, so reassigning the current layout does not
        // notify.
        set { if (_DefaultAppearanceMode != value) { _DefaultAppearanceMode = value; NotifyPropertyChanged(nameof(DefaultAppearanceMode)); } }
    }

    [DataMember]
    public string CGVText
    {
        get => _CGVText;
        set { if (_CGVText != value) { _CGVText = value; NotifyPropertyChanged(nameof(CGVText)); } }
    }
    [DataMember]
    public string LegalNoticeDirectorName
    {
        get => _LegalNoticeDirectorName;
        set { if (_LegalNoticeDirectorName != value) { _LegalNoticeDirectorName = value; NotifyPropertyChanged(nameof(LegalNoticeDirectorName)); } }
    }
    [DataMember]
    public string OriginMeet
    {
        get => _OriginMeet;
        set { if (_OriginMeet != value) { _OriginMeet = value; NotifyPropertyChanged(nameof(OriginMeet)); } }
    }

    #endregion

    /// <summary>
    /// Builds the default CGVText used by the field initializer and by SetDefaultValues.
    /// </summary>
    private static string CreateDefaultCGVText()
    {
        // In a raw string literal the indentation of the closing quotes is removed from every
        // line, so the text starts at the left margin, blank lines stay as paragraph breaks, and
        // lines indented deeper than the rest keep their extra spaces.
        return
            """
            Article 1 – Objet
            Les présentes conditions générales régissent les ventes réalisées via la borne de commande mise à disposition des clients.

            Article 2 – Produits et services
            Les caractéristiques essentielles des produits proposés sont présentées sur les écrans de la borne avant validation de la commande.

            Article 3 – Prix
            Les prix sont indiqués en euros(€) toutes taxes comprises(TTC).
            Le prix total est affiché avant validation définitive de la commande.

            Article 4 – Commande
            Avant validation, le client peut:
            • Vérifier le détail de sa commande
            • Modifier les quantités
            • Corriger toute erreur éventuelle

            La validation de la commande emporte acceptation du prix et des présentes conditions.

            Article 5 – Paiement
            Le paiement est exigible immédiatement lors de la commande.
            Moyens de paiement acceptés :
            • Cartes bancaires
            • Paiement sans contact
            • Au comptoir

            Article 6 – Exécution de la commande
            • La commande est préparée après validation du paiement.
            • Les délais indiqués sont fournis à titre estimatif lorsqu'ils sont affichés.

            Article 7 – Réclamations
            Toute réclamation peut être adressée à:
                        [Email ou adresse du service client]

                        Le client est invité à signaler toute anomalie dans les meilleurs délais.

            Article 8 – Responsabilité
            La société ne saurait être tenue responsable en cas :
            • De force majeure
            • De panne indépendante de sa volonté
            • D'utilisation anormale de la borne par l'utilisateur

            Article 9 – Médiation de la consommation
            En cas de litige non résolu avec le service client, le consommateur peut saisir gratuitement le médiateur de la consommation compétent, ci-dessous la liste de médiateur de la consommation référencés :
            https://www.economie.gouv.fr/files/files/directions_services/mediation-conso/Liste_par_secteurs_d_activit%C3%A9__M%C3%A9diateurs_conso.pdf?v=1766050532

            Article 10 – Droit applicable
            • Les présentes conditions sont soumises au droit français.
            • Tout litige relève des juridictions françaises compétentes.
            """;
    }
}
