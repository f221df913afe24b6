using System;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Unit a product is sold and stocked in. A product's UnitCode holds the Code; no code means
    /// the piece.
    /// </summary>
    public class UnitCode
    {
        public static readonly UnitCode Piece = new UnitCode("PCE", "pièce", "pièces");
        public static readonly UnitCode Kg = new UnitCode("KG", "kg", "kg");
        public static readonly UnitCode Liter = new UnitCode("L", "l", "l");
        public static readonly UnitCode Meter = new UnitCode("M", "m", "m");

        private static readonly UnitCode[] S_All = { Piece, Kg, Liter, Meter };

        private UnitCode(string code, string singular, string plural)
        {
            Code = code;
            Singular = singular;
            Plural = plural;
        }

        public string Code { get; }
        public string Singular { get; }
        public string Plural { get; }

        public static string[] GetCodes() => S_All.Select(it => it.Code).ToArray();

        /// <summary>Sold by the piece: no unit, or the piece.</summary>
        public static bool IsOneUnit(string code) => string.IsNullOrEmpty(code) || string.Equals(code, Piece.Code, StringComparison.OrdinalIgnoreCase);

        /// <summary>Unit as shown after a quantity, e.g. "2 pièces", "1.5 kg"; an unknown code is shown as is.</summary>
        public static string GetDisplayCode(string code, decimal? qty)
        {
            decimal value = qty.GetValueOrDefault();
            if (IsOneUnit(code))
                return Math.Abs(value) > 1 ? Piece.Plural : Piece.Singular;
            UnitCode unit = S_All.FirstOrDefault(it => string.Equals(it.Code, code, StringComparison.OrdinalIgnoreCase));
            return unit == null ? code : (Math.Abs(value) > 1 ? unit.Plural : unit.Singular);
        }
    }
}
