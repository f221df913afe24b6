/*
 * Defines the serializable line items that make up a printed ticket and the container that carries
 * them. BaseLineItem holds alignment and horizontal margins and lists its subtypes as known types
 * so DataContract serialization can round-trip a list of mixed items; BaseLineItemResult keeps
 * that list, and with automatic type name handling JSON records an item's type whenever it differs
 * from BaseLineItem. Column rows can be flattened into a fixed-width text line, and each barcode
 * item carries only its code string.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using static Brimera.Common.Extensions;

namespace Brimera.Objects;

[DataContract]
public class BarCode128LineItem: BaseLineItem
{
    /// <summary>
    /// The base constructor runs with its defaults, so every barcode item starts left aligned with
    /// zero margins.
    /// </summary>
    public BarCode128LineItem(string barCode)
    : base()
    {
        BarCode = barCode;
    }

    [DataMember] public string BarCode { set; get; }
}

[DataContract]
public class BarCode39LineItem: BaseLineItem
{
    public BarCode39LineItem(string barCode)
    : base()
    {
        BarCode = barCode;
    }

    [DataMember] public string BarCode { set; get; }
}

[DataContract]
public class BarCode93LineItem : BaseLineItem
{
    public BarCode93LineItem(string barCode)
    : base()
    {
        BarCode = barCode;
    }

    [DataMember] public string BarCode { set; get; }
}

[DataContract]
public class BarCodeEan13LineItem : BaseLineItem
{
    public BarCodeEan13LineItem(string barCode)
    : base()
    {
        BarCode = barCode;
    }

    [DataMember] public string BarCode { set; get; }
}

[DataContract]
public class BarCodeEan8LineItem : BaseLineItem
{
    public BarCodeEan8LineItem(string barCode)
    : base()
    {
        BarCode = barCode;
    }

    [DataMember] public string BarCode { set; get; }
}

[DataContract]
[KnownType(typeof(LineWithMinusLineItem))]
[KnownType(typeof(TextLineItem))]
[KnownType(typeof(NameQtyValueTextLineItem))]
[KnownType(typeof(QtyNameValueTextLineItem))]
[KnownType(typeof(NameValueTextLineItem))]
[KnownType(typeof(ColumnsTextLineItem))]
[KnownType(typeof(LogoLineItem))]
[KnownType(typeof(PartialCutLineItem))]
[KnownType(typeof(BarCode128LineItem))]
[KnownType(typeof(BarCode39LineItem))]
[KnownType(typeof(BarCodeEan13LineItem))]
[KnownType(typeof(QrCodeLineItem))]
[KnownType(typeof(BarCodeEan8LineItem))]
[KnownType(typeof(BarCode93LineItem))]
[KnownType(typeof(LineWithStarsLineItem))]
[KnownType(typeof(LineWithDotsLineItem))]
[KnownType(typeof(LineWithEqualsLineItem))]
[KnownType(typeof(LineWithUnderscoresLineItem))]
public class BaseLineItem
{
    /// <summary>
    /// MarginTop and MarginBottom are not set here and stay 0.
    /// </summary>
    public BaseLineItem(ETextAlignment textAlignment = ETextAlignment.Left, int marginLeft = 0, int marginRight = 0) {
        TextAlignment = textAlignment;
        MarginLeft = marginLeft;
        MarginRight = marginRight;
    }
    [DataMember] public ETextAlignment TextAlignment { set; get; }
    [DataMember] public int MarginLeft { set; get; }
    [DataMember] public int MarginTop { set; get; }//not used for now
    [DataMember] public int MarginRight { set; get; }
    [DataMember] public int MarginBottom { set; get; }//not used for now

    /// <summary>
    /// Built afresh on each read, with Top and Bottom always 0 whatever MarginTop and MarginBottom
    /// hold, so changing the returned value does not write back to the item.
    /// </summary>
    public TextMargin Margin { get => new TextMargin() { Left = MarginLeft, Top = 0, Right = MarginRight, Bottom = 0 }; }
}

[DataContract]
public class BaseLineItemResult
{
    public BaseLineItemResult()
    {
        LineItems = new List<BaseLineItem>();
    }

    [DataMember] [JsonProperty(ItemTypeNameHandling = TypeNameHandling.Auto)] public List<BaseLineItem> LineItems { set; get; }

    [DataMember] public string Commands { get; set; }

    public void AddLineItem<T>(T lineItem) where T : BaseLineItem
    {
        LineItems.Add(lineItem);
    }

    public IEnumerable<T> GetLineItemsOfType<T>() where T : BaseLineItem
    {
        foreach (var lineItem in LineItems)
        {
            // The as cast yields items of T or any subclass of T in list order and skips nulls;
            // enumeration is lazy, so changing LineItems while iterating throws.
            var typedLineItem = lineItem as T;

            if (typedLineItem != null)
            {
                yield return typedLineItem;
            }
        }
    }
}

[DataContract]
public class ColumnsTextLineItem : BaseLineItem
{
    public ColumnsTextLineItem() : base()
    {
    }

    public ColumnsTextLineItem(string[] cells
        , EFontWeight fontWeight = EFontWeight.Normal
        , EFontSize fontSize = EFontSize.Normal)
        : base()
    {
        Cells = cells;
        FontWeight = fontWeight;
        FontSize = fontSize;
    }

    /// <summary>
    /// Character widths of the four columns; with one separator space between each, a line is
    /// 11+8+9+10+3 = 41 characters unless a cell is longer than its width, since padding never
    /// truncates.
    /// </summary>
    public static readonly int[] Widths = { 11, 8, 9, 10 };

    [DataMember] public string[] Cells { set; get; }

    [DataMember] public EFontSize FontSize { set; get; }

    [DataMember] public EFontWeight FontWeight { set; get; }

    /// <summary>Rendu texte brut des colonnes : la première alignée à gauche,
    /// les suivantes à droite, séparées par une espace.</summary>
    public string ToPlainText()
    {
        string line = string.Empty;
        for (int i = 0; i < Widths.Length; i++)
        {
            // Cells beyond the four widths are ignored, and missing or null cells print as blanks:
            // Cells {"Tea","2"} gives "Tea" padded to 11, "2" right aligned in 8, then 9 and 10
            // spaces.
            var text = Cells == null || i >= Cells.Length ? string.Empty : Cells[i] ?? string.Empty;
            line += i == 0 ? text.PadRight(Widths[i]) : text.PadLeft(Widths[i]);
            if (i < Widths.Length - 1) line += " ";
        }
        return line;
    }

    /// <summary>Cellules converties en une ligne de texte où les espaces sont
    /// remplacées par des espaces tabulaires (U+2007).</summary>
    public TextLineItem ToTextLineItem() => new TextLineItem(
        ToPlainText().Replace(' ', '\u2007'),
        ETextAlignment.Left, FontSize, FontWeight, EFontStyle.Normal);
}

[DataContract]
public class LineWithDotsLineItem : BaseLineItem
{
    /// <summary>
    /// Chains to the full constructor, so this item also defaults to centre alignment and a Size of
    /// 350, unlike the base default of Left.
    /// </summary>
    public LineWithDotsLineItem()
    : this(350)
    {
    }

    /// <summary>
    /// The base constructor first sets Left alignment and zero margins; the assignments below then
    /// overwrite them with the given values.
    /// </summary>
    public LineWithDotsLineItem(double size = 350, ETextAlignment textAlignment = ETextAlignment.Center, int marginLeft = 0, int marginRight = 0)
        : base()
    {
        Size = size;
        TextAlignment = textAlignment;
        MarginLeft = marginLeft;
        MarginRight = marginRight;
    }

    [DataMember] public double Size { set; get; }
}
