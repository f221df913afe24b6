/*
 * Holds the app-section kiosk settings as one serializable object. These cover order-mode
 * switches, payment and upsell flags, product filters, the default appearance, and per-language
 * CGV and OriginMeet texts. Each property is a [DataMember] backed by a private field, and its
 * setter writes and calls NotifyPropertyChanged only when the new value differs from the stored
 * one. Field initializers give a plain new instance one set of values. CreateDefault then runs
 * SetDefaultValues, which also fills the English, Spanish and German texts and sets Layout1.
 * OverrideWith copies every settable property declared here from another instance, so
 * notifications fire only for values that actually differ.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk;

/// <summary>
/// Marked [DataContract], so a serializer that honours these attributes takes only the members
/// tagged [DataMember]; in this class those are the settable properties below.
/// </summary>
[DataContract]
public class KioskAppConfig : KioskConfigBase
{
    /// <summary>
    /// Backing fields. In the shown code, each one is read and written only through its property,
    /// so every write passes the change check. Fields without an initializer start at false, or at
    /// the enum default for _DefaultAppearanceMode.
    /// </summary>
    private bool _IsEatInAskTableMarker;
    private bool _IsTakeAwayAskTableMarker;
    private bool _IsEatInAskCustomerName;
    private bool _IsTakeAwayAskCustomerName;
    private bool _IsOrderModeSelectionSkipped;
    /// <summary>
    /// These four start true in a freshly constructed instance, before SetDefaultValues or
    /// OverrideWith run.
    /// </summary>
    bool _IsTakeAwayActive = true;
    bool _IsEatInActive = true;
    bool _IsPosPaymentActive = true;
    bool _IsKioskPaymentActive = true;
    bool _IsLoyaltyActive;
    bool _IsQrScanCompatible = true;
    bool _WebKioskEnabled;
    bool _AppKioskEnabled = true;
    bool _IsTranslationEnabled;
    bool _IsInactivityDialogEnabled = true;
    bool _IsCheckoutUpsellEnabled;
    /// <summary>
    /// String settings start empty rather than null, so readers of a new instance get an empty
    /// string; the setters still accept null and store it.
    /// </summary>
    string _CheckoutUpSellProductPageName = string.Empty;
    bool _IsItemUpsellEnabled;
    string _EatInKeyboardName = string.Empty;
    string _TakeAwayKeyboardName = string.Empty;
    bool _IsFilterActive;
    bool _IsTagFilterActive;
    string _FilterTagCodes = string.Empty;
    /// <summary>
    /// No initializer, so a plain new instance holds the enum's default value; only
    /// SetDefaultValues puts Layout1 here.
    /// </summary>
    EKioskAppearanceMode _DefaultAppearanceMode;
    /// <summary>
    /// The French text comes from calling the static CreateDefaultCGVText during field
    /// initialization, so even new KioskAppConfig() carries it. The three translations below stay
    /// empty until SetDefaultValues or an assignment fills them.
    /// </summary>
    string _CGVText = CreateDefaultCGVText();
    string _CGVTextEN = string.Empty;
    string _CGVTextES = string.Empty;

    string _CGVTextDE = string.Empty;
    /// <summary>
    /// Same literal that SetDefaultValues writes back, so both construction paths agree on this
    /// value.
    /// </summary>
    string _LegalNoticeDirectorName = "Le gérant";
    /// <summary>
    /// The French origin text matches SetDefaultValues, while its EN, ES and DE siblings start
    /// empty here. Example: new KioskAppConfig().OriginMeetEN is empty, but
    /// CreateDefault().OriginMeetEN is "Beef: France, Pork: France, Poultry: France".
    /// </summary>
    string _OriginMeet = "Bovines : France, Porcins : France, Volailles : France";
    string _OriginMeetEN = string.Empty;

    string _OriginMeetES = string.Empty;

    string _OriginMeetDE = string.Empty;

    /// <summary>
    /// Fixed to EKioskSection.App for every instance. It has no setter or backing field, is not
    /// copied by OverrideWith and does not depend on any setting here.
    /// </summary>
    public override EKioskSection KioskSection { get { return EKioskSection.App; } }

    /// <summary>
    /// Leaves every field at its initializer value. Callers that want the full default set,
    /// including translated texts and Layout1, go through CreateDefault instead.
    /// </summary>
    public KioskAppConfig()
    {
    }

    /// <summary>
    /// Builds an instance through the constructor, then overwrites it with SetDefaultValues. Any
    /// notifications raised by that step happen before a caller holds a reference, so callers first
    /// see the finished state.
    /// </summary>
    public static KioskAppConfig CreateDefault()
    {
        KioskAppConfig kioskAppConfig = new();
        kioskAppConfig.SetDefaultValues();
        return kioskAppConfig;
    }

    /// <summary>
    /// Assigns through the properties rather than the fields. Each value that differs from its
    /// field initializer raises a change notification, such as CGVTextEN going from empty to the
    /// English text. IsPosPaymentActive, IsKioskPaymentActive, EatInKeyboardName and
    /// TakeAwayKeyboardName are not assigned here and keep their initializer values: true, true,
    /// empty and empty.
    /// </summary>
    private void SetDefaultValues()
    {
        WebKioskEnabled = false;
        AppKioskEnabled = true;
        IsTranslationEnabled = false;
        IsTakeAwayActive = true;
        IsEatInActive = true;
        IsLoyaltyActive = false;
        IsQrScanCompatible = true;
        IsInactivityDialogEnabled = true;
        /**** Upsell ****/
        IsCheckoutUpsellEnabled = false;
        IsItemUpsellEnabled = false;
        /**** Filter ****/
        IsFilterActive = false;
        IsTagFilterActive = false;
        FilterTagCodes = string.Empty;
        CheckoutUpSellProductPageName = string.Empty;
        DefaultAppearanceMode = EKioskAppearanceMode.Layout1;
        IsEatInAskTableMarker = false;
        IsTakeAwayAskTableMarker = false;
        IsEatInAskCustomerName = false;
        IsTakeAwayAskCustomerName = false;
        IsOrderModeSelectionSkipped = false;
        // Rebuilt even though the field initializer already called the same builder. The strings
        // are equal, so the setter's inequality check raises no notification for this line.
        CGVText = CreateDefaultCGVText();
        CGVTextEN = CreateDefaultCGVTextEN();
        CGVTextES = CreateDefaultCGVTextES();
        CGVTextDE = CreateDefaultCGVTextDE();
        // The French origin text matches the field initializer; the three translations are only
        // set here.
        OriginMeet = "Bovines : France, Porcins : France, Volailles : France";
        OriginMeetEN = "Beef: France, Pork: France, Poultry: France";
        OriginMeetES = "Vacuno: Francia, Porcino: Francia, Aves: Francia";
        OriginMeetDE = "Rind: Frankreich, Schwein: Frankreich, Geflügel: Frankreich";
        LegalNoticeDirectorName = "Le gérant";
    }

    /// <summary>
    /// Copies another instance's settings onto this one property by property, so this object keeps
    /// its identity and anything already listening to it. A null argument leaves this instance
    /// untouched.
    /// </summary>
    public void OverrideWith(KioskAppConfig kioskAppConfig)
    {
        if (kioskAppConfig == null)
        {
            return;
        }
        // Each assignment goes through a setter, so a source value equal to the current one raises
        // nothing; copying an identical config produces no notifications. Unlike SetDefaultValues,
        // this list includes the payment flags and keyboard names. Base-class members are not
        // touched, and strings, including null, are copied as given.
        IsTakeAwayActive = kioskAppConfig.IsTakeAwayActive;
        IsEatInActive = kioskAppConfig.IsEatInActive;
        IsLoyaltyActive = kioskAppConfig.IsLoyaltyActive;
        IsQrScanCompatible = kioskAppConfig.IsQrScanCompatible;
        IsTranslationEnabled = kioskAppConfig.IsTranslationEnabled;
        IsInactivityDialogEnabled = kioskAppConfig.IsInactivityDialogEnabled;
        WebKioskEnabled = kioskAppConfig.WebKioskEnabled;
        AppKioskEnabled = kioskAppConfig.AppKioskEnabled;
        IsPosPaymentActive = kioskAppConfig.IsPosPaymentActive;
        IsKioskPaymentActive = kioskAppConfig.IsKioskPaymentActive;
        IsCheckoutUpsellEnabled = kioskAppConfig.IsCheckoutUpsellEnabled;
        IsItemUpsellEnabled = kioskAppConfig.IsItemUpsellEnabled;
        CheckoutUpSellProductPageName = kioskAppConfig.CheckoutUpSellProductPageName;
        EatInKeyboardName = kioskAppConfig.EatInKeyboardName;
        TakeAwayKeyboardName = kioskAppConfig.TakeAwayKeyboardName;
        IsFilterActive = kioskAppConfig.IsFilterActive;
        IsTagFilterActive = kioskAppConfig.IsTagFilterActive;
        FilterTagCodes = kioskAppConfig.FilterTagCodes;
        DefaultAppearanceMode = kioskAppConfig.DefaultAppearanceMode;
        IsEatInAskTableMarker = kioskAppConfig.IsEatInAskTableMarker;
        IsTakeAwayAskTableMarker = kioskAppConfig.IsTakeAwayAskTableMarker;
        IsEatInAskCustomerName = kioskAppConfig.IsEatInAskCustomerName;
        IsTakeAwayAskCustomerName = kioskAppConfig.IsTakeAwayAskCustomerName;
        IsOrderModeSelectionSkipped = kioskAppConfig.IsOrderModeSelectionSkipped;
        CGVText = kioskAppConfig.CGVText;
        CGVTextEN = kioskAppConfig.CGVTextEN;
        CGVTextES = kioskAppConfig.CGVTextES;
        CGVTextDE = kioskAppConfig.CGVTextDE;
        OriginMeet = kioskAppConfig.OriginMeet;
        OriginMeetEN = kioskAppConfig.OriginMeetEN;
        OriginMeetES = kioskAppConfig.OriginMeetES;
        OriginMeetDE = kioskAppConfig.OriginMeetDE;
        LegalNoticeDirectorName = kioskAppConfig.LegalNoticeDirectorName;
        
    }

    #region IsEatInAskTableMarker

    /// <summary>
    /// Shared by every property below: the getter returns the field, and the setter writes and
    /// notifies only on an actual change. This flag is false both from its field and after
    /// SetDefaultValues.
    /// </summary>
    [DataMember]
    public bool IsEatInAskTableMarker
    {
        get => _IsEatInAskTableMarker;
        set
        {
            if (_IsEatInAskTableMarker != value)
            {
                _IsEatInAskTableMarker = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsTakeAwayAskTableMarker

    /// <summary>
    /// Take-away counterpart of the flag above, false on both construction paths.
    /// </summary>
    [DataMember]
    public bool IsTakeAwayAskTableMarker
    {
        get => _IsTakeAwayAskTableMarker;
        set
        {
            if (_IsTakeAwayAskTableMarker != value)
            {
                _IsTakeAwayAskTableMarker = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsEatInAskCustomerName

    /// <summary>
    /// False on both construction paths. Nothing in this class checks it against IsEatInActive.
    /// </summary>
    [DataMember]
    public bool IsEatInAskCustomerName
    {
        get => _IsEatInAskCustomerName;
        set
        {
            if (_IsEatInAskCustomerName != value)
            {
                _IsEatInAskCustomerName = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsTakeAwayAskCustomerName

    /// <summary>
    /// False by default. Like the other ask flags, it is stored as given with no cross-check
    /// against the active order modes.
    /// </summary>
    [DataMember]
    public bool IsTakeAwayAskCustomerName
    {
        get => _IsTakeAwayAskCustomerName;
        set
        {
            if (_IsTakeAwayAskCustomerName != value)
            {
                _IsTakeAwayAskCustomerName = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsOrderModeSelectionSkipped

    /// <summary>
    /// False on both construction paths.
    /// </summary>
    [DataMember]
    public bool IsOrderModeSelectionSkipped
    {
        get => _IsOrderModeSelectionSkipped;
        set
        {
            if (_IsOrderModeSelectionSkipped != value)
            {
                _IsOrderModeSelectionSkipped = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsTakeAwayActive

    /// <summary>
    /// True from the initializer and again in SetDefaultValues. Setting both this and IsEatInActive
    /// to false is accepted, since no check in this class prevents it.
    /// </summary>
    [DataMember]
    public bool IsTakeAwayActive
    {
        get => _IsTakeAwayActive;
        set
        {
            if (_IsTakeAwayActive != value)
            {
                _IsTakeAwayActive = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsEatInActive

    /// <summary>
    /// True on both construction paths.
    /// </summary>
    [DataMember]
    public bool IsEatInActive
    {
        get => _IsEatInActive;
        set
        {
            if (_IsEatInActive != value)
            {
                _IsEatInActive = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsPosPaymentActive

    /// <summary>
    /// True from its initializer only, because SetDefaultValues does not assign it; OverrideWith is
    /// the one method here that copies it.
    /// </summary>
    [DataMember]
    public bool IsPosPaymentActive
    {
        get => _IsPosPaymentActive;
        set
        {
            if (_IsPosPaymentActive != value)
            {
                _IsPosPaymentActive = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsKioskPaymentActive

    /// <summary>
    /// Same as IsPosPaymentActive: starts true from the initializer, is untouched by
    /// SetDefaultValues and is copied by OverrideWith.
    /// </summary>
    [DataMember]
    public bool IsKioskPaymentActive
    {
        get => _IsKioskPaymentActive;
        set
        {
            if (_IsKioskPaymentActive != value)
            {
                _IsKioskPaymentActive = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsLoyaltyActive

    /// <summary>
    /// False on both construction paths.
    /// </summary>
    [DataMember]
    public bool IsLoyaltyActive
    {
        get => _IsLoyaltyActive;
        set
        {
            if (_IsLoyaltyActive != value)
            {
                _IsLoyaltyActive = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsQrScanCompatible

    /// <summary>
    /// True on both construction paths.
    /// </summary>
    [DataMember]
    public bool IsQrScanCompatible
    {
        get => _IsQrScanCompatible;
        set
        {
            if (_IsQrScanCompatible != value)
            {
                _IsQrScanCompatible = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region WebKioskEnabled

    /// <summary>
    /// False by default while AppKioskEnabled below is true. The two are stored independently and
    /// may both be true or both be false.
    /// </summary>
    [DataMember]
    public bool WebKioskEnabled
    {
        get => _WebKioskEnabled;
        set
        {
            if (_WebKioskEnabled != value)
            {
                _WebKioskEnabled = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region AppKioskEnabled

    [DataMember]
    public bool AppKioskEnabled
    {
        get => _AppKioskEnabled;
        set
        {
            if (_AppKioskEnabled != value)
            {
                _AppKioskEnabled = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsTranslationEnabled

    /// <summary>
    /// False on both construction paths. This class stores the translated CGV and OriginMeet texts
    /// regardless of this flag.
    /// </summary>
    [DataMember]
    public bool IsTranslationEnabled
    {
        get => _IsTranslationEnabled;
        set
        {
            if (_IsTranslationEnabled != value)
            {
                _IsTranslationEnabled = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsInactivityDialogEnabled

    /// <summary>
    /// True on both construction paths.
    /// </summary>
    [DataMember]
    public bool IsInactivityDialogEnabled
    {
        get => _IsInactivityDialogEnabled;
        set
        {
            if (_IsInactivityDialogEnabled != value)
            {
                _IsInactivityDialogEnabled = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion
    #region Upsell

    #region IsCheckoutUpsellEnabled

    /// <summary>
    /// False on both construction paths. The page name below is kept even while this flag is false.
    /// </summary>
    [DataMember]
    public bool IsCheckoutUpsellEnabled
    {
        get => _IsCheckoutUpsellEnabled;
        set
        {
            if (_IsCheckoutUpsellEnabled != value)
            {
                _IsCheckoutUpsellEnabled = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region CheckoutUpSellProductPageName

    /// <summary>
    /// Empty on both construction paths. The != check on strings compares by value, so reassigning
    /// an equal string raises no notification, while null and empty count as different.
    /// </summary>
    [DataMember]
    public string CheckoutUpSellProductPageName
    {
        get => _CheckoutUpSellProductPageName;
        set
        {
            if (_CheckoutUpSellProductPageName != value)
            {
                _CheckoutUpSellProductPageName = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsItemUpsellEnabled

    /// <summary>
    /// False on both construction paths.
    /// </summary>
    [DataMember]
    public bool IsItemUpsellEnabled
    {
        get => _IsItemUpsellEnabled;
        set
        {
            if (_IsItemUpsellEnabled != value)
            {
                _IsItemUpsellEnabled = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region KeyboardNames

    /// <summary>
    /// Empty from the initializer. SetDefaultValues assigns neither this nor TakeAwayKeyboardName,
    /// so both stay empty on the CreateDefault path too.
    /// </summary>
    [DataMember]
    public string EatInKeyboardName
    {
        get => _EatInKeyboardName;
        set
        {
            if (_EatInKeyboardName != value)
            {
                _EatInKeyboardName = value;
                NotifyPropertyChanged();
            }
        }
    }
    /// <summary>
    /// Take-away counterpart of EatInKeyboardName, with the same defaults and the same copy rules.
    /// </summary>
    [DataMember]
    public string TakeAwayKeyboardName
    {
        get => _TakeAwayKeyboardName;
        set
        {
            if (_TakeAwayKeyboardName != value)
            {
                _TakeAwayKeyboardName = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #endregion

    #region Filter
    #region IsFilterActive

    /// <summary>
    /// False on both construction paths. IsTagFilterActive and FilterTagCodes below are stored
    /// independently of it.
    /// </summary>
    [DataMember]
    public bool IsFilterActive
    {
        get => _IsFilterActive;
        set
        {
            if (_IsFilterActive != value)
            {
                _IsFilterActive = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region IsTagFilterActive

    /// <summary>
    /// False on both construction paths.
    /// </summary>
    [DataMember]
    public bool IsTagFilterActive
    {
        get => _IsTagFilterActive;
        set
        {
            if (_IsTagFilterActive != value)
            {
                _IsTagFilterActive = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region FilterTagCodes

    /// <summary>
    /// Kept as a single string. This class neither splits nor validates it, so any format is stored
    /// as given.
    /// </summary>
    [DataMember]
    public string FilterTagCodes
    {
        get => _FilterTagCodes;
        set
        {
            if (_FilterTagCodes != value)
            {
                _FilterTagCodes = value;
                NotifyPropertyChanged();
            }
        }
    }
    #endregion
    #endregion

    #region DefaultAppearanceMode

    /// <summary>
    /// Plain new instances hold the enum's default value, and CreateDefault sets Layout1. The
    /// setter only compares values, so any enum value, including an undefined numeric one, is
    /// accepted.
    /// </summary>
    [DataMember]
    public EKioskAppearanceMode DefaultAppearanceMode
    {
        get => _DefaultAppearanceMode;
        set
        {
            if (_DefaultAppearanceMode != value)
            {
                _DefaultAppearanceMode = value;
                NotifyPropertyChanged();
            }
        }
    }
    #endregion
    #region CGVText

    /// <summary>
    /// French text whose initial value comes from CreateDefaultCGVText through the field
    /// initializer.
    /// </summary>
    [DataMember]
    public string CGVText
    {
        get => _CGVText;
        set
        {
            if (_CGVText != value)
            {
                _CGVText = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Empty on a plain new instance and set to the English default text after CreateDefault.
    /// Nothing here falls back to CGVText when it is empty.
    /// </summary>
    [DataMember]
    public string CGVTextEN
    {
        get => _CGVTextEN;
        set
        {
            if (_CGVTextEN != value)
            {
                _CGVTextEN = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Same rules as CGVTextEN, filled from CreateDefaultCGVTextES.
    /// </summary>
    [DataMember]
    public string CGVTextES
    {
        get => _CGVTextES;
        set
        {
            if (_CGVTextES != value)
            {
                _CGVTextES = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Same rules as CGVTextEN, filled from CreateDefaultCGVTextDE.
    /// </summary>
    [DataMember]
    public string CGVTextDE
    {
        get => _CGVTextDE;
        set
        {
            if (_CGVTextDE != value)
            {
                _CGVTextDE = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    #region LegalNoticeDirectorName

    /// <summary>
    /// The same literal is set by the initializer and by SetDefaultValues, so both paths start with
    /// it.
    /// </summary>
    [DataMember]
    public string LegalNoticeDirectorName
    {
        get => _LegalNoticeDirectorName;
        set
        {
            if (_LegalNoticeDirectorName != value)
            {
                _LegalNoticeDirectorName = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion
    #region OriginMeet

    /// <summary>
    /// French text set by both the initializer and SetDefaultValues.
    /// </summary>
    [DataMember]
    public string OriginMeet
    {
        get => _OriginMeet;
        set
        {
            if (_OriginMeet != value)
            {
                _OriginMeet = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Empty on a plain new instance; CreateDefault gives it the English literal.
    /// </summary>
    [DataMember]
    public string OriginMeetEN
    {
        get => _OriginMeetEN;
        set
        {
            if (_OriginMeetEN != value)
            {
                _OriginMeetEN = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Empty on a plain new instance; CreateDefault gives it the Spanish literal.
    /// </summary>
    [DataMember]
    public string OriginMeetES
    {
        get => _OriginMeetES;
        set
        {
            if (_OriginMeetES != value)
            {
                _OriginMeetES = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Empty on a plain new instance; CreateDefault gives it the German literal.
    /// </summary>
    [DataMember]
    public string OriginMeetDE
    {
        get => _OriginMeetDE;
        set
        {
            if (_OriginMeetDE != value)
            {
                _OriginMeetDE = value;
                NotifyPropertyChanged();
            }
        }
    }

    #endregion

    /// <summary>
    /// Returns the French default text: ten numbered articles, each heading followed by \n,
    /// articles separated by blank lines and list items marked with •. Being static lets the
    /// _CGVText field initializer call it, since instance methods are not allowed there. Every call
    /// returns an equal string.
    /// </summary>
    private static string CreateDefaultCGVText()
    {
        return "Article 1 – Objet\nLes présentes conditions générales régissent les ventes réalisées via la borne de commande mise à disposition des clients.\n\nArticle 2 – Produits et services\nLes caractéristiques essentielles des produits proposés sont présentées sur les écrans de la borne avant validation de la commande.\n\nArticle 3 – Prix\nLes prix sont indiqués en euros(€) toutes taxes comprises(TTC).\nLe prix total est affiché avant validation définitive de la commande.\n\nArticle 4 – Commande\nAvant validation, le client peut:\n• Vérifier le détail de sa commande\n• Modifier les quantités\n• Corriger toute erreur éventuelle\n\nLa validation de la commande emporte acceptation du prix et des présentes conditions.\n\nArticle 5 – Paiement\nLe paiement est exigible immédiatement lors de la commande.\nMoyens de paiement acceptés :\n• Cartes bancaires\n• Paiement sans contact\n• Au comptoir\n\nArticle 6 – Exécution de la commande\n• La commande est préparée après validation du paiement.\n• Les délais indiqués sont fournis à titre estimatif lorsqu'ils sont affichés.\n\nArticle 7 – Réclamations\nToute réclamation peut être adressée à:\n            [Email ou adresse du service client]\n\n            Le client est invité à signaler toute anomalie dans les meilleurs délais.\n\nArticle 8 – Responsabilité\nLa société ne saurait être tenue responsable en cas :\n• De force majeure\n• De panne indépendante de sa volonté\n• D'utilisation anormale de la borne par l'utilisateur\n\nArticle 9 – Médiation de la consommation\nEn cas de litige non résolu avec le service client, le consommateur peut saisir gratuitement le médiateur de la consommation compétent, ci-dessous la liste de médiateur de la consommation référencés :\nhttps://www.economie.gouv.fr/files/files/directions_services/mediation-conso/Liste_par_secteurs_d_activit%C3%A9__M%C3%A9diateurs_conso.pdf?v=1766050532\n\nArticle 10 – Droit applicable\n• Les présentes conditions sont soumises au droit français.\n• Tout litige relève des juridictions françaises compétentes.";
    }

    /// <summary>
    /// English version with the same ten-article layout and line breaks; used only by
    /// SetDefaultValues.
    /// </summary>
    private static string CreateDefaultCGVTextEN()
    {
        return "Article 1 – Purpose\nThese general terms and conditions govern sales made via the order kiosk made available to customers.\n\nArticle 2 – Products and services\nThe essential characteristics of the products offered are presented on the kiosk screens before the order is confirmed.\n\nArticle 3 – Price\nPrices are shown in euros (€), all taxes included (VAT).\nThe total price is displayed before final confirmation of the order.\n\nArticle 4 – Order\nBefore confirming, the customer can:\n• Check the details of their order\n• Change the quantities\n• Correct any mistake\n\nConfirming the order constitutes acceptance of the price and of these terms and conditions.\n\nArticle 5 – Payment\nPayment is due immediately upon ordering.\nAccepted payment methods:\n• Credit/debit cards\n• Contactless payment\n• At the counter\n\nArticle 6 – Order fulfilment\n• The order is prepared after payment is confirmed.\n• Any indicated times are estimates where displayed.\n\nArticle 7 – Complaints\nAny complaint may be sent to:\n            [Email or address of customer service]\n\n            Customers are invited to report any issue as soon as possible.\n\nArticle 8 – Liability\nThe company cannot be held liable in the event of:\n• Force majeure\n• A breakdown beyond its control\n• Abnormal use of the kiosk by the user\n\nArticle 9 – Consumer mediation\nIn the event of an unresolved dispute with customer service, the consumer may refer the matter free of charge to the competent consumer mediator; the list of referenced consumer mediators is available below:\nhttps://www.economie.gouv.fr/files/files/directions_services/mediation-conso/Liste_par_secteurs_d_activit%C3%A9__M%C3%A9diateurs_conso.pdf?v=1766050532\n\nArticle 10 – Applicable law\n• These terms and conditions are governed by French law.\n• Any dispute falls under the jurisdiction of the competent French courts.";
    }

    /// <summary>
    /// Spanish version with the same layout; used only by SetDefaultValues.
    /// </summary>
    private static string CreateDefaultCGVTextES()
    {
        return "Artículo 1 – Objeto\nLas presentes condiciones generales rigen las ventas realizadas a través del terminal de pedidos puesto a disposición de los clientes.\n\nArtículo 2 – Productos y servicios\nLas características esenciales de los productos ofrecidos se presentan en las pantallas del terminal antes de confirmar el pedido.\n\nArtículo 3 – Precio\nLos precios se indican en euros (€), impuestos incluidos (IVA).\nEl precio total se muestra antes de la confirmación definitiva del pedido.\n\nArtículo 4 – Pedido\nAntes de confirmar, el cliente puede:\n• Verificar el detalle de su pedido\n• Modificar las cantidades\n• Corregir cualquier error\n\nLa confirmación del pedido implica la aceptación del precio y de las presentes condiciones.\n\nArtículo 5 – Pago\nEl pago es exigible de inmediato al realizar el pedido.\nMedios de pago aceptados:\n• Tarjetas bancarias\n• Pago sin contacto\n• En el mostrador\n\nArtículo 6 – Ejecución del pedido\n• El pedido se prepara después de la confirmación del pago.\n• Los plazos indicados, cuando se muestran, son estimativos.\n\nArtículo 7 – Reclamaciones\nCualquier reclamación puede dirigirse a:\n            [Correo electrónico o dirección del servicio de atención al cliente]\n\n            Se invita al cliente a informar cualquier anomalía lo antes posible.\n\nArtículo 8 – Responsabilidad\nLa empresa no podrá ser considerada responsable en caso de:\n• Fuerza mayor\n• Avería ajena a su voluntad\n• Uso anormal del terminal por parte del usuario\n\nArtículo 9 – Mediación de consumo\nEn caso de litigio no resuelto con el servicio de atención al cliente, el consumidor puede acudir gratuitamente al mediador de consumo competente; a continuación, la lista de mediadores de consumo de referencia:\nhttps://www.economie.gouv.fr/files/files/directions_services/mediation-conso/Liste_par_secteurs_d_activit%C3%A9__M%C3%A9diateurs_conso.pdf?v=1766050532\n\nArtículo 10 – Derecho aplicable\n• Las presentes condiciones están sujetas al derecho francés.\n• Cualquier litigio será competencia de los tribunales franceses correspondientes.";
    }

    /// <summary>
    /// German version with the same layout; used only by SetDefaultValues.
    /// </summary>
    private static string CreateDefaultCGVTextDE()
    {
        return "Artikel 1 – Gegenstand\nDie vorliegenden allgemeinen Geschäftsbedingungen regeln die über das den Kunden zur Verfügung gestellte Bestellterminal getätigten Verkäufe.\n\nArtikel 2 – Produkte und Dienstleistungen\nDie wesentlichen Merkmale der angebotenen Produkte werden auf den Bildschirmen des Terminals vor der Bestätigung der Bestellung angezeigt.\n\nArtikel 3 – Preis\nDie Preise sind in Euro (€) angegeben, inklusive aller Steuern (MwSt.).\nDer Gesamtpreis wird vor der endgültigen Bestätigung der Bestellung angezeigt.\n\nArtikel 4 – Bestellung\nVor der Bestätigung kann der Kunde:\n• Die Details seiner Bestellung überprüfen\n• Die Mengen ändern\n• Etwaige Fehler korrigieren\n\nDie Bestätigung der Bestellung gilt als Annahme des Preises und der vorliegenden Bedingungen.\n\nArtikel 5 – Zahlung\nDie Zahlung ist bei der Bestellung sofort fällig.\nAkzeptierte Zahlungsmittel:\n• Bankkarten\n• Kontaktloses Bezahlen\n• An der Theke\n\nArtikel 6 – Ausführung der Bestellung\n• Die Bestellung wird nach Bestätigung der Zahlung zubereitet.\n• Angegebene Zeiten sind, sofern angezeigt, Schätzwerte.\n\nArtikel 7 – Reklamationen\nReklamationen können gerichtet werden an:\n            [E-Mail oder Adresse des Kundendienstes]\n\n            Der Kunde wird gebeten, jede Unregelmäßigkeit schnellstmöglich zu melden.\n\nArtikel 8 – Haftung\nDas Unternehmen haftet nicht bei:\n• Höherer Gewalt\n• Einer nicht in seinem Einflussbereich liegenden Störung\n• Missbräuchlicher Nutzung des Terminals durch den Nutzer\n\nArtikel 9 – Verbraucherschlichtung\nBei einem ungelösten Streitfall mit dem Kundendienst kann sich der Verbraucher kostenlos an den zuständigen Verbraucherschlichter wenden; nachstehend die Liste der referenzierten Verbraucherschlichter:\nhttps://www.economie.gouv.fr/files/files/directions_services/mediation-conso/Liste_par_secteurs_d_activit%C3%A9__M%C3%A9diateurs_conso.pdf?v=1766050532\n\nArtikel 10 – Anwendbares Recht\n• Die vorliegenden Bedingungen unterliegen französischem Recht.\n• Für Streitigkeiten sind die zuständigen französischen Gerichte zuständig.";
    }
}
