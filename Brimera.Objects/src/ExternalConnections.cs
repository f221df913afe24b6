/*
 * Wipes the external-connection settings of one stored system configuration record. Disconnect
 * looks up the record's item code in a table of per-item actions, and each action turns off
 * activation flags and blanks the credentials, keys, tokens or endpoints for that kind of
 * connection. Most actions go through With: they wrap the state in its item-specific manager,
 * change the manager's typed config, then call Synchronize. The cloud API link entry edits the
 * state's fields directly. Records with no entry, or with both config strings empty, are left as
 * they are and reported as false.
 */
using Brimera.Common;

namespace Brimera.Objects;

public static class ExternalConnections
{
    /// <summary>
    /// French, user-facing list of the connection kinds these actions clear; nothing in this class
    /// reads it.
    /// </summary>
    public const string Summary =
        "• CarréPOS Plus, CarréWebApp, back-office en ligne, API Web, clés du Hub\n" +
        "• serveur d'archives et statistiques, sauvegardes en ligne, Google Drive\n" +
        "• mails, comptabilité GeHo, hôtel Apaleo, titres-restaurant RestoFlash, terminal de paiement en ligne\n" +
        "• réservations, ZenChef, NetResto, MyLemonade, LittleBill, ZeroSix, CarreFid, CarréAPI, centrale, IA\n" +
        "• envois de tickets et d'états de commande vers d'autres serveurs";

    /// <summary>
    /// Written into OpeConfig when the cloud API link is cleared. Because it is non-empty, a later
    /// Disconnect on the same state still passes the emptiness check and returns true again.
    /// </summary>
    public const string ClearedCloudApiLink = "-";

    /// <summary>
    /// Maps each item code, compared ordinally and case-sensitively, to the action that cuts that
    /// item's connection. A code missing from the table makes Disconnect a no-op.
    /// </summary>
    private static readonly Dictionary<string, Action<SystemConfigurationState>> S_Cuts =
        new Dictionary<string, Action<SystemConfigurationState>>(StringComparer.Ordinal)
        {
            [SystemConfigurationItem.RenriLiaPlusManager.Code] = s => With(new RenriLiaPlusSystemConfigurationStateManager(s),
                m =>
                {
                    RenriLiaPlusConfig c = m.RenriLiaPlusConfig;
                    // Chained assignment: all three flags get false in one statement; the next
                    // line does the same with null for the three strings.
                    c.UseRenriLiaPlus = c.IsElectronicInvoicingEnabled = c.IsEReportingEnabled = false;
                    c.AccessEmail = c.ApiKey = c.PortalUrl = null;
                    c.ArchiveTransmissionStartDate = null;
                }),
            [SystemConfigurationItem.ZalneRexManager.Code] = s => With(new ZalneRexSystemConfigurationStateManager(s),
                m =>
                {
                    m.Config.UseZalneRex = false;
                    m.Config.ApiKey = null;
                    // An empty list, not null, so the enabled-app list is still present after the
                    // cut, just holding no entries.
                    m.Config.EnabledWebApps = new List<string>();
                }),
            [SystemConfigurationItem.WebAppsManager.Code] = s => With(new BrimeraWebAppsSystemConfigurationStateManager(s),
                m =>
                {
                    m.Config.Token = null;
                    // The expiration is reset to the DateTime default alongside the token, so no
                    // old expiry stays paired with a missing token.
                    m.Config.TokenExpiration = default;
                }),
            [SystemConfigurationItem.CloudApiLink.Code] = s =>
            {
                // No manager is involved here, so no Synchronize call runs; only OpeConfig and
                // IsActive change, and TechConfig keeps its value.
                s.OpeConfig = ClearedCloudApiLink;
                s.IsActive = false;
            },
            [SystemConfigurationItem.WebApiManager.Code] = s => With(new WebApiSystemConfigurationStateManager(s),
                m => m.Config.IsActive = m.Config.AuxiliaryActive = false),
            [SystemConfigurationItem.CarreWebApiClientCredentialsManager.Code] = s => With(new CarreWebApiClientCredentialsSystemConfigurationStateManager(s),
                m => m.Config.User = m.Config.Password = null),
            [SystemConfigurationItem.GeHo.Code] = s => With(new GeHoConfigurationStateManager(s),
                m =>
                {
                    m.Config.Active = false;
                    m.Config.EndPoint = null;
                }),
            [SystemConfigurationItem.ApaleoManager.Code] = s => With(new ApaleoSystemConfigurationStateManager(s),
                m =>
                {
                    m.Config.IsActive = m.Config.PostExternalFolioCharge = false;
                    m.Config.UserName = m.Config.Password = m.Config.PropertyIds = null;
                }),
            [SystemConfigurationItem.ZenChef.Code] = s => With(new ZenChefConfigurationStateManager(s),
                m =>
                {
                    m.Config.Active = false;
                    m.Config.RestaurantId = null;
                }),
            [SystemConfigurationItem.MyLemonade.Code] = s => With(new MyLemonadeConfigurationStateManager(s), m => m.Config.ApiKey = null),
            [SystemConfigurationItem.NetRestoManager.Code] = s => With(new NetRestoSystemConfigurationStateManager(s),
                m =>
                {
                    m.Config.IsActive = false;
                    m.Config.UserName = m.Config.Password = m.Config.Token = m.Config.DomainId = m.Config.SiteId = null;
                }),
            [SystemConfigurationItem.NeptingManager.Code] = s => With(new NeptingSystemConfigurationStateManager(s),
                m => m.Config.MerchantCode = m.Config.StoreId = null),
            [SystemConfigurationItem.LittleBill.Code] = s => With(new LittleBillConfigurationStateManager(s),
                m =>
                {
                    m.Config.Active = false;
                    m.Config.ApiKey = m.Config.StoreId = null;
                }),
            [SystemConfigurationItem.ZeroSix.Code] = s => With(new ZeroSixConfigurationStateManager(s),
                m =>
                {
                    m.Config.Active = false;
                    m.Config.Token = null;
                }),
            [SystemConfigurationItem.CarreFidManager.Code] = s => With(new CarreFidSystemConfigurationStateManager(s),
                m =>
                {
                    m.Config.IsActive = false;
                    m.Config.Usr = m.Config.Pwd = m.Config.AT = m.Config.PosId = null;
                }),
            [SystemConfigurationItem.SmtpConfig.Code] = s => With(new SmtpConfigurationStateManager(s),
                m =>
                {
                    m.SmtpConfig.IsCustomSmtp = m.SmtpConfig.UseBrimeraService = false;
                    m.SmtpConfig.CustomSmtpEmail = m.SmtpConfig.CustomSmtpPassword = null;
                }),
            [SystemConfigurationItem.ArchiveServerManager.Code] = s => With(new ArchiveServerSystemConfigurationStateManager(s),
                m =>
                {
                    m.Options.AutoCheck = m.Options.SendSalesOrderAfterClose = m.Options.SendRealTimeDataToWebStat = m.Options.SendRealTimeData = false;
                    m.Options.WebStatAccessToken = null;
                }),
            [SystemConfigurationItem.CarreApiManager.Code] = s => With(new CarreApiSystemConfigurationStateManager(s),
                m =>
                {
                    m.Config.IsActive = m.Config.PostProductEventDocument = m.Config.PostCartStatusDocument = m.Config.PostOrderStatusDocument = false;
                    m.Config.UserName = m.Config.Password = null;
                }),
            [SystemConfigurationItem.CentralizerManager.Code] = s => With(new CentralizerSystemConfigurationStateManager(s),
                m =>
                {
                    m.Config.IsActive = m.Config.PostSalesEvent = m.Config.PostReceiptDocument = false;
                    m.Config.UserName = m.Config.Password = null;
                }),
            [SystemConfigurationItem.PostReceiptDocumentManager.Code] = s => With(new PostReceiptDocumentSystemConfigurationStateManager(s),
                m => Cut(m.PostActions)),
            [SystemConfigurationItem.PostCartStatusDocumentManager.Code] = s => With(new PostCartStatusDocumentSystemConfigurationStateManager(s),
                m => Cut(m.PostActions)),
            [SystemConfigurationItem.PostOrderStatusDocumentManager.Code] = s => With(new PostOrderStatusDocumentSystemConfigurationStateManager(s),
                m => Cut(m.PostActions)),
            [SystemConfigurationItem.GDrive1.Code] = s => With(new GDriveConfigurationStateManager(s), m => m.ConnectionGData.Mail = m.ConnectionGData.Password = null),
            [SystemConfigurationItem.RenriLiaHubClientManager.Code] = s => With(new RenriLiaHubClientSystemConfigurationStateManager(s),
                m => m.Config.HubKey = m.Config.HubKeyPrevious = null),
            [SystemConfigurationItem.CloudBackup.Code] = s => With(new CloudBackupSystemConfigurationStateManager(s),
                m =>
                {
                    m.Options.IsFtpCloudActive = m.Options.IsFtp1Active = m.Options.IsFtp2Active = m.Options.IsObjectStorageActive = false;
                    m.Options.FtpCloudPassword = m.Options.Ftp1Password = m.Options.Ftp2Password = m.Options.ObjectStorageNotifyKey = null;
                }),
            [SystemConfigurationItem.BookingManager.Code] = s => With(new BookingSystemConfigurationStateManager(s),
                m =>
                {
                    m.Config.Active = false;
                    m.Config.UserName = m.Config.Password = m.Config.StoreId = null;
                }),
            [SystemConfigurationItem.ReservationManager.Code] = s => With(new ReservationSystemConfigurationStateManager(s),
                m => m.Config.IsActive = m.Config.SendWalkIns = false),
            [SystemConfigurationItem.Ai.Code] = s => With(new AiConfigurationStateManager(s),
                m =>
                {
                    m.Config.Active = false;
                    m.Config.ApiKey = null;
                }),
            [SystemConfigurationItem.PaymentTypeOptions.Code] = s => With(new PaymentTypeOptionsConfigurationStateManager(s),
                m => m.PaymentTypeOptions.RF_User = m.PaymentTypeOptions.RF_Pwd = m.PaymentTypeOptions.RF_ApiKey = null),
            [SystemConfigurationItem.Tpe1.Code] = s => With(new TpeSystemConfigurationStateManager(s),
                static m =>
                {
                    TpeOptions o = m.Options;
                    o.UseLocalBelorder = o.UseLocalNepting = false;
                    // The Belorder and Nepting sub-options may be null; each is cleared only when
                    // it is present, so a missing block does not throw.
                    if (o.BelorderOptions is { } b)
                    {
                        b.MerchantAccount = b.POOID = b.KeyIdentifier = null;
                        b.Password = null;
                    }

                    if (o.NeptingOptions is { } n)
                    {
                        n.User = n.Password = null;
                        n.MerchantCode = null;
                    }
                }),
            [SystemConfigurationItem.SharedWorkingDataManager.Code] = s => With(new SharedWorkingDataConfigurationStateManager(s),
                m => m.Data.ReportNumbersToServer = Array.Empty<string>()),
        };

    public static bool Disconnect(SystemConfigurationState? state)
    {
        // && binds tighter than ||, so this means null state, or unknown code, or both config
        // strings empty. A null code is looked up as an empty string because
        // Dictionary.TryGetValue throws on a null key.
        if (state is null || !S_Cuts.TryGetValue(state.SystemConfigurationItemCode ?? string.Empty, out Action<SystemConfigurationState>? cut) ||
            string.IsNullOrEmpty(state.OpeConfig) && string.IsNullOrEmpty(state.TechConfig))
        {
            return false;
        }

        try
        {
            // The action may build a manager over the stored configuration and change it; any
            // exception from that is caught below.
            cut(state);
        }
        catch (Exception)
        {
            // Fallback when the action fails: both raw config strings are discarded and the item
            // deactivated, and the method still reports true.
            state.OpeConfig = state.TechConfig = null;
            state.IsActive = false;
        }

        return true;
    }

    private static void With<T>(T manager, Action<T> change) where T : SystemConfigurationStateManager
    {
        // The change is applied to the manager's config first and Synchronize runs after, so it
        // sees the cleared values; swapping the two calls would leave the change unapplied.
        change(manager);
        manager.Synchronize();
    }

    private static void Cut(PostActions actions)
    {
        // Walks the six fixed posting slots; empty slots are skipped, and each filled one is
        // switched off with its user name and password blanked.
        foreach (PostAction? post in new[] { actions.Post1, actions.Post2, actions.Post3, actions.Post4, actions.Post5, actions.Post6 })
        {
            if (post is not null)
            {
                post.IsActive = false;
                post.UserName = post.Password = null;
            }
        }
    }
}
