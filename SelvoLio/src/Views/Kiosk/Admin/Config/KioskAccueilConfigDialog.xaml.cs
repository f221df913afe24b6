/*
 * Picks which tab view the kiosk configuration dialog shows, using the current ActiveTab value. It
 * also declares the JSON request bodies for the stream upload and delete endpoints.
 * AdjectiveTraductionDialogModel is a separate holder for a UI language, a target language code
 * and an original/translated text pair, and it normalizes both language values on assignment.
 */
using System;
using System.Net.Http;
using System.Xml.Serialization;
using Brimera.Objects;
using Brimera.Objects.Config;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.Kiosk.Admin.Config.Tabs;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Media;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Storage;


namespace SelvoLio.Views.Kiosk.Admin.Config;

public partial class KioskConfigDialog
{
    #region Content rendering

    /// <summary>
    /// Each call builds a new tab view and passes it the same ViewModel, so every tab reads and
    /// edits one shared model; the new view is handed to Render.
    /// </summary>
    void RenderUI()
    {
        switch (ActiveTab)
        {
            case DialogTab.Layout:
                Render(new LayoutTabContent(ViewModel));
                break;

            case DialogTab.Typography:
                Render(new TypographyTabContent(ViewModel));
                break;

            case DialogTab.Images:
                Render(new ImageBankContent(ViewModel));
                break;

            case DialogTab.Accueil:
                Render(new AccueilTabContent(ViewModel));
                break;

            case DialogTab.Logo:
                Render(new LogoTabContent(ViewModel));
                break;

            // Bienvenue1 and Bienvenue2 are served by two different content classes,
            // BienvenueTabContent and WelcomeTabContent.
            case DialogTab.Bienvenue1:
                Render(new BienvenueTabContent(ViewModel));
                break;

            case DialogTab.Bienvenue2:
                Render(new WelcomeTabContent(ViewModel));
                break;

            case DialogTab.Categories:
                Render(new CategoriesTabContent(ViewModel));
                break;

            case DialogTab.Produits:
                Render(new ProduitsTabContent(ViewModel));               
                break;

            case DialogTab.Cart:
                Render(new CartTabContent(ViewModel)); 
                break;

           case DialogTab.PromoBanner:
                Render(new PromoBannerTabContent(ViewModel));
                break;

            // Any DialogTab value without its own case lands here, so a tab added to the enum but
            // not to this switch shows the placeholder.
            default:
                PlaceholderSection();
                break;
        }
    }

    #endregion

    #region DTO

    /// <summary>
    /// Body JSON envoyé à l'endpoint IntegrationHelper/api/s3/stream-upload-url.
    /// Les noms de propriétés doivent matcher ceux attendus côté API
    /// (bucket / dossier / nom / data en base64).
    /// </summary>
    class StreamUploadRequest
    {
        /// <summary>
        /// The lower-case names are kept because, with default serialization, the property name is
        /// the JSON field name.
        /// </summary>
        public string bucket { get; set; } = string.Empty;
        public string dossier { get; set; } = string.Empty;
        public string nom { get; set; } = string.Empty;
        public string data { get; set; } = string.Empty;
    }

    /// <summary>
    /// Body JSON envoyé à l'endpoint IntegrationHelper/api/s3/delete-stream.
    /// Les noms de propriétés doivent matcher ceux attendus côté API
    /// (key au lieu de nom).
    /// </summary>
    class StreamDeleteRequest
    {
        public string bucket { get; set; } = string.Empty;
        public string dossier { get; set; } = string.Empty;
        public string key { get; set; } = string.Empty;
    }

    #endregion
}

/// <summary>
/// Both language properties start as "FR" and keep their normalized form after every assignment.
/// </summary>
public class AdjectiveTraductionDialogModel
{
    string _uiLanguage = "FR";
    string _languageCode = "FR";

    public string UILanguage
    {
        get => _uiLanguage;
        // Null becomes an empty string, so the getter never returns null; for example " fr " is
        // stored as "FR".
        set => _uiLanguage = (value ?? string.Empty).Trim().ToUpperInvariant();
    }

    public string LanguageCode
    {
        get => _languageCode;
        // Same normalization as UILanguage: "en-us " is stored as "EN-US".
        set => _languageCode = (value ?? string.Empty).Trim().ToUpperInvariant();
    }

    /// <summary>
    /// The two text properties are stored exactly as given, with no trimming or case change.
    /// </summary>
    public string OriginalText { get; set; } = string.Empty;
    public string TranslatedText { get; set; } = string.Empty;
}
