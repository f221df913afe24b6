/*
 * Builds the miscellaneous totals report from precomputed ticket and guest totals plus the sales
 * detail lines. It prints the ticket count, the average ticket and the item count, and, when a
 * guest count is present, the guest totals and the amount without guests. ZOthersTotals carries
 * the input figures and can be serialised as a data contract.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Services.Models;

[DataContract]
public class ZOthersTotals
{
    [DataMember] public int TicketCount { get; set; }
    [DataMember] public decimal TotalDue { get; set; }

    [DataMember] public int GuestCount { get; set; }
    [DataMember] public decimal TotalDueWithGuests { get; set; }
}

public class OthersReportModel : ReportModelBase
{
    public OthersReportModel() { }

    public ZOthersTotals Totals { get; }
    public double ItemCount { get; }

    public OthersReportModel(ZOthersTotals totals, IEnumerable<SalesDetailLine> salesDetailLines)
    {
        
        Title = "DIVERS";
        Totals = totals ?? new ZOthersTotals();
        // Sums the quantities of lines that are not cancelled; a null source gives 0.
        ItemCount = salesDetailLines?.Where(d => d.CancelledDate is null).Sum(d => d.Qty) ?? 0.0;

        LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3));

        Add("NB TICKETS VENTES", Totals.TicketCount.ToString());
        // Average ticket, e.g. 150.00 over 4 tickets prints 37.50; zero tickets prints 0.00.
        Add("TICKET MOYEN", Money(Totals.TicketCount == 0 ? 0m : Totals.TotalDue / Totals.TicketCount));
        Add("NB ARTICLES", ItemCount.ToString("0.###"));

        if (Totals.GuestCount == 0) return;

        Add("NB COUVERTS", Totals.GuestCount.ToString());

        var guestTotal = Totals.GuestCount <= 0 ? 0m : Totals.TotalDueWithGuests;
        if (Totals.GuestCount > 0)
        {
            Add("TOTAL AVEC COUVERT", Money(guestTotal));
            Add("COUVERT MOYEN", Money(guestTotal / Totals.GuestCount));
        }

        // E.g. TotalDue 200 with 90 due with guests prints 110.00; a negative guest count leaves
        // the whole TotalDue.
        Add("TOTAL SANS COUVERT", Money(Totals.TotalDue - guestTotal));
    }

    private void Add(string name, string value) =>
        LineItems.Add(new NameValueTextLineItem(name, ":", value));

    private static string Money(decimal value) =>
        decimal.Round(value, 2, MidpointRounding.AwayFromZero).ToString("0.00");

    public override List<TextItem> ToTextItems(bool compactMode) =>
        TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode);
}
