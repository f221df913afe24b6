namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Hub of the web apps: the sections, the settings, the reports, each reachable from the hub page
/// (<c>home</c>).
/// </summary>
public static class BackOfficeApps
{
    /// <summary>The web app of the tile back-office and of its hub (<see cref="Home"/>).</summary>
    public const string BackOfficeCode = "backoffice";

    /// <summary>The code under which the read-only agent tile is recorded (<c>AppCode=agent</c>).</summary>
    public const string AgentCode = "agent";

    /// <summary>Looks up the web app for a request path.</summary>
    /// <param name="path">The request path, without host, query string or application base.</param>
    /// <returns>The web app, or <c>null</c> when it doesn't exist.</returns>
    public static BackOfficeApp? Match( string? path )
    {
        // The static members forward to Default, so callers that take a BackOfficeAppCatalog by
        // injection see the same registry as the static calls.
        return Default.Match( path );
    }

    /// <summary>The hub location of the page: its nearest proper structural ancestor.</summary>
    /// <param name="path">The request path, without host, query string or application base.</param>
    /// <returns>The path of the parent page, absent for pages of the hub tier.</returns>
    public static string? ParentOf( string? path )
    {
        // Parent lookup depends on the paths in All: nested paths such as /products/images/catalog
        // and section codes decide the ancestor.
        return Default.ParentOf( path );
    }

    /// <summary>Looks up a web app by its hub code.</summary>
    /// <param name="code">The web app code.</param>
    /// <returns>The web app, or <c>null</c> when it doesn't exist.</returns>
    public static BackOfficeApp? Find( string? code )
    {
        return Default.Find( code );
    }

    /// <summary>The catalogue code this web app is licensed under, absent when it isn't a sale product.</summary>
    /// <param name="app">The web app.</param>
    /// <returns>The catalogue code, or <c>null</c>.</returns>
    public static string? CatalogueCodeOf( BackOfficeApp app )
    {
        // CatalogueCodes is passed to the catalogue together with All, so adding a sale product
        // needs its code in both lists.
        return Default.CatalogueCodeOf( app );
    }

    /// <summary>The catalogue code of the web app whose address is <paramref name="url"/>, absent when it isn't a sale product.</summary>
    /// <param name="url">A home address.</param>
    /// <returns>The catalogue code, or <c>null</c>.</returns>
    public static string? CatalogueCodeOf( string url )
    {
        return Default.CatalogueCodeOf( url );
    }

    /// <summary>The web apps selectable on a tile, its section included.</summary>
    /// <param name="section">The tile section (plural: <c>settings</c>, <c>machine-settings</c>, ...).</param>
    /// <param name="hidden">The tile distribution exclusions, absent outside the tile app.</param>
    /// <param name="allowed">The catalogue of the site, absent when unknown.</param>
    /// <param name="includeMachine">When <c>true</c>, the web apps scoped to a machine are included.</param>
    /// <returns>The selectable web apps.</returns>
    public static System.Collections.Generic.IEnumerable<BackOfficeApp> Tiles(
        string? section,
        System.Collections.Generic.IReadOnlySet<string>? hidden = null,
        System.Collections.Generic.IReadOnlySet<string>? allowed = null,
        bool includeMachine = false )
    {
        // includeMachine defaults to false, so machine-scoped apps such as machine-settings and
        // tpe stay hidden unless a caller asks for them.
        return Default.Tiles( section, hidden, allowed, includeMachine );
    }

    /// <summary>Evaluates the web apps under the conditions of a session.</summary>
    /// <param name="services">The evaluated connected services, absent when unknown.</param>
    /// <param name="posOnline">The POS connectivity, absent when it is unknown.</param>
    /// <param name="role">The role, as <c>0</c> to <c>4</c> or as its enumeration name.</param>
    /// <param name="catalogueRefusals">The per-web-app reasons forbidden by the site's catalogue, absent or empty when every web app is covered.</param>
    /// <param name="profileApplications">The web apps allowed by the profile assigned to the session.</param>
    /// <param name="includeMachine">When <c>true</c>, the web apps scoped to a machine are included.</param>
    /// <param name="rights">The evaluation of a permission on the session, <c>null</c> when none is evaluated.</param>
    /// <returns>The evaluation of each web app, refused ones included.</returns>
    public static BackOfficeAppFilterResult Evaluate(
        Brimera.Objects.ApiClient.ConnectedServices.ConnectedServicesResult? services,
        bool? posOnline,
        string?               role,
        System.Collections.Generic.IReadOnlyDictionary<string, string>? catalogueRefusals = null,
        Brimera.Objects.ApiClient.AppProfiles.AppProfileResult<string>? profileApplications = null,
        bool includeMachine = false,
        System.Func<Brimera.Objects.Permissions.UserPermission, bool?>? rights = null )
    {
        // Refused apps stay in the result with their reasons, so callers can show why an app is
        // unavailable instead of just dropping it.
        return Default.Evaluate( services, posOnline, RoleName( role ), catalogueRefusals, profileApplications, includeMachine, rights );
    }

    /// <summary>Turns a role given as a number into its enumeration name, for <see cref="Reaches"/>.</summary>
    /// <param name="role">The role, as a number or as its enumeration name.</param>
    /// <returns>The name of a defined role number, such as <c>Manager</c> for <c>1</c>; otherwise the role as given.</returns>
    private static string? RoleName( string? role )
    {
        return int.TryParse( role, out int roleNumber ) && Enum.IsDefined( (Brimera.Objects.ENormalizedRole)roleNumber )
            ? ( (Brimera.Objects.ENormalizedRole)roleNumber ).ToString()
            : role;
    }

    /// <summary>Lets a worn tile site open the read-only agent app.</summary>
    /// <remarks>
    /// A <c>Device</c> or <c>Establishment</c> refusal of the agent app is lifted. The Manager minimum rank
    /// is kept.
    /// </remarks>
    /// <param name="refusals">The per-web-app reasons to correct.</param>
    /// <param name="role">The role, as <c>0</c> to <c>4</c> or as its enumeration name.</param>
    public static void OpenAgentForCarreBo( System.Collections.Generic.IDictionary<string, string> refusals, string? role )
    {
        // A Device or Establishment refusal is lifted because the agent app is read-only; any
        // other refusal, such as one from the catalogue, stays in place.
        if ( refusals.TryGetValue( AgentCode, out string? refusal )
             && ( refusal == "Device" || refusal == "Establishment" ) )
        {
            refusals.Remove( AgentCode );
        }

        // The rank check comes after the lift, so a role below Manager always ends with a Role
        // refusal, even when the agent app had no refusal before.
        if ( !Reaches( RoleName( role ), "Manager" ) )
        {
            // The indexer either adds or overwrites the entry, so an earlier reason for the agent
            // app is replaced by Role.
            refusals[ AgentCode ] = "Role";
        }
    }

    /// <summary>Tells whether a role is equal or higher than a minimum role.</summary>
    /// <param name="role">The role, as its enumeration name.</param>
    /// <param name="minRole">The minimum role, its enumeration name.</param>
    /// <returns>'True' when the role reaches the minimum role.</returns>
    public static bool Reaches( string? role, string? minRole )
    {
        // A numeric role string is refused before Enum.TryParse runs, because Enum.TryParse
        // accepts any integer, such as "7", and the IsDefined check only covers names. As a result
        // the numeric form "0" to "4" that the other members accept never reaches a minimum here.
        return !int.TryParse( role, out _ )
            && Enum.TryParse( role, true, out Brimera.Objects.ENormalizedRole roleValue )
            && Enum.IsDefined( roleValue )
            && Enum.TryParse( minRole, out Brimera.Objects.ENormalizedRole minRoleValue )
            && roleValue >= minRoleValue;
    }

    /// <summary>The home of the back-office, which all the pages of every section reach.</summary>
    public static readonly BackOfficeApp Home = new(
        "home", "/home", "Home", "configurationapp", MinRole: null, Section: null, RequiredConnectedService: null,
        RequiresPosOnline: false, DataSource: BackOfficeDataSource.None, Scope: BackOfficeScope.Establishment,
        HasNativeEquivalent: false );

    /// <summary>The registry of the web apps, in display order.</summary>
    public static readonly System.Collections.Generic.IReadOnlyList<BackOfficeApp> All =
    [
        Home, // The hub of the back-office.

        // Machine operation: registrations, and the records they produce.
        new( "timemanager", "/timetracking", "TimeTracking", "timetrackingapp", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "zreports", "/zreports", "ZReports", "archivesapp", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "accounting-export", "/accounting-export", "AccountingExport", "comptableapp", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosConfiguration ),

        // Establishment tools: live figures of the POS.
        new( "zreports-current", "/zreports/current", "ZCurrent", "clotureapp", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosRealtime, RequiredPermission: Brimera.Objects.Permissions.UserPermission.ReadCurrentReport ),
        new( "stats-live", "/stats/live", "StatsLive", "directapp", MinRole: null,
             DataSource: BackOfficeDataSource.PosRealtime ),

        // Sales: what the POS records about its customers.
        new( "customers", "/customers", "Customers", "clientsapp", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "bills", "/bills", "Bills", "facturesapp", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "cashbook", "/cashbook", "CashBook", "livrecaisseapp", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "factory", "/factory", "Factory", "atelierapp", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "quotations", "/quotations", "Quotations", "devisapp", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),

        // Product data.
        new( "products", "/products", "Products", "produitsapp", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "catalog-images", "/products/images/catalog", "CatalogImages", "bibliothequenormalapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "keyboard-images", "/products/images/keyboard", "KeyboardImages", "bibliothequeminapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "labels", "/products/labels", "Labels", "bibliothequetagsapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "categories", "/products/categories", "Categories", "categoriesapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "keyboards", "/products/keyboards", "Keyboards", "carteapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "adjectives", "/products/adjectives", "Adjectives", "commentairesapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "colors", "/products/colors", "Colors", "couleursapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "suppliers", "/products/suppliers", "Suppliers", "fournisseursapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "modifiers", "/products/modifiers", "Modifiers", "productmodifierapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "brands", "/products/brands", "Brands", "marquesapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "prepared-messages", "/products/prepared-messages", "PreparedMessages", "commentairesapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "sizes", "/products/sizes", "Sizes", "taillesapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "products-list", "/products/list", "ProductList", "listeproduitsapp",
             Section: "products", MinRole: null, DataSource: BackOfficeDataSource.PosConfiguration ),

        // Settings.
        new( "settings", "/section/settings", "Settings", "configurationapp", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "web-api", "/settings/web-api", "WebApi", "webapi2app", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "roles", "/administration/roles", "Roles", "usersapp", Section: "users", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "db-split", "/settings/db-split", "DbSplit", "carrecloudapp", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "establishment", "/settings/establishment", "Establishment", "establishmentapp", Section: "settings", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "backup-state", "/settings/backup-state", "BackupState", "sauvegardebddapp", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "security", "/settings/security", "Security", "securityapp", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "remotes", "/settings/remotes", "Remotes", "remotesapp", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "kiosks", "/settings/kiosks", "Kiosks", "kiosknativeapp", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "mobiles", "/settings/mobiles", "Mobiles", "gestionmobileapp", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "tablets", "/settings/tablets", "Tablets", "gestiontabapp", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "machines", "/settings/machines", "Machines", "machinesapp", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration | BackOfficeDataSource.PosRealtime ),
        new( "sales-locations", "/settings/sales-locations", "SalesLocations", "plansalleapp", Section: "settings", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "fidelity-options", "/settings/fidelity-options", "FidelityOptions", "fideliteapp", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "machine-settings", "/section/machine-settings", "MachineSettings", "devicesapp", Section: "settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "customer-display", "/settings/customer-display", "CustomerDisplay", "afficheurapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "discounts", "/settings/discounts", "Discounts", "bonapp", Section: "settings", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "balance", "/settings/balance", "Balance", "balanceapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "taxes", "/administration/taxes", "Taxes", "tvaapp", Section: "settings", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "barcode-reader", "/settings/barcode-reader", "BarCodeReader", "searchapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "cash-drawer", "/settings/cash-drawer", "CashDrawer", "tiroirapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "tpe", "/settings/tpe", "Tpe", "tpeapp", "machine-settings", "Admin", null, true,
             BackOfficeDataSource.PosConfiguration, BackOfficeScope.Machine, true ),
        new( "cash-tracer", "/settings/cash-tracer", "CashTracer", "traceurapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "cash-automate", "/settings/cash-automate", "CashAutomate", "cashautomateapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "beverage-controller", "/settings/beverage-controller", "BeverageController", "bardistributionapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "full-backup", "/settings/full-backup", "FullBackup", "sauvegardebddapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "local-security", "/settings/local-security", "LocalSecurity", "securelapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "cloud-backup", "/settings/cloud-backup", "CloudBackup", "sauvegardebddapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "receipt-printer", "/settings/receipt-printer", "ReceiptPrinter", "imprimanteapp", "machine-settings", "Admin", null, true,
             BackOfficeDataSource.PosConfiguration, BackOfficeScope.Machine, true ),
        new( "preparation-printers", "/settings/preparation-printers", "PreparationPrinters", "imprimantecuisineapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "step-voucher", "/settings/step-voucher", "StepVoucher", "couponapp", Section: "machine-settings", MinRole: "Admin",
             Scope: BackOfficeScope.Machine, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "payment-types", "/settings/payment-types", "PaymentTypes", "paiementsapp", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "salestypes", "/administration/salestypes", "SalesTypes", "typesventesapp", Section: "settings", MinRole: "Admin",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "users", "/administration/users", "Users", "usersapp", Section: "settings", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "pos-reload", "/settings/pos-reload", "PosReload", "serverapp", Section: "settings", MinRole: null,
             HasNativeEquivalent: true, DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "installed-system", "/settings/system", "InstalledSystem", "serverapp", Section: "settings", MinRole: "Admin",
             HasNativeEquivalent: true, DataSource: BackOfficeDataSource.PosConfiguration ),

        // Stock.
        new( "stock", "/section/stock", "StockSection", "stockapp", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "stock-state", "/stock", "StockState", "consultationstockapp", Section: "stock", MinRole: null,
             DataSource: BackOfficeDataSource.PosRealtime ),
        new( "stock-movements", "/stock/movements", "StockMovements", "stockapp", Section: "stock", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "stock-inventory", "/stock/inventory", "StockInventory", "inventoryapp", Section: "stock", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "stock-orders", "/stock/orders", "StockOrders", "supplierorderapp", Section: "stock", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "stock-receipts", "/stock/receipts", "StockReceipts", "goodsreceiptapp", Section: "stock", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "stock-suppliers", "/products/suppliers", "StockSuppliers", "fournisseursapp", Section: "stock", MinRole: null,
             DataSource: BackOfficeDataSource.PosConfiguration ),

        // Reports.
        new( "statistics", "/section/statistics", "Statistics", "statistiquesapp", MinRole: null, RequiresPosOnline: false,
             DataSource: BackOfficeDataSource.PlusApi ),
        new( "stats-analysis", "/stats/analysis", "StatsAnalysis", "dataexplorerapp", Section: "statistics", MinRole: null,
             DataSource: BackOfficeDataSource.PosRealtime ),
        new( "anomalies", "/anomalies", "Anomalies", "anomaliesapp", Section: "statistics", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosRealtime ),
        new( "user-stats", "/zreports/users", "UserStats", "usersalesapp", Section: "statistics", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosRealtime ),
        new( "lost-stats", "/stats/losts", "LostStats", "statpertesapp", Section: "statistics", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosConfiguration ),
        new( "health", "/health", "Health", "serverapp", MinRole: "Manager",
             DataSource: BackOfficeDataSource.PosRealtime ),
        new( "stats", "/stats", "Stats", "statistiquesventesapp", Section: "statistics", MinRole: "Manager", RequiresPosOnline: false,
             DataSource: BackOfficeDataSource.PlusApi ),
        new( "stats-months", "/stats/months", "StatsMonths", "archivesapp", Section: "statistics", MinRole: "Admin",
             HasNativeEquivalent: true, DataSource: BackOfficeDataSource.PosRealtime ),
        // The read-only agent of the POS.
        new( "agent", "/agent", "Agent", "agentapp", MinRole: "Manager", RequiredConnectedService: "CarreAgent", RequiresPosOnline: false,
             DataSource: BackOfficeDataSource.PlusApi | BackOfficeDataSource.AgentApi )
    ];

    /// <summary>The codes of the backup web apps.</summary>
    public static readonly System.Collections.Generic.IReadOnlySet<string> BackupCodes =
        new System.Collections.Generic.HashSet<string>(
            [ "stats", "zreports" ],
            System.StringComparer.OrdinalIgnoreCase );

    /// <summary>The codes of the web apps a CarreCloud back-office lists in its catalogue.</summary>
    public static readonly System.Collections.Generic.IReadOnlySet<string> CatalogueCodes =
        new System.Collections.Generic.HashSet<string>()
        {
            "timemanager", "stats", "zreports", "customers", "machines", "agent"
        };

    /// <summary>The registry of the web apps of the back-office.</summary>
    public static BackOfficeAppCatalog Default { get; } = new BackOfficeAppCatalog( All, CatalogueCodes );
}
