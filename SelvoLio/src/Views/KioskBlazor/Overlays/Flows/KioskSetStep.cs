using Brimera.Objects;
using SelvoLio.Views.Kiosk;

namespace SelvoLio.Views.KioskBlazor.Overlays.Flows;

/// <summary>
/// One step of the set (combo) flow, holding its items and the min/max
/// selection rule.
/// </summary>
public sealed class KioskSetStep
{
    public required int Index { get; init; }

    /// <summary>1-based level number used to recompute the combination children.</summary>
    public required int Level { get; init; }

    public required string Name { get; init; }

    /// <summary>Minimum selected products required to complete this step.</summary>
    public required int GMinSelCount { get; init; }

    /// <summary>
    /// Maximum selected products: -1 = no limit, 1 = radio group (single choice).
    /// </summary>
    public required int GMaxSelCount { get; init; }

    public required List<KioskSetItem> Items { get; init; }

    /// <summary>True when the assigned quantity validates the step rules.</summary>
    public bool IsCompleted { get; set; }

    /// <summary>The step is a radio group: a single product can be chosen.</summary>
    public bool IsRadio => GMaxSelCount == 1;

    /// <summary>Total of the selected quantities over the items.</summary>
    public int TotalQty => Items.Sum(item => item.Qty);

    /// <summary>
    /// Short description of the selection rule, displayed on the step card.
    /// </summary>
    public string RuleDescription
    {
        get
        {
            // Unbounded optional steps show no rule text.
            if (GMinSelCount == 0 && GMaxSelCount < 0)
                return string.Empty;
            // Checked before the min==max case, so min 1/max 1 and min 0/max 1 both read as choose
            // one.
            if (GMaxSelCount == 1)
                return KioskTranslation.Get("ChooseOneItem");
            if (GMinSelCount == GMaxSelCount)
                return KioskTranslation.Get("ChooseNItems", GMaxSelCount);
            if (GMinSelCount == 0)
                return KioskTranslation.Get("UpToNItems", GMaxSelCount);
            if (GMaxSelCount < 0)
                return KioskTranslation.Get("AtLeastNItems", GMinSelCount);
            return KioskTranslation.Get("BetweenNAndMItems", GMinSelCount, GMaxSelCount);
        }
    }

    /// <summary>Comma-separated names of the selected products.</summary>
    public string SelectionSummary => string.Join(", ", Items.Where(item => item.Qty > 0).Select(item => item.Name));

    public bool HasSelection => Items.Any(item => item.Qty > 0);
}
