/*
 * One run of text with its alignment, font size, weight and style, and flags named CrLf, Border,
 * Underline and Monospace; ParagraphTextReportItem groups these runs and its ToSingleReportItems
 * returns them one by one.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class SingleTextReportItem : ReportItem
{

    public SingleTextReportItem() { }

    [DataMember(Name = "TextAlignment")]
    public ETextAlignment TextAlignment { get; set; }

    [DataMember(Name = "FontSize")]
    public EFontSize FontSize { get; set; }

    [DataMember(Name = "FontWeight")]
    public EFontWeight FontWeight { get; set; }

    [DataMember(Name = "FontStyle")]
    public EFontStyle FontStyle { get; set; }

    [DataMember(Name = "Text")]
    public string Text { get; set; }

    [DataMember(Name = "CrLf")]
    public bool CrLf { get; set; }

    [DataMember(Name = "Border")]
    public bool Border { get; set; }

    [DataMember(Name = "Underline")]
    public bool Underline { get; set; }

    [DataMember(Name = "Monospace")]
    public bool Monospace { get; set; }
}
