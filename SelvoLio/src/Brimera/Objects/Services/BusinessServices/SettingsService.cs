/*
 * Exposes the till's settings as typed properties over the key-value store inherited from
 * SuperSettingsService. Each getter calls GetValueOrDefaultInternal with the property's own name
 * as key and a fallback, and each setter calls AddOrUpdateValueInternal with that same key. The
 * properties share only that inherited store, so they can be read or written in any order. Because
 * keys come from nameof, renaming a property changes its key and leaves any value saved under the
 * old name unread. SetPosMachineId and IsPosMachineIdSet work on the inherited PosMachineId and
 * PosMachineName to serve IPosMachineContext.
 */
using SelvoLio.BusinessServices;
using SelvoLio.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices;

/// <summary>
/// A new setting follows the same pattern: one property, one key taken from nameof, and a default
/// written only in its getter and passed on every read.
/// </summary>
public class SettingsService : SuperSettingsService, ISettingsService, Brimera.TechnicalServices.IPosMachineContext
{
    /// <summary>The till whose sales are created (IPosMachineContext): kept in the settings.</summary>
    public void SetPosMachineId(string posMachineId, string posMachineName)
    {
        // Null becomes an empty string, so this method never hands null to PosMachineId or
        // PosMachineName, and IsPosMachineIdSet then reads the empty id as not set.
        PosMachineId = posMachineId ?? string.Empty;
        PosMachineName = posMachineName ?? string.Empty;
    }

    /// <summary>
    /// True only when the id has at least one character and differs from Guid.Empty.ToString(); the
    /// pattern also gives false when PosMachineId is null. The comparison is exact, so an empty
    /// Guid written in another format, such as with braces, does not match and counts as set.
    /// </summary>
    public bool IsPosMachineIdSet() => PosMachineId is { Length: > 0 } id && id != Guid.Empty.ToString();

    public int RefreshPendingSalesOrderInterval
    {
        // Returns 10 when nothing is stored under the key RefreshPendingSalesOrderInterval;
        // changing this literal changes the value seen by every store that has no entry for it.
        get => GetValueOrDefaultInternal(nameof(RefreshPendingSalesOrderInterval), 10);
        set => AddOrUpdateValueInternal(nameof(RefreshPendingSalesOrderInterval), value);
    }

    public string CustomerDisplayPosMachineName
    {
        // Unlike SetPosMachineId, this setter and the other string setters pass null through to
        // AddOrUpdateValueInternal unchanged.
        get => GetValueOrDefaultInternal(nameof(CustomerDisplayPosMachineName), string.Empty);
        set => AddOrUpdateValueInternal(nameof(CustomerDisplayPosMachineName), value);
    }

    public bool CustomerDisplayReadOnly
    {
        get => GetValueOrDefaultInternal(nameof(CustomerDisplayReadOnly), false);
        set => AddOrUpdateValueInternal(nameof(CustomerDisplayReadOnly), value);
    }

    public bool PaxDisplayShowLastItem
    {
        get => GetValueOrDefaultInternal(nameof(PaxDisplayShowLastItem), true);
        set => AddOrUpdateValueInternal(nameof(PaxDisplayShowLastItem), value);
    }

    public bool PaxDisplayShowShopName
    {
        get => GetValueOrDefaultInternal(nameof(PaxDisplayShowShopName), true);
        set => AddOrUpdateValueInternal(nameof(PaxDisplayShowShopName), value);
    }

    public string PaxDisplayWelcomeMsg
    {
        // The welcome and exit defaults are French text and apply only while nothing is stored
        // under PaxDisplayWelcomeMsg or PaxDisplayExitMsg.
        get => GetValueOrDefaultInternal(nameof(PaxDisplayWelcomeMsg), "BIENVENUE");
        set => AddOrUpdateValueInternal(nameof(PaxDisplayWelcomeMsg), value);
    }

    public string PaxDisplayExitMsg
    {
        get => GetValueOrDefaultInternal(nameof(PaxDisplayExitMsg), "MERCI, À BIENTÔT");
        set => AddOrUpdateValueInternal(nameof(PaxDisplayExitMsg), value);
    }

    public int MainAutoStartDelaySeconds
    {
        get => GetValueOrDefaultInternal(nameof(MainAutoStartDelaySeconds), 30);
        set => AddOrUpdateValueInternal(nameof(MainAutoStartDelaySeconds), value);
    }

    public string LastWorkingWifiSsid
    {
        get => GetValueOrDefaultInternal(nameof(LastWorkingWifiSsid), string.Empty);
        set => AddOrUpdateValueInternal(nameof(LastWorkingWifiSsid), value);
    }

    public string MainPrinterIp
    {
        get => GetValueOrDefaultInternal(nameof(MainPrinterIp), string.Empty);
        set => AddOrUpdateValueInternal(nameof(MainPrinterIp), value);
    }

    public int MainPrinterPort
    {
        // Returns 9100 when unset. No range check is made here, so any int, including values
        // outside 0 to 65535, is stored as given.
        get => GetValueOrDefaultInternal(nameof(MainPrinterPort), 9100);
        set => AddOrUpdateValueInternal(nameof(MainPrinterPort), value);
    }

    public int ReceiptPrinterSelectionMode
    {
        // Mode settings such as this one, OrderMode, MapStrictMode, KeyBoardDisplayMode,
        // AdjectiveMode and SetMode are plain ints with no enum or validation here, so the meaning
        // of each number lives with the callers that read them.
        get => GetValueOrDefaultInternal(nameof(ReceiptPrinterSelectionMode), 0);
        set => AddOrUpdateValueInternal(nameof(ReceiptPrinterSelectionMode), value);
    }

    public string DefaultPrinterId
    {
        get => GetValueOrDefaultInternal(nameof(DefaultPrinterId), string.Empty);
        set => AddOrUpdateValueInternal(nameof(DefaultPrinterId), value);
    }

    public bool UseDirectSyncMode
    {
        // Defaults to true, so a store with no entry for this key starts with direct sync mode on.
        get => GetValueOrDefaultInternal(nameof(UseDirectSyncMode), true);
        set => AddOrUpdateValueInternal(nameof(UseDirectSyncMode), value);
    }

    public string CashInCashDrawerCode
    {
        // Held as a plain string in the same store as every other setting, with an empty default.
        get => GetValueOrDefaultInternal(nameof(CashInCashDrawerCode), string.Empty);
        set => AddOrUpdateValueInternal(nameof(CashInCashDrawerCode), value);
    }

    public string BluetoothPrinterName
    {
        get => GetValueOrDefaultInternal(nameof(BluetoothPrinterName), string.Empty);
        set => AddOrUpdateValueInternal(nameof(BluetoothPrinterName), value);
    }

    public bool UseNFC
    {
        get => GetValueOrDefaultInternal(nameof(UseNFC), false);
        set => AddOrUpdateValueInternal(nameof(UseNFC), value);
    }

    public int OrderMode
    {
        get => GetValueOrDefaultInternal(nameof(OrderMode), 1);
        set => AddOrUpdateValueInternal(nameof(OrderMode), value);
    }

    public string LastSelectedUserLogin
    {
        get => GetValueOrDefaultInternal(nameof(LastSelectedUserLogin), string.Empty);
        set => AddOrUpdateValueInternal(nameof(LastSelectedUserLogin), value);
    }

    public int MapStrictMode
    {
        get => GetValueOrDefaultInternal(nameof(MapStrictMode), 0);
        set => AddOrUpdateValueInternal(nameof(MapStrictMode), value);
    }

    public string DefaultGroup
    {
        get => GetValueOrDefaultInternal(nameof(DefaultGroup), string.Empty);
        set => AddOrUpdateValueInternal(nameof(DefaultGroup), value);
    }

    public bool IsAddNewSalesOrderVisible
    {
        get => GetValueOrDefaultInternal(nameof(IsAddNewSalesOrderVisible), true);
        set => AddOrUpdateValueInternal(nameof(IsAddNewSalesOrderVisible), value);
    }

    public bool IsCarrePAY
    {
        get => GetValueOrDefaultInternal(nameof(IsCarrePAY), false);
        set => AddOrUpdateValueInternal(nameof(IsCarrePAY), value);
    }

    public bool IsHeaderStateViewVisible
    {
        get => GetValueOrDefaultInternal(nameof(IsHeaderStateViewVisible), true);
        set => AddOrUpdateValueInternal(nameof(IsHeaderStateViewVisible), value);
    }

        public bool IsDirEnabled
    {
        // Of the flags from IsDirEnabled through IsOrderEnabled, only IsCashInEnabled,
        // IsPrintNoteEnabled, IsClaimEnabled and IsOrderEnabled default to true; the other seven
        // default to false.
        get => GetValueOrDefaultInternal(nameof(IsDirEnabled), false);
        set => AddOrUpdateValueInternal(nameof(IsDirEnabled), value);
    }

    public bool IsLimEnabled
    {
            get => GetValueOrDefaultInternal(nameof(IsLimEnabled), false);
            set => AddOrUpdateValueInternal(nameof(IsLimEnabled), value);
        }

    public bool IsLimPaymentEnabled
        {
            // Stored under its own key and read independently of IsLimEnabled; nothing in this
            // class ties the two flags together.
            get => GetValueOrDefaultInternal(nameof(IsLimPaymentEnabled), false);
            set => AddOrUpdateValueInternal(nameof(IsLimPaymentEnabled), value);
        }

    public bool IsCashInEnabled
        {
            get => GetValueOrDefaultInternal(nameof(IsCashInEnabled), true);
            set => AddOrUpdateValueInternal(nameof(IsCashInEnabled), value);
        }

    public bool IsPrintNoteEnabled
        {
            get => GetValueOrDefaultInternal(nameof(IsPrintNoteEnabled), true);
            set => AddOrUpdateValueInternal(nameof(IsPrintNoteEnabled), value);
        }

    public bool IsCartManagementEnabled
        {
            get => GetValueOrDefaultInternal(nameof(IsCartManagementEnabled), false);
            set => AddOrUpdateValueInternal(nameof(IsCartManagementEnabled), value);
        }

    public bool IsSaniPasseEnabled
        {
            get => GetValueOrDefaultInternal(nameof(IsSaniPasseEnabled), false);
            set => AddOrUpdateValueInternal(nameof(IsSaniPasseEnabled), value);
        }

    public bool IsClosedSalesEnabled
        {
            get => GetValueOrDefaultInternal(nameof(IsClosedSalesEnabled), false);
            set => AddOrUpdateValueInternal(nameof(IsClosedSalesEnabled), value);
        }

    public bool IsBackOfficeEnabled
        {
            get => GetValueOrDefaultInternal(nameof(IsBackOfficeEnabled), false);
            set => AddOrUpdateValueInternal(nameof(IsBackOfficeEnabled), value);
        }

    public bool IsClaimEnabled
    {
            get => GetValueOrDefaultInternal(nameof(IsClaimEnabled), true);
            set => AddOrUpdateValueInternal(nameof(IsClaimEnabled), value);
        }

    public bool IsOrderEnabled
    {
            get => GetValueOrDefaultInternal(nameof(IsOrderEnabled), true);
            set => AddOrUpdateValueInternal(nameof(IsOrderEnabled), value);
        }

    public bool ShowNumPad
        {
            get => GetValueOrDefaultInternal(nameof(ShowNumPad), false);
            set => AddOrUpdateValueInternal(nameof(ShowNumPad), value);
    }

    public bool IsSwitchProductPageVisible
    {
        get => GetValueOrDefaultInternal(nameof(IsSwitchProductPageVisible), false);
        set => AddOrUpdateValueInternal(nameof(IsSwitchProductPageVisible), value);
    }

    public int SalesOrderKeyBoardHeight
    {
        // Height 360 and row height 52 are separate settings, and nothing here keeps one a
        // multiple of the other: 360 / 52 gives about 6.9 rows.
        get => GetValueOrDefaultInternal(nameof(SalesOrderKeyBoardHeight), 360);
        set => AddOrUpdateValueInternal(nameof(SalesOrderKeyBoardHeight), value);
    }

    public int SalesOrderKeyBoardRowHeight
    {
        get => GetValueOrDefaultInternal(nameof(SalesOrderKeyBoardRowHeight), 52);
        set => AddOrUpdateValueInternal(nameof(SalesOrderKeyBoardRowHeight), value);
    }

    public int SalesOrderSubProductPageWidth
    {
        // Defaults to 94 when unset; like the other size settings, the value is stored without a
        // bounds check.
        get => GetValueOrDefaultInternal(nameof(SalesOrderSubProductPageWidth), 94);
        set => AddOrUpdateValueInternal(nameof(SalesOrderSubProductPageWidth), value);
    }

    public int KeyboardFontSize
    {
        get => GetValueOrDefaultInternal(nameof(KeyboardFontSize), 14);
        set => AddOrUpdateValueInternal(nameof(KeyboardFontSize), value);
    }

    public int RemoveSalesOrderDetailCommandPosition
    {
        // The nine command positions default to 0, 7, 2, 3, 5, 6, 1, 8 and 9, all distinct and
        // leaving 4 unused. The setters do not check for clashes, so giving two commands the same
        // number is stored as is.
        get => GetValueOrDefaultInternal(nameof(RemoveSalesOrderDetailCommandPosition), 0);
        set => AddOrUpdateValueInternal(nameof(RemoveSalesOrderDetailCommandPosition), value);
    }

    public int AddSalesOrderDetailCommandPosition
    {
        get => GetValueOrDefaultInternal(nameof(AddSalesOrderDetailCommandPosition), 7);
        set => AddOrUpdateValueInternal(nameof(AddSalesOrderDetailCommandPosition), value);
    }

    public int EditAdjectivesCommandPosition
    {
        get => GetValueOrDefaultInternal(nameof(EditAdjectivesCommandPosition), 2);
        set => AddOrUpdateValueInternal(nameof(EditAdjectivesCommandPosition), value);
    }

    public int AddLevelCommandPosition
    {
        get => GetValueOrDefaultInternal(nameof(AddLevelCommandPosition), 3);
        set => AddOrUpdateValueInternal(nameof(AddLevelCommandPosition), value);
    }

    public int MoveToPreviousLevelCommandPosition
    {
        get => GetValueOrDefaultInternal(nameof(MoveToPreviousLevelCommandPosition), 5);
        set => AddOrUpdateValueInternal(nameof(MoveToPreviousLevelCommandPosition), value);
    }

    public int MoveToNextLevelCommandPosition
    {
        get => GetValueOrDefaultInternal(nameof(MoveToNextLevelCommandPosition), 6);
        set => AddOrUpdateValueInternal(nameof(MoveToNextLevelCommandPosition), value);
    }

    public int EditSideDishSalesOrderDetailPosition
    {
        get => GetValueOrDefaultInternal(nameof(EditSideDishSalesOrderDetailPosition), 1);
        set => AddOrUpdateValueInternal(nameof(EditSideDishSalesOrderDetailPosition), value);
    }

    public int FreeSalesOrderDetailCommandPosition
    {
        get => GetValueOrDefaultInternal(nameof(FreeSalesOrderDetailCommandPosition), 8);
        set => AddOrUpdateValueInternal(nameof(FreeSalesOrderDetailCommandPosition), value);
    }

    public int ComposeCommandPosition
    {
        get => GetValueOrDefaultInternal(nameof(ComposeCommandPosition), 9);
        set => AddOrUpdateValueInternal(nameof(ComposeCommandPosition), value);
    }

    public int KeyBoardDisplayMode
    {
        get => GetValueOrDefaultInternal(nameof(KeyBoardDisplayMode), 0);
        set => AddOrUpdateValueInternal(nameof(KeyBoardDisplayMode), value);
    }

    public bool IsUserConnectionByCode
    {
        get => GetValueOrDefaultInternal(nameof(IsUserConnectionByCode), false);
        set => AddOrUpdateValueInternal(nameof(IsUserConnectionByCode), value);
    }

    public int AdjectiveMode
    {
        get => GetValueOrDefaultInternal(nameof(AdjectiveMode), 1);
        set => AddOrUpdateValueInternal(nameof(AdjectiveMode), value);
    }

    public int SetMode
    {
        get => GetValueOrDefaultInternal(nameof(SetMode), 0);
        set => AddOrUpdateValueInternal(nameof(SetMode), value);
    }

    public string PreparationProfilId
    {
        // An empty default here means no profile id is stored until one is assigned.
        get => GetValueOrDefaultInternal(nameof(PreparationProfilId), string.Empty);
        set => AddOrUpdateValueInternal(nameof(PreparationProfilId), value);
    }

    public bool IsSalesOrderSplitVisible
    {
        get => GetValueOrDefaultInternal(nameof(IsSalesOrderSplitVisible), true);
        set => AddOrUpdateValueInternal(nameof(IsSalesOrderSplitVisible), value);
    }

    public bool IsSalesOrderPaymentSplitVisible
    {
        get => GetValueOrDefaultInternal(nameof(IsSalesOrderPaymentSplitVisible), true);
        set => AddOrUpdateValueInternal(nameof(IsSalesOrderPaymentSplitVisible), value);
    }

    public bool IsPrintProofVisible
    {
        get => GetValueOrDefaultInternal(nameof(IsPrintProofVisible), false);
        set => AddOrUpdateValueInternal(nameof(IsPrintProofVisible), value);
    }

    public bool IsTipVisible
    {
        get => GetValueOrDefaultInternal(nameof(IsTipVisible), false);
        set => AddOrUpdateValueInternal(nameof(IsTipVisible), value);
    }

    public int ConfigTimeOutInH
    {
        // Returns 24 when unset; the unit comes only from the name, and no minimum is enforced, so
        // zero or negative values are kept as given.
        get => GetValueOrDefaultInternal(nameof(ConfigTimeOutInH), 24);
        set => AddOrUpdateValueInternal(nameof(ConfigTimeOutInH), value);
    }

    public int CartValidationLimitInMinutes
    {
        // Returns 30 when unset and, like the other interval settings, accepts any int.
        get => GetValueOrDefaultInternal(nameof(CartValidationLimitInMinutes), 30);
        set => AddOrUpdateValueInternal(nameof(CartValidationLimitInMinutes), value);
    }

    public int MaxCountBeforeRecycle
    {
        // Returns 12 when unset; the setter stores any int, including zero or negatives.
        get => GetValueOrDefaultInternal(nameof(MaxCountBeforeRecycle), 12);
        set => AddOrUpdateValueInternal(nameof(MaxCountBeforeRecycle), value);
    }

    public bool IsConfigProtected
    {
        // Defaults to false, so a store with no entry for this key reads as unprotected.
        get => GetValueOrDefaultInternal(nameof(IsConfigProtected), false);
        set => AddOrUpdateValueInternal(nameof(IsConfigProtected), value);
    }

    public bool ShowMyClosedSalesOrdersFirst
    {
        // The three show-first flags are stored separately; only ShowMySalesOrdersFirst defaults
        // to true, and nothing here stops several being true at once.
        get => GetValueOrDefaultInternal(nameof(ShowMyClosedSalesOrdersFirst), false);
        set => AddOrUpdateValueInternal(nameof(ShowMyClosedSalesOrdersFirst), value);
    }

    public bool ShowThisMachineClosedSalesOrdersFirst
    {
        get => GetValueOrDefaultInternal(nameof(ShowThisMachineClosedSalesOrdersFirst), false);
        set => AddOrUpdateValueInternal(nameof(ShowThisMachineClosedSalesOrdersFirst), value);
    }

    public bool ShowMySalesOrdersFirst
    {
        get => GetValueOrDefaultInternal(nameof(ShowMySalesOrdersFirst), true);
        set => AddOrUpdateValueInternal(nameof(ShowMySalesOrdersFirst), value);
    }

    public int DefaultSalesLocationIndex
    {
            // Stored as a bare index with default 0 and no bounds check, so a caller reading it
            // must handle a value past the end of its list.
            get => GetValueOrDefaultInternal(nameof(DefaultSalesLocationIndex), 0);
            set => AddOrUpdateValueInternal(nameof(DefaultSalesLocationIndex), value);
    }

    public bool ShowDrawingMapFirst
    {
            get => GetValueOrDefaultInternal(nameof(ShowDrawingMapFirst), false);
            set => AddOrUpdateValueInternal(nameof(ShowDrawingMapFirst), value);
    }

    public string TimeToReloadKiosk
    {
        // Kept as text with default "04:00"; this class never parses it, and the setter accepts
        // any string, so the reader has to handle values that are not a valid time.
        get => GetValueOrDefaultInternal(nameof(TimeToReloadKiosk), "04:00");
        set => AddOrUpdateValueInternal(nameof(TimeToReloadKiosk), value);
    }
}
