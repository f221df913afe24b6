/*
 * Keeps a POS tab's button settings as semicolon-separated code lists and lays out direct-payment
 * keys on a grid. Load reads the settings from a configuration state stored under ItemCode, and
 * SaveAsync writes all four properties back into that state. At and With read and edit single
 * positions in a code list. Layout maps up to six payment codes onto two rows of three columns,
 * where a high key takes up two rows and hides the slot in the other row of its column.
 */
using System.Text.Json;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.TechnicalServices;

namespace SelvoLio.Views.PosHost;

public sealed class CarreTabButtons
{
    public const string ItemCode = "CarreTabOrderButtons";

    public string FunctionButtons { get; set; } = "PendingOrders";
    public string OrderButtons { get; set; } = "ExtendedButtons;MinusAll;Send;Free;ClaimLevel;Discount;AddLevel;PrintNote;CashDrawer";
    public string DirectPaymentButtons { get; set; } = "ESP10;ESP_HIGH;CB_HIGH;ESP20;ESP5;ESP10";
    public int OrderButtonsRowCount { get; set; } = 9;

    public static string At(string codes, int index)
    {
        var parts = codes.Split(';');
        // Out-of-range or empty entries read as "None", so callers always get a code back; for
        // example, At("A;;B", 1) gives "None".
        return index < parts.Length && parts[index].Length > 0 ? parts[index] : "None";
    }

    public static string With(string codes, int index, string code)
    {
        var parts = codes.Split(';').ToList();
        while (parts.Count <= index) parts.Add("None");
        parts[index] = code;
        return string.Join(';', parts);
    }

    /// <summary>
    /// IsPeltarix hosts get a six-code order list with a row count of 6; other hosts keep the
    /// property initializers.
    /// </summary>
    public static CarreTabButtons Defaults() => AppHost.IsPeltarix
        ? new() { OrderButtons = "PlusOne;MinusOne;MinusAll;Adjective;AddByPlu;ScanProduct", OrderButtonsRowCount = 6 }
        : new();

    public static CarreTabButtons Load(ViewModelService services)
    {
        var state = services.ConfigDataStore.GetPosMachineSystemConfigurationState(ItemCode);
        // A missing state, a blank config, a null deserialization result and a parse exception all
        // fall back to Defaults, so Load never returns null.
        if (string.IsNullOrWhiteSpace(state?.OpeConfig)) return Defaults();
        try { return ObjectHelper.DeserializeObject<CarreTabButtons>(state.OpeConfig, false) ?? Defaults(); }
        catch (Exception) { return Defaults(); }
    }

    public Task<ApiResult<SystemConfigurationState>> SaveAsync(ViewModelService services)
    {
        var state = services.ConfigDataStore.GetPosMachineSystemConfigurationState(ItemCode);
        // Replaces the whole stored config with this instance's four properties.
        state.OpeConfig = ObjectHelper.SerializeObject(this, false);
        return services.SystemConfigurationStateService.SavePosSystemConfigurationStateApiAsync(state);
    }
}

public sealed record DirectPaymentKey(string Code, string Type, decimal? Value, string? Text, bool IsHigh = false)
    { public string Label => Text ?? SystemConfig.FormatAmount(Value.GetValueOrDefault()); }

public static class CarreTabDirectPayments
{
    public const int Columns = 3, Slots = 6;
    public static readonly DirectPaymentKey[] All =
    {
        new("ANCV","CHV",null,"ANCV"), new("AMEX","AMEX",null,"AMEX"), new("ESP","ESP",null,"ESP"),
        new("ESP5","ESP",5,null), new("ESP10","ESP",10,null), new("ESP20","ESP",20,null), new("ESP50","ESP",50,null),
        new("ESP_AUTO","ESP AUTO",null,"ESP AUTO"), new("CB","CB",null,"CB"), new("CB_CLESS","CB CLESS",null,"CB CLESS"),
        new("CB_CRT","CB CRT",null,"CB CRT"), new("CH","CH",null,"CH"), new("DIV","DIVERS",null,"DIVERS"),
        new("PAYDESK","PAYDESK",null,PaymentType.GetPaymentTypeLabel("PAYDESK")), new("AVOIR","AVOIR",null,"AVOIR"),
        new("RESTOFLASH","RESTOFLASH",null,"RESTOFLASH"), new("TR","TR",null,"TR"), new("VIR","VIR",null,"VIR"),
        new("ESP_HIGH","ESP",null,"ESP",true), new("CB_HIGH","CB",null,"CB",true),
        new("PAYDESK_HIGH","PAYDESK",null,PaymentType.GetPaymentTypeLabel("PAYDESK"),true),
        new("ESP_AUTO_HIGH","ESP AUTO",null,"ESP AUTO",true), new("TR_HIGH","TR",null,"TR",true),
        new("ANCV_HIGH","CHV",null,"ANCV",true), new("AMEX_HIGH","AMEX",null,"AMEX",true),
        new("CB_CLESS_HIGH","CB CLESS",null,"CB CLESS",true), new("RESTO_FLASH_HIGH","RESTOFLASH",null,"RESTOFLASH",true)
    };
    /// <summary>
    /// Gives null for an unknown code such as "None", and that slot is then left empty.
    /// </summary>
    public static DirectPaymentKey? ByCode(string code) => Array.Find(All, key => key.Code == code);

    public static IReadOnlyList<(DirectPaymentKey Key, int Row, int Column, int Span, int Slot)> Layout(string codes)
    {
        var layout = new DirectPaymentKey?[Slots];
        var parts = codes.Split(';');
        // Only the first six codes count, and missing ones leave null slots.
        for (int i = 0; i < Slots; i++) layout[i] = i < parts.Length ? ByCode(parts[i]) : null;
        var visible = new List<(DirectPaymentKey Key, int Row, int Column, int Span, int Slot)>();
        for (int i = 0; i < Slots; i++) {
            // stored is the slot in the other row of the same column: 0 with 3, 1 with 4, and 2
            // with 5.
            int stored = (i + 3) % Slots;
            if (layout[stored]?.IsHigh == true) {
                // A slot is skipped when its column partner is high, unless it is high too and
                // comes first. With the default "ESP10;ESP_HIGH;CB_HIGH;ESP20;ESP5;ESP10", slots 4
                // and 5 are hidden under ESP_HIGH and CB_HIGH, which leaves four entries.
                if (layout[i]?.IsHigh != true || stored < i) continue;
            }
            bool high = layout[i]?.IsHigh == true;
            // High keys go at row 0 with a span of 2, and other keys go at row i/3, column i%3
            // with a span of 1. Slot keeps i, the code-list index that With can target.
            visible.Add((layout[i], high ? 0 : i / Columns, i % Columns, high ? 2 : 1, i));
        }
        return visible;
    }

    /// <summary>
    /// Uses the same padding rule, so padded slots hold "None", which ByCode maps to an empty slot.
    /// </summary>
    public static string With(string codes, int index, string code) => CarreTabButtons.With(codes, index, code);
}
