/*
 * Declares the per-device application settings on top of ISuperSettingsService. They cover the
 * main printer address, customer and PAX display texts, feature switches, sales-order screen
 * layout and command placement, and kiosk timing. Every member is a get/set property. The contract
 * states no defaults, ranges or validation, so those come from the implementing class.
 */
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices;

public interface ISettingsService : ISuperSettingsService
{
    /// <summary>
    /// Same shape as the printerIP and printerPort arguments of IPrinterService.PrintAsync: a
    /// string address and an int port with no range stated.
    /// </summary>
    string MainPrinterIp { get; set; }
    int MainPrinterPort { get; set; }
    /// <summary>
    /// Neither the type nor the name gives the unit of this interval.
    /// </summary>
    int RefreshPendingSalesOrderInterval { get; set; }
    string CustomerDisplayPosMachineName { get; set; }
    bool CustomerDisplayReadOnly { get; set; }
    bool PaxDisplayShowLastItem { get; set; }
    bool PaxDisplayShowShopName { get; set; }
    string PaxDisplayWelcomeMsg { get; set; }
    string PaxDisplayExitMsg { get; set; }
    /// <summary>
    /// Seconds only by the name's suffix; the int type also admits zero and negative values.
    /// </summary>
    int MainAutoStartDelaySeconds { get; set; }
    string LastWorkingWifiSsid { get; set; }
    /// <summary>
    /// The int mode settings in this interface have no enum in the contract. The meaning of each
    /// value lives with the code that reads it.
    /// </summary>
    int ReceiptPrinterSelectionMode { get; set; }
    int OrderMode { get; set; }
    bool ShowMySalesOrdersFirst { get; set; }
    string DefaultGroup { get; set; }
    bool UseNFC { get; set; }
    int MapStrictMode { get; set; }
    string DefaultPrinterId { get; set; }
    bool UseDirectSyncMode { get; set; }
    string CashInCashDrawerCode { get; set; }
    string BluetoothPrinterName { get; set; }
    /// <summary>
    /// An index with no bound stated here; a stored value can point past the list it selects from.
    /// </summary>
    int DefaultSalesLocationIndex { get; set; }
    bool ShowMyClosedSalesOrdersFirst { get; set; }
    bool ShowThisMachineClosedSalesOrdersFirst { get; set; }
    bool ShowDrawingMapFirst { get; set; }
    string LastSelectedUserLogin { get; set; }
    bool IsCarrePAY { get; set; }
    bool IsHeaderStateViewVisible { get; set; }
    bool IsAddNewSalesOrderVisible { get; set; }
    /// <summary>
    /// The feature switches from here through IsOrderEnabled are independent booleans. Nothing in
    /// the contract ties one to another, such as IsLimPaymentEnabled to IsLimEnabled.
    /// </summary>
    bool IsDirEnabled { get; set; }
    bool IsLimEnabled { get; set; }
    bool IsLimPaymentEnabled { get; set; }
    bool IsCashInEnabled { get; set; }
    bool IsPrintNoteEnabled { get; set; }
    bool IsCartManagementEnabled { get; set; }
    bool IsSaniPasseEnabled { get; set; }
    bool IsClosedSalesEnabled { get; set; }
    bool IsBackOfficeEnabled { get; set; }
    bool IsClaimEnabled { get; set; }
    bool IsOrderEnabled { get; set; }
    bool ShowNumPad { get; set; }
    bool IsSwitchProductPageVisible { get; set; }
    bool IsUserConnectionByCode { get; set; }
    /// <summary>
    /// Layout sizes as plain ints, with no unit or minimum in the contract.
    /// </summary>
    int SalesOrderKeyBoardHeight { get; set; }
    int SalesOrderKeyBoardRowHeight { get; set; }
    int SalesOrderSubProductPageWidth { get; set; }
    int KeyboardFontSize { get; set; }
    int KeyBoardDisplayMode { get; set; }
    int MaxCountBeforeRecycle { get; set; }
    /// <summary>
    /// Placement slots for sales-order commands; the contract does not stop two commands from
    /// sharing one value.
    /// </summary>
    int RemoveSalesOrderDetailCommandPosition { get; set; }
    int AddSalesOrderDetailCommandPosition { get; set; }
    int EditAdjectivesCommandPosition { get; set; }
    int AddLevelCommandPosition { get; set; }
    int MoveToPreviousLevelCommandPosition { get; set; }
    int MoveToNextLevelCommandPosition { get; set; }
    int EditSideDishSalesOrderDetailPosition { get; set; }
    int FreeSalesOrderDetailCommandPosition { get; set; }
    int ComposeCommandPosition { get; set; }
    int AdjectiveMode { get; set; }
    int SetMode { get; set; }
    string PreparationProfilId { get; set; }
    bool IsSalesOrderSplitVisible { get; set; }
    bool IsSalesOrderPaymentSplitVisible { get; set; }
    bool IsPrintProofVisible { get; set; }
    bool IsTipVisible { get; set; }
    /// <summary>
    /// Units are carried only by the names: hours here and minutes for the cart limit.
    /// </summary>
    int ConfigTimeOutInH { get; set; }
    int CartValidationLimitInMinutes { get; set; }
    bool IsConfigProtected { get; set; }
    /// <summary>
    /// A time kept as a string, whose format the contract does not fix.
    /// </summary>
    string TimeToReloadKiosk { get; set; }
}
