namespace SelvoLio.Views.PosHost {
    /// <summary>
    ///   Classe de ressource fortement typée, destinée à la recherche de chaînes localisées, etc.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class PadRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PadRes() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelvoLio.Views.PosHost.PadRes", typeof(PadRes).Assembly);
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
        
        internal static string DeviceInfoTitle {
            get {
                return ResourceManager.GetString("DeviceInfoTitle", resourceCulture);
            }
        }
        
        internal static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        internal static string Store {
            get {
                return ResourceManager.GetString("Store", resourceCulture);
            }
        }
        
        internal static string Stores {
            get {
                return ResourceManager.GetString("Stores", resourceCulture);
            }
        }
        
        internal static string Build {
            get {
                return ResourceManager.GetString("Build", resourceCulture);
            }
        }
        
        internal static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        internal static string Subscription {
            get {
                return ResourceManager.GetString("Subscription", resourceCulture);
            }
        }
        
        internal static string CheckingForUpdates {
            get {
                return ResourceManager.GetString("CheckingForUpdates", resourceCulture);
            }
        }
        
        internal static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        internal static string CheckForUpdates {
            get {
                return ResourceManager.GetString("CheckForUpdates", resourceCulture);
            }
        }
        
        internal static string AutoStart {
            get {
                return ResourceManager.GetString("AutoStart", resourceCulture);
            }
        }
        
        internal static string UpdateAvailable {
            get {
                return ResourceManager.GetString("UpdateAvailable", resourceCulture);
            }
        }
        
        internal static string UpdateCheckFailed {
            get {
                return ResourceManager.GetString("UpdateCheckFailed", resourceCulture);
            }
        }
        
        internal static string SectionConnection {
            get {
                return ResourceManager.GetString("SectionConnection", resourceCulture);
            }
        }
        
        internal static string SectionDisplay {
            get {
                return ResourceManager.GetString("SectionDisplay", resourceCulture);
            }
        }
        
        internal static string SectionGestures {
            get {
                return ResourceManager.GetString("SectionGestures", resourceCulture);
            }
        }
        
        internal static string SectionAdvanced {
            get {
                return ResourceManager.GetString("SectionAdvanced", resourceCulture);
            }
        }
        
        internal static string UpToDate {
            get {
                return ResourceManager.GetString("UpToDate", resourceCulture);
            }
        }
        
        internal static string ServerConnection {
            get {
                return ResourceManager.GetString("ServerConnection", resourceCulture);
            }
        }
        
        internal static string Offline {
            get {
                return ResourceManager.GetString("Offline", resourceCulture);
            }
        }
        
        internal static string Online {
            get {
                return ResourceManager.GetString("Online", resourceCulture);
            }
        }
        
        internal static string ConnectionDiagnostic {
            get {
                return ResourceManager.GetString("ConnectionDiagnostic", resourceCulture);
            }
        }
        
        internal static string ManageConnection {
            get {
                return ResourceManager.GetString("ManageConnection", resourceCulture);
            }
        }
        
        internal static string DisconnectFromServer {
            get {
                return ResourceManager.GetString("DisconnectFromServer", resourceCulture);
            }
        }
        
        internal static string PairByQr {
            get {
                return ResourceManager.GetString("PairByQr", resourceCulture);
            }
        }
        
        internal static string Reload {
            get {
                return ResourceManager.GetString("Reload", resourceCulture);
            }
        }
        
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        internal static string RefreshStores {
            get {
                return ResourceManager.GetString("RefreshStores", resourceCulture);
            }
        }
        
        internal static string GroupProducts {
            get {
                return ResourceManager.GetString("GroupProducts", resourceCulture);
            }
        }
        
        internal static string GroupsTitle {
            get {
                return ResourceManager.GetString("GroupsTitle", resourceCulture);
            }
        }
        
        internal static string GroupHomeTitle {
            get {
                return ResourceManager.GetString("GroupHomeTitle", resourceCulture);
            }
        }
        
        internal static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        internal static string StoresLower {
            get {
                return ResourceManager.GetString("StoresLower", resourceCulture);
            }
        }
        
        internal static string HomeTitle {
            get {
                return ResourceManager.GetString("HomeTitle", resourceCulture);
            }
        }
        
        internal static string CashCounterTitle {
            get {
                return ResourceManager.GetString("CashCounterTitle", resourceCulture);
            }
        }
        
        internal static string TimeClockTitle {
            get {
                return ResourceManager.GetString("TimeClockTitle", resourceCulture);
            }
        }
        
        internal static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        internal static string Quantity {
            get {
                return ResourceManager.GetString("Quantity", resourceCulture);
            }
        }
        
        internal static string RemoveOne {
            get {
                return ResourceManager.GetString("RemoveOne", resourceCulture);
            }
        }
        
        internal static string AddOne {
            get {
                return ResourceManager.GetString("AddOne", resourceCulture);
            }
        }
        
        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        internal static string Calculator {
            get {
                return ResourceManager.GetString("Calculator", resourceCulture);
            }
        }
        
        internal static string Cash {
            get {
                return ResourceManager.GetString("Cash", resourceCulture);
            }
        }
        
        internal static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        internal static string CounterWithScanner {
            get {
                return ResourceManager.GetString("CounterWithScanner", resourceCulture);
            }
        }
        
        internal static string SelectUser {
            get {
                return ResourceManager.GetString("SelectUser", resourceCulture);
            }
        }
        
        internal static string OnDuty {
            get {
                return ResourceManager.GetString("OnDuty", resourceCulture);
            }
        }
        
        internal static string NotClockedIn {
            get {
                return ResourceManager.GetString("NotClockedIn", resourceCulture);
            }
        }
        
        internal static string WorkTime {
            get {
                return ResourceManager.GetString("WorkTime", resourceCulture);
            }
        }
        
        internal static string Break {
            get {
                return ResourceManager.GetString("Break", resourceCulture);
            }
        }
        
        internal static string ClockIn {
            get {
                return ResourceManager.GetString("ClockIn", resourceCulture);
            }
        }
        
        internal static string Resume {
            get {
                return ResourceManager.GetString("Resume", resourceCulture);
            }
        }
        
        internal static string ClockOut {
            get {
                return ResourceManager.GetString("ClockOut", resourceCulture);
            }
        }
        
        internal static string TodaysClockIns {
            get {
                return ResourceManager.GetString("TodaysClockIns", resourceCulture);
            }
        }
        
        internal static string InProgress {
            get {
                return ResourceManager.GetString("InProgress", resourceCulture);
            }
        }
        
        internal static string NoClockIns {
            get {
                return ResourceManager.GetString("NoClockIns", resourceCulture);
            }
        }
        
        internal static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        internal static string Scan {
            get {
                return ResourceManager.GetString("Scan", resourceCulture);
            }
        }
        
        internal static string SettingsTitle {
            get {
                return ResourceManager.GetString("SettingsTitle", resourceCulture);
            }
        }
        
        internal static string SaveAndBack {
            get {
                return ResourceManager.GetString("SaveAndBack", resourceCulture);
            }
        }
        
        internal static string App {
            get {
                return ResourceManager.GetString("App", resourceCulture);
            }
        }
        
        internal static string AccountAndApp {
            get {
                return ResourceManager.GetString("AccountAndApp", resourceCulture);
            }
        }
        
        internal static string Biometrics {
            get {
                return ResourceManager.GetString("Biometrics", resourceCulture);
            }
        }
        
        internal static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        internal static string TechnicalLogs {
            get {
                return ResourceManager.GetString("TechnicalLogs", resourceCulture);
            }
        }
        
        internal static string SystemAdministration {
            get {
                return ResourceManager.GetString("SystemAdministration", resourceCulture);
            }
        }
        
        internal static string Server {
            get {
                return ResourceManager.GetString("Server", resourceCulture);
            }
        }
        
        internal static string WebApiConnection {
            get {
                return ResourceManager.GetString("WebApiConnection", resourceCulture);
            }
        }
        
        internal static string PosId {
            get {
                return ResourceManager.GetString("PosId", resourceCulture);
            }
        }
        
        internal static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        internal static string LogOut {
            get {
                return ResourceManager.GetString("LogOut", resourceCulture);
            }
        }
        
        internal static string Theme {
            get {
                return ResourceManager.GetString("Theme", resourceCulture);
            }
        }
        
        internal static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        internal static string Palette {
            get {
                return ResourceManager.GetString("Palette", resourceCulture);
            }
        }
        
        internal static string DeveloperMode {
            get {
                return ResourceManager.GetString("DeveloperMode", resourceCulture);
            }
        }
        
        internal static string TraceMode {
            get {
                return ResourceManager.GetString("TraceMode", resourceCulture);
            }
        }
        
        internal static string FullScreen {
            get {
                return ResourceManager.GetString("FullScreen", resourceCulture);
            }
        }
        
        internal static string Animations {
            get {
                return ResourceManager.GetString("Animations", resourceCulture);
            }
        }
        
        internal static string Reconnect {
            get {
                return ResourceManager.GetString("Reconnect", resourceCulture);
            }
        }
        
        internal static string ResetTerminal {
            get {
                return ResourceManager.GetString("ResetTerminal", resourceCulture);
            }
        }
        
        internal static string UseBiometrics {
            get {
                return ResourceManager.GetString("UseBiometrics", resourceCulture);
            }
        }
        
        internal static string DeviceId {
            get {
                return ResourceManager.GetString("DeviceId", resourceCulture);
            }
        }
        
        internal static string FormFactor {
            get {
                return ResourceManager.GetString("FormFactor", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string UsbPrinter {
            get {
                return ResourceManager.GetString("UsbPrinter", resourceCulture);
            }
        }
        
        internal static string BluetoothPrinter {
            get {
                return ResourceManager.GetString("BluetoothPrinter", resourceCulture);
            }
        }
        
        internal static string PreparationProfil {
            get {
                return ResourceManager.GetString("PreparationProfil", resourceCulture);
            }
        }
        
        internal static string ReceiptPrinterSelectionMode {
            get {
                return ResourceManager.GetString("ReceiptPrinterSelectionMode", resourceCulture);
            }
        }
        
        internal static string ReceiptPrinter {
            get {
                return ResourceManager.GetString("ReceiptPrinter", resourceCulture);
            }
        }
        
        internal static string SectionReceiptPrinting {
            get {
                return ResourceManager.GetString("SectionReceiptPrinting", resourceCulture);
            }
        }
        
        internal static string SectionEmbeddedPrinter {
            get {
                return ResourceManager.GetString("SectionEmbeddedPrinter", resourceCulture);
            }
        }
        
        internal static string UseEmbeddedPrinter {
            get {
                return ResourceManager.GetString("UseEmbeddedPrinter", resourceCulture);
            }
        }
        
        internal static string TestPrinting {
            get {
                return ResourceManager.GetString("TestPrinting", resourceCulture);
            }
        }
        
        internal static string SampleTicket {
            get {
                return ResourceManager.GetString("SampleTicket", resourceCulture);
            }
        }
        
        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        internal static string SendByEmail {
            get {
                return ResourceManager.GetString("SendByEmail", resourceCulture);
            }
        }
        
        internal static string ShareFile {
            get {
                return ResourceManager.GetString("ShareFile", resourceCulture);
            }
        }
        
        internal static string Previous {
            get {
                return ResourceManager.GetString("Previous", resourceCulture);
            }
        }
        
        internal static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        internal static string Entries {
            get {
                return ResourceManager.GetString("Entries", resourceCulture);
            }
        }
        
        internal static string Errors {
            get {
                return ResourceManager.GetString("Errors", resourceCulture);
            }
        }
        
        internal static string Warnings {
            get {
                return ResourceManager.GetString("Warnings", resourceCulture);
            }
        }
        
        internal static string SupportTitle {
            get {
                return ResourceManager.GetString("SupportTitle", resourceCulture);
            }
        }
        
        internal static string AssistantTitle {
            get {
                return ResourceManager.GetString("AssistantTitle", resourceCulture);
            }
        }
        
        internal static string NoServerContact {
            get {
                return ResourceManager.GetString("NoServerContact", resourceCulture);
            }
        }
        
        internal static string SalesLockZCatchUp {
            get {
                return ResourceManager.GetString("SalesLockZCatchUp", resourceCulture);
            }
        }
        
        internal static string HealthNoReport {
            get {
                return ResourceManager.GetString("HealthNoReport", resourceCulture);
            }
        }
        
        internal static string HealthOnePointToFix {
            get {
                return ResourceManager.GetString("HealthOnePointToFix", resourceCulture);
            }
        }
        
        internal static string HealthPointsToFix {
            get {
                return ResourceManager.GetString("HealthPointsToFix", resourceCulture);
            }
        }
        
        internal static string Dismiss {
            get {
                return ResourceManager.GetString("Dismiss", resourceCulture);
            }
        }
        
        internal static string LocalChecksOnly {
            get {
                return ResourceManager.GetString("LocalChecksOnly", resourceCulture);
            }
        }
        
        internal static string Checking {
            get {
                return ResourceManager.GetString("Checking", resourceCulture);
            }
        }
        
        internal static string LastPollingContact {
            get {
                return ResourceManager.GetString("LastPollingContact", resourceCulture);
            }
        }
        
        internal static string NoneSinceLaunch {
            get {
                return ResourceManager.GetString("NoneSinceLaunch", resourceCulture);
            }
        }
        
        internal static string RecoveryActions {
            get {
                return ResourceManager.GetString("RecoveryActions", resourceCulture);
            }
        }
        
        internal static string CancelCheck {
            get {
                return ResourceManager.GetString("CancelCheck", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        internal static string Failure {
            get {
                return ResourceManager.GetString("Failure", resourceCulture);
            }
        }
        
        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        internal static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        
        internal static string WifiSettings {
            get {
                return ResourceManager.GetString("WifiSettings", resourceCulture);
            }
        }
        
        internal static string AllowSsid {
            get {
                return ResourceManager.GetString("AllowSsid", resourceCulture);
            }
        }
        
        internal static string EnableLocation {
            get {
                return ResourceManager.GetString("EnableLocation", resourceCulture);
            }
        }
        
        internal static string AddressChanged {
            get {
                return ResourceManager.GetString("AddressChanged", resourceCulture);
            }
        }
        
        internal static string FinishOrPark {
            get {
                return ResourceManager.GetString("FinishOrPark", resourceCulture);
            }
        }
        
        internal static string QrAndroidOnly {
            get {
                return ResourceManager.GetString("QrAndroidOnly", resourceCulture);
            }
        }
        
        internal static string Connected {
            get {
                return ResourceManager.GetString("Connected", resourceCulture);
            }
        }
        
        internal static string Battery {
            get {
                return ResourceManager.GetString("Battery", resourceCulture);
            }
        }
        
        internal static string Connecting {
            get {
                return ResourceManager.GetString("Connecting", resourceCulture);
            }
        }
        
        internal static string Reloading {
            get {
                return ResourceManager.GetString("Reloading", resourceCulture);
            }
        }
        
        internal static string Functions {
            get {
                return ResourceManager.GetString("Functions", resourceCulture);
            }
        }
        
        internal static string Quit {
            get {
                return ResourceManager.GetString("Quit", resourceCulture);
            }
        }
        
        internal static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        internal static string Machine {
            get {
                return ResourceManager.GetString("Machine", resourceCulture);
            }
        }
        
        internal static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        internal static string Network {
            get {
                return ResourceManager.GetString("Network", resourceCulture);
            }
        }
        
        internal static string DataSaverLine {
            get {
                return ResourceManager.GetString("DataSaverLine", resourceCulture);
            }
        }
        
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string DataToday {
            get {
                return ResourceManager.GetString("DataToday", resourceCulture);
            }
        }
        
        internal static string DataSentReceived {
            get {
                return ResourceManager.GetString("DataSentReceived", resourceCulture);
            }
        }
        
        internal static string UnitByte {
            get {
                return ResourceManager.GetString("UnitByte", resourceCulture);
            }
        }
        
        internal static string UnitKilo {
            get {
                return ResourceManager.GetString("UnitKilo", resourceCulture);
            }
        }
        
        internal static string UnitMega {
            get {
                return ResourceManager.GetString("UnitMega", resourceCulture);
            }
        }
        
        internal static string ServerSeenOn {
            get {
                return ResourceManager.GetString("ServerSeenOn", resourceCulture);
            }
        }
        
        internal static string ResendKitchenLine {
            get {
                return ResourceManager.GetString("ResendKitchenLine", resourceCulture);
            }
        }
        
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        internal static string NoLicence {
            get {
                return ResourceManager.GetString("NoLicence", resourceCulture);
            }
        }
        
        internal static string Wired {
            get {
                return ResourceManager.GetString("Wired", resourceCulture);
            }
        }
        
        internal static string MobileNetwork {
            get {
                return ResourceManager.GetString("MobileNetwork", resourceCulture);
            }
        }
        
        internal static string NoBattery {
            get {
                return ResourceManager.GetString("NoBattery", resourceCulture);
            }
        }
        
        internal static string BatteryCharging {
            get {
                return ResourceManager.GetString("BatteryCharging", resourceCulture);
            }
        }
        
        internal static string BatteryOnMains {
            get {
                return ResourceManager.GetString("BatteryOnMains", resourceCulture);
            }
        }
        
        internal static string BatteryOnBattery {
            get {
                return ResourceManager.GetString("BatteryOnBattery", resourceCulture);
            }
        }
        
        internal static string ServerNoReply {
            get {
                return ResourceManager.GetString("ServerNoReply", resourceCulture);
            }
        }
        
        internal static string ServerReachable {
            get {
                return ResourceManager.GetString("ServerReachable", resourceCulture);
            }
        }
        
        internal static string ServerSilentSeconds {
            get {
                return ResourceManager.GetString("ServerSilentSeconds", resourceCulture);
            }
        }
        
        internal static string ServerSilentMinutes {
            get {
                return ResourceManager.GetString("ServerSilentMinutes", resourceCulture);
            }
        }
        
        internal static string Menu {
            get {
                return ResourceManager.GetString("Menu", resourceCulture);
            }
        }
        
        internal static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }
        
        internal static string Settle {
            get {
                return ResourceManager.GetString("Settle", resourceCulture);
            }
        }
        
        internal static string SalesType {
            get {
                return ResourceManager.GetString("SalesType", resourceCulture);
            }
        }
        
        internal static string PriceType {
            get {
                return ResourceManager.GetString("PriceType", resourceCulture);
            }
        }
        
        internal static string ConnectionMode {
            get {
                return ResourceManager.GetString("ConnectionMode", resourceCulture);
            }
        }
        
        internal static string ShowPassword {
            get {
                return ResourceManager.GetString("ShowPassword", resourceCulture);
            }
        }
        
        internal static string ColorCustom {
            get {
                return ResourceManager.GetString("ColorCustom", resourceCulture);
            }
        }
        
        internal static string ColorAppPalette {
            get {
                return ResourceManager.GetString("ColorAppPalette", resourceCulture);
            }
        }
        
        internal static string ColorOthers {
            get {
                return ResourceManager.GetString("ColorOthers", resourceCulture);
            }
        }
        
        internal static string PaletteTemplates {
            get {
                return ResourceManager.GetString("PaletteTemplates", resourceCulture);
            }
        }
        
        internal static string PaletteName {
            get {
                return ResourceManager.GetString("PaletteName", resourceCulture);
            }
        }
        
        internal static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        
        internal static string Choose {
            get {
                return ResourceManager.GetString("Choose", resourceCulture);
            }
        }
        
        internal static string Validate {
            get {
                return ResourceManager.GetString("Validate", resourceCulture);
            }
        }
        
        internal static string HubPairingTitle {
            get {
                return ResourceManager.GetString("HubPairingTitle", resourceCulture);
            }
        }
        
        internal static string HubPairingHelp {
            get {
                return ResourceManager.GetString("HubPairingHelp", resourceCulture);
            }
        }
        
        internal static string Unpair {
            get {
                return ResourceManager.GetString("Unpair", resourceCulture);
            }
        }
        
        internal static string NoCashLines {
            get {
                return ResourceManager.GetString("NoCashLines", resourceCulture);
            }
        }
        
        internal static string GeneralSettingsTitle {
            get {
                return ResourceManager.GetString("GeneralSettingsTitle", resourceCulture);
            }
        }
        
        internal static string ThemeMode {
            get {
                return ResourceManager.GetString("ThemeMode", resourceCulture);
            }
        }
        
        internal static string ThemeAuto {
            get {
                return ResourceManager.GetString("ThemeAuto", resourceCulture);
            }
        }
        
        internal static string ThemeLight {
            get {
                return ResourceManager.GetString("ThemeLight", resourceCulture);
            }
        }
        
        internal static string ThemeDark {
            get {
                return ResourceManager.GetString("ThemeDark", resourceCulture);
            }
        }
        
        internal static string ProductKeyboardStyle {
            get {
                return ResourceManager.GetString("ProductKeyboardStyle", resourceCulture);
            }
        }
        
        internal static string ProductKeyboardStyleHint {
            get {
                return ResourceManager.GetString("ProductKeyboardStyleHint", resourceCulture);
            }
        }
        
        internal static string DimAuto {
            get {
                return ResourceManager.GetString("DimAuto", resourceCulture);
            }
        }
        
        internal static string DimCartHeight {
            get {
                return ResourceManager.GetString("DimCartHeight", resourceCulture);
            }
        }
        
        internal static string DimCartHeightHint {
            get {
                return ResourceManager.GetString("DimCartHeightHint", resourceCulture);
            }
        }
        
        internal static string DimCartRow {
            get {
                return ResourceManager.GetString("DimCartRow", resourceCulture);
            }
        }
        
        internal static string DimCartRowHint {
            get {
                return ResourceManager.GetString("DimCartRowHint", resourceCulture);
            }
        }
        
        internal static string CloseAction {
            get {
                return ResourceManager.GetString("CloseAction", resourceCulture);
            }
        }
        
        internal static string BusyDefault {
            get {
                return ResourceManager.GetString("BusyDefault", resourceCulture);
            }
        }
        
        internal static string ConnectingToServer {
            get {
                return ResourceManager.GetString("ConnectingToServer", resourceCulture);
            }
        }
        
        internal static string DimActionRow {
            get {
                return ResourceManager.GetString("DimActionRow", resourceCulture);
            }
        }
        
        internal static string DimActionRowHint {
            get {
                return ResourceManager.GetString("DimActionRowHint", resourceCulture);
            }
        }
        
        internal static string LicenceLine {
            get {
                return ResourceManager.GetString("LicenceLine", resourceCulture);
            }
        }
        
        internal static string DimCartFont {
            get {
                return ResourceManager.GetString("DimCartFont", resourceCulture);
            }
        }
        
        internal static string DimCartFontHint {
            get {
                return ResourceManager.GetString("DimCartFontHint", resourceCulture);
            }
        }
        
        internal static string DimTileFont {
            get {
                return ResourceManager.GetString("DimTileFont", resourceCulture);
            }
        }
        
        internal static string DimTileFontHint {
            get {
                return ResourceManager.GetString("DimTileFontHint", resourceCulture);
            }
        }
        
        internal static string DimPageRow {
            get {
                return ResourceManager.GetString("DimPageRow", resourceCulture);
            }
        }
        
        internal static string DimPageRowHint {
            get {
                return ResourceManager.GetString("DimPageRowHint", resourceCulture);
            }
        }
        
        internal static string DimPageWidth {
            get {
                return ResourceManager.GetString("DimPageWidth", resourceCulture);
            }
        }
        
        internal static string DimPageWidthHint {
            get {
                return ResourceManager.GetString("DimPageWidthHint", resourceCulture);
            }
        }
        
        internal static string DimTileRow {
            get {
                return ResourceManager.GetString("DimTileRow", resourceCulture);
            }
        }
        
        internal static string DimTileRowHint {
            get {
                return ResourceManager.GetString("DimTileRowHint", resourceCulture);
            }
        }
        
        internal static string TpeTitle {
            get {
                return ResourceManager.GetString("TpeTitle", resourceCulture);
            }
        }
        
        internal static string UseTpe {
            get {
                return ResourceManager.GetString("UseTpe", resourceCulture);
            }
        }
        
        internal static string ConnectionType {
            get {
                return ResourceManager.GetString("ConnectionType", resourceCulture);
            }
        }
        
        internal static string ComPort {
            get {
                return ResourceManager.GetString("ComPort", resourceCulture);
            }
        }
        
        internal static string BaudRate {
            get {
                return ResourceManager.GetString("BaudRate", resourceCulture);
            }
        }
        
        internal static string Parity {
            get {
                return ResourceManager.GetString("Parity", resourceCulture);
            }
        }
        
        internal static string DataBits {
            get {
                return ResourceManager.GetString("DataBits", resourceCulture);
            }
        }
        
        internal static string StopBits {
            get {
                return ResourceManager.GetString("StopBits", resourceCulture);
            }
        }
        
        internal static string ConcertProtocol {
            get {
                return ResourceManager.GetString("ConcertProtocol", resourceCulture);
            }
        }
        
        internal static string WithLengthBytes {
            get {
                return ResourceManager.GetString("WithLengthBytes", resourceCulture);
            }
        }
        
        internal static string IpV4Address {
            get {
                return ResourceManager.GetString("IpV4Address", resourceCulture);
            }
        }
        
        internal static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        internal static string Test {
            get {
                return ResourceManager.GetString("Test", resourceCulture);
            }
        }
        
        internal static string TpeLocalIp {
            get {
                return ResourceManager.GetString("TpeLocalIp", resourceCulture);
            }
        }
        
        internal static string MerchantAccount {
            get {
                return ResourceManager.GetString("MerchantAccount", resourceCulture);
            }
        }
        
        internal static string TpeId {
            get {
                return ResourceManager.GetString("TpeId", resourceCulture);
            }
        }
        
        internal static string AdyenId {
            get {
                return ResourceManager.GetString("AdyenId", resourceCulture);
            }
        }
        
        internal static string AdyenPassword {
            get {
                return ResourceManager.GetString("AdyenPassword", resourceCulture);
            }
        }
        
        internal static string TpeAddressRequired {
            get {
                return ResourceManager.GetString("TpeAddressRequired", resourceCulture);
            }
        }
        
        internal static string TpePortRequired {
            get {
                return ResourceManager.GetString("TpePortRequired", resourceCulture);
            }
        }
        
        internal static string NeptingServerUrl {
            get {
                return ResourceManager.GetString("NeptingServerUrl", resourceCulture);
            }
        }
        
        internal static string MerchantCode {
            get {
                return ResourceManager.GetString("MerchantCode", resourceCulture);
            }
        }
        
        internal static string NeptingPing {
            get {
                return ResourceManager.GetString("NeptingPing", resourceCulture);
            }
        }
        
        internal static string NeptingLogin {
            get {
                return ResourceManager.GetString("NeptingLogin", resourceCulture);
            }
        }
        
        internal static string NeptingPayment {
            get {
                return ResourceManager.GetString("NeptingPayment", resourceCulture);
            }
        }
        
        internal static string DiscardChangesTitle {
            get {
                return ResourceManager.GetString("DiscardChangesTitle", resourceCulture);
            }
        }
        
        internal static string DiscardChangesText {
            get {
                return ResourceManager.GetString("DiscardChangesText", resourceCulture);
            }
        }
        
        internal static string Actions {
            get {
                return ResourceManager.GetString("Actions", resourceCulture);
            }
        }
        
        internal static string BackToHome {
            get {
                return ResourceManager.GetString("BackToHome", resourceCulture);
            }
        }
        
        internal static string NoMatchingOrder {
            get {
                return ResourceManager.GetString("NoMatchingOrder", resourceCulture);
            }
        }
        
        internal static string HideKeyboardImages {
            get {
                return ResourceManager.GetString("HideKeyboardImages", resourceCulture);
            }
        }
        
        internal static string SwipePages {
            get {
                return ResourceManager.GetString("SwipePages", resourceCulture);
            }
        }
        
        internal static string SwipeLines {
            get {
                return ResourceManager.GetString("SwipeLines", resourceCulture);
            }
        }
        
        internal static string SwipeFull {
            get {
                return ResourceManager.GetString("SwipeFull", resourceCulture);
            }
        }
        
        internal static string EmptyRefresh {
            get {
                return ResourceManager.GetString("EmptyRefresh", resourceCulture);
            }
        }
        
        internal static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        internal static string SelectedShort {
            get {
                return ResourceManager.GetString("SelectedShort", resourceCulture);
            }
        }
        
        internal static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        internal static string ServerChecking {
            get {
                return ResourceManager.GetString("ServerChecking", resourceCulture);
            }
        }
        
        internal static string ServerConnectedVersion {
            get {
                return ResourceManager.GetString("ServerConnectedVersion", resourceCulture);
            }
        }
        
        internal static string ServerUnreachableSince {
            get {
                return ResourceManager.GetString("ServerUnreachableSince", resourceCulture);
            }
        }
        
        internal static string SubscriptionUnknown {
            get {
                return ResourceManager.GetString("SubscriptionUnknown", resourceCulture);
            }
        }
        
        internal static string FloorPlan {
            get {
                return ResourceManager.GetString("FloorPlan", resourceCulture);
            }
        }
        
        internal static string DefaultRoom {
            get {
                return ResourceManager.GetString("DefaultRoom", resourceCulture);
            }
        }
        
        internal static string DrawingMapFirst {
            get {
                return ResourceManager.GetString("DrawingMapFirst", resourceCulture);
            }
        }
        
        internal static string MapFirst {
            get {
                return ResourceManager.GetString("MapFirst", resourceCulture);
            }
        }
        
        internal static string ActionButtons {
            get {
                return ResourceManager.GetString("ActionButtons", resourceCulture);
            }
        }
        
        internal static string ConfigProtected {
            get {
                return ResourceManager.GetString("ConfigProtected", resourceCulture);
            }
        }
        
        internal static string OrdersSection {
            get {
                return ResourceManager.GetString("OrdersSection", resourceCulture);
            }
        }
        
        internal static string MapStrict {
            get {
                return ResourceManager.GetString("MapStrict", resourceCulture);
            }
        }
        
        internal static string MapStrictPrompt {
            get {
                return ResourceManager.GetString("MapStrictPrompt", resourceCulture);
            }
        }
        
        internal static string MapStrictDeny {
            get {
                return ResourceManager.GetString("MapStrictDeny", resourceCulture);
            }
        }
        
        internal static string MapStrictAllow {
            get {
                return ResourceManager.GetString("MapStrictAllow", resourceCulture);
            }
        }
        
        internal static string EntrySection {
            get {
                return ResourceManager.GetString("EntrySection", resourceCulture);
            }
        }
        
        internal static string SetMode {
            get {
                return ResourceManager.GetString("SetMode", resourceCulture);
            }
        }
        
        internal static string AdjectiveMode {
            get {
                return ResourceManager.GetString("AdjectiveMode", resourceCulture);
            }
        }
        
        internal static string EntryLikePos {
            get {
                return ResourceManager.GetString("EntryLikePos", resourceCulture);
            }
        }
        
        internal static string EntryGrouped {
            get {
                return ResourceManager.GetString("EntryGrouped", resourceCulture);
            }
        }
        
        internal static string EntryIndividual {
            get {
                return ResourceManager.GetString("EntryIndividual", resourceCulture);
            }
        }
        
        internal static string AddNewSalesOrder {
            get {
                return ResourceManager.GetString("AddNewSalesOrder", resourceCulture);
            }
        }
        
        internal static string PaymentSection {
            get {
                return ResourceManager.GetString("PaymentSection", resourceCulture);
            }
        }
        
        internal static string SplitNote {
            get {
                return ResourceManager.GetString("SplitNote", resourceCulture);
            }
        }
        
        internal static string SplitPayment {
            get {
                return ResourceManager.GetString("SplitPayment", resourceCulture);
            }
        }
        
        internal static string PrintProof {
            get {
                return ResourceManager.GetString("PrintProof", resourceCulture);
            }
        }
        
        internal static string AtLeastOneFunction {
            get {
                return ResourceManager.GetString("AtLeastOneFunction", resourceCulture);
            }
        }
        
        internal static string SaveScopeTitle {
            get {
                return ResourceManager.GetString("SaveScopeTitle", resourceCulture);
            }
        }
        
        internal static string SaveScopeProfile {
            get {
                return ResourceManager.GetString("SaveScopeProfile", resourceCulture);
            }
        }
        
        internal static string ProfilesNotLoaded {
            get {
                return ResourceManager.GetString("ProfilesNotLoaded", resourceCulture);
            }
        }
        
        internal static string PadProfile {
            get {
                return ResourceManager.GetString("PadProfile", resourceCulture);
            }
        }
        
        internal static string PadProfileHint {
            get {
                return ResourceManager.GetString("PadProfileHint", resourceCulture);
            }
        }
        
        internal static string UserLoginMode {
            get {
                return ResourceManager.GetString("UserLoginMode", resourceCulture);
            }
        }
        
        internal static string UserLoginList {
            get {
                return ResourceManager.GetString("UserLoginList", resourceCulture);
            }
        }
        
        internal static string UserLoginCode {
            get {
                return ResourceManager.GetString("UserLoginCode", resourceCulture);
            }
        }
        
        internal static string SalesTypes {
            get {
                return ResourceManager.GetString("SalesTypes", resourceCulture);
            }
        }
        
        internal static string PaymentTypes {
            get {
                return ResourceManager.GetString("PaymentTypes", resourceCulture);
            }
        }
        
        internal static string SaveScopeEstablishment {
            get {
                return ResourceManager.GetString("SaveScopeEstablishment", resourceCulture);
            }
        }
        
        internal static string AtLeastOneType {
            get {
                return ResourceManager.GetString("AtLeastOneType", resourceCulture);
            }
        }
    }
}
