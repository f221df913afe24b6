using System.Collections.Generic;
using System.Linq;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// One key of a touch pad: its label, its role, its grid cell (1-based row / column,
/// optional spans), an optional extra CSS class and an optional SVG path icon.
/// </summary>
public sealed record PadKey( string Label,
                             EPadKey Kind,
                             int Row,
                             int Col,
                             int RowSpan = 1,
                             int ColSpan = 1,
                             string? Class = null,
                             string? Icon = null )
{
    /// <summary>SVG path of the "enter" arrow drawn on validate keys.</summary>
    public const string EnterIcon = "M19 7v4H5.83l3.58-3.59L8 6l-6 6 6 6 1.41-1.41L5.83 13H21V7z";
}

/// <summary>
/// Key layouts shared by every pad variant of the kiosk.
/// </summary>
internal static class PadKeypadLayouts
{
    /// <summary>
    /// The nine digits 1-9 as a 3×3 block starting at <paramref name="firstRow"/>,
    /// columns 1 to 3. <paramref name="sevenOnTop"/> puts 7-8-9 on the first row
    /// (calculator order), else 1-2-3 (phone order).
    /// </summary>
    public static IEnumerable<PadKey> Digits( int firstRow, bool sevenOnTop = false )
    {
        return Enumerable.Range( 0, 9 ).Select( i =>
        {
            // Zero-based row inside the 3×3 block, so the keys land on rows firstRow to firstRow +
            // 2.
            int l_Row = i / 3;
            // In calculator order each row starts at 7, 4, then 1 and counts up across the
            // columns. For example, i = 5 gives row 1 and column offset 2, so 7 - 3 + 2 = 6. Phone
            // order is simply i + 1.
            int l_Digit = sevenOnTop ? 7 - l_Row * 3 + i % 3 : i + 1;
            return new PadKey( l_Digit.ToString(), EPadKey.Digit, firstRow + l_Row, 1 + i % 3 );
        } );
    }

    /// <summary>Full calculator: brackets, percent, the four operators and a tall "=".</summary>
    public static PadKey[] Calculator( string decimalSeparator )
    {
        List<PadKey> l_Keys = new()
        {
            new PadKey( "C", EPadKey.Clear, 1, 1 ),
            new PadKey( "(", EPadKey.Operator, 1, 2 ),
            new PadKey( ")", EPadKey.Operator, 1, 3 ),
            new PadKey( "%", EPadKey.Percent, 1, 4 ),
            new PadKey( "⌫", EPadKey.Backspace, 1, 5 ),
        };
        l_Keys.AddRange( Digits( 2 ) );
        l_Keys.Add( new PadKey( "/", EPadKey.Operator, 2, 4 ) );
        l_Keys.Add( new PadKey( "×", EPadKey.Multiply, 3, 4 ) );
        l_Keys.Add( new PadKey( "-", EPadKey.Operator, 4, 4 ) );
        // "00" is a Digit key, so it enters two zeros in one press.
        l_Keys.Add( new PadKey( "00", EPadKey.Digit, 5, 1 ) );
        l_Keys.Add( new PadKey( "0", EPadKey.Digit, 5, 2 ) );
        l_Keys.Add( new PadKey( decimalSeparator, EPadKey.Decimal, 5, 3 ) );
        l_Keys.Add( new PadKey( "+", EPadKey.Operator, 5, 4 ) );
        // The tall "=" spans rows 2 to 5 in column 5, down the full height beside the digits and
        // operators.
        l_Keys.Add( new PadKey( "=", EPadKey.Validate, 2, 5, 4, 1 ) );
        return l_Keys.ToArray();
    }

    /// <summary>Cash counting pad: digits, clear, backspace, multiply, sign and enter.</summary>
    public static PadKey[] CashCounter( string decimalSeparator )
    {
        List<PadKey> l_Keys = new();
        l_Keys.AddRange( Digits( 1 ) );
        l_Keys.Add( new PadKey( "C", EPadKey.Clear, 1, 4 ) );
        l_Keys.Add( new PadKey( "⌫", EPadKey.Backspace, 2, 4 ) );
        l_Keys.Add( new PadKey( "×", EPadKey.Multiply, 3, 4 ) );
        l_Keys.Add( new PadKey( "±", EPadKey.Operator, 4, 1 ) );
        l_Keys.Add( new PadKey( "0", EPadKey.Digit, 4, 2 ) );
        l_Keys.Add( new PadKey( decimalSeparator, EPadKey.Decimal, 4, 3 ) );
        // The label is kept next to the icon, so the key still carries text if the icon is not
        // drawn.
        l_Keys.Add( new PadKey( "↵", EPadKey.Validate, 4, 4, Icon: PadKey.EnterIcon ) );
        return l_Keys.ToArray();
    }

    /// <summary>
    /// Payment pad: clear / backspace, the quick amounts row, digits (7 on top) and sign.
    /// With <paramref name="withCalculator"/> it also gets multiply, a tall "=" and the
    /// CALC key.
    /// </summary>
    public static PadKey[] Payment( bool withCalculator, string decimalSeparator )
    {
        List<PadKey> l_Keys = new();
        // Row 1 uses only columns 3 and 4. Columns 1 and 2 are left empty.
        l_Keys.Add( new PadKey( "C", EPadKey.Clear, 1, 3 ) );
        l_Keys.Add( new PadKey( "⌫", EPadKey.Backspace, 1, 4 ) );
        // The Select index places the quick amounts in columns 1 to 4 of row 2, in the order
        // listed.
        l_Keys.AddRange( new[] { "10", "20", "50", "100" }.Select(
              ( amount, i ) => new PadKey( amount, EPadKey.Amount, 2, i + 1 ) ) );
        l_Keys.AddRange( Digits( 3, true ) );
        l_Keys.Add( new PadKey( "+/-", EPadKey.Sign, 3, 4 ) );
        // Digits(3, true) fills rows 3 to 5, so zero sits on row 6. Column 1 of that row stays
        // empty unless the calculator variant adds CALC.
        l_Keys.Add( new PadKey( "0", EPadKey.Digit, 6, 2 ) );
        l_Keys.Add( new PadKey( decimalSeparator, EPadKey.Decimal, 6, 3 ) );
        PadKey[] l_Base = l_Keys.ToArray();
        if ( !withCalculator )
            return l_Base;

        // The extra keys fill cells the base layout leaves empty: rows 4 and 5 of column 4 under
        // the sign key, and column 1 of row 6 beside the zero.
        return
        [
            .. l_Base,
            new PadKey( "x", EPadKey.Multiply, 4, 4 ),
            new PadKey( "=", EPadKey.Validate, 5, 4, 2, 1 ),
            new PadKey( "CALC", EPadKey.Calculator, 6, 1, Class: "kp-amount pay-calc" ),
        ];
    }

    /// <summary>Order entry pad: digits (7 on top), sign, multiply, enter, clear and backspace.</summary>
    public static PadKey[] RenriLia( string decimalSeparator )
    {
        List<PadKey> l_Keys = new();
        l_Keys.AddRange( Digits( 2, true ) );
        l_Keys.Add( new PadKey( "±", EPadKey.Sign, 2, 4 ) );
        l_Keys.Add( new PadKey( "×", EPadKey.Multiply, 3, 4 ) );
        l_Keys.Add( new PadKey( "↵", EPadKey.Validate, 4, 4, Icon: PadKey.EnterIcon ) );
        l_Keys.Add( new PadKey( "C", EPadKey.Clear, 5, 1 ) );
        l_Keys.Add( new PadKey( "0", EPadKey.Digit, 5, 2 ) );
        l_Keys.Add( new PadKey( decimalSeparator, EPadKey.Decimal, 5, 3 ) );
        l_Keys.Add( new PadKey( "←", EPadKey.Backspace, 5, 4 ) );
        return l_Keys.ToArray();
    }

    /// <summary>Plain numeric pad: digits, clear, zero and decimal separator.</summary>
    public static PadKey[] Numpad( string decimalSeparator )
    {
        List<PadKey> l_Keys = new();
        l_Keys.AddRange( Digits( 1 ) );
        l_Keys.Add( new PadKey( "C", EPadKey.Clear, 4, 1 ) );
        l_Keys.Add( new PadKey( "0", EPadKey.Digit, 4, 2 ) );
        l_Keys.Add( new PadKey( decimalSeparator, EPadKey.Decimal, 4, 3 ) );
        return l_Keys.ToArray();
    }
}

/// <summary>
/// Payment logos shipped with the kiosk.
/// </summary>
internal static class PadPaymentIcons
{
    /// <summary>
    /// Relative URL of the logo named <paramref name="imageSource"/> (case-insensitive),
    /// or <c>null</c> when no such logo is shipped.
    /// </summary>
    public static string? Url( string? imageSource )
    {
        // The name is lowercased before the lookup, which is what makes the match
        // case-insensitive. A null name returns null.
        string? l_Name = imageSource?.ToLowerInvariant();
        if ( l_Name == null || !S_Names.Contains( l_Name ) )
            return null;
        // The lowercased name is also used as the file name, so the image files must be named in
        // lowercase.
        return "img/pad/pay/" + l_Name + ".png";
    }

    /// <summary>
    /// The set uses the default case-sensitive comparer and is only queried with lowercased names,
    /// so entries must be written in lowercase or they will never match.
    /// </summary>
    private static readonly HashSet<string> S_Names = new()
    {
        "amexb32",
        "attenteb32",
        "avoirb32",
        "cbb32",
        "chb32",
        "chvb32",
        "divb32",
        "espb32",
        "trb32",
        "virb32",
    };
}
