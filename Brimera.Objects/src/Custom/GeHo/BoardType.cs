namespace Brimera.Objects.Custom.GeHo
{
    /// <summary>Pension type of a reservation (value-type semantics on top of the int wire). See § 5.2.</summary>
    public enum BoardType
    {
        /// <summary>0 = not specified.</summary>
        None = 0,

        /// <summary>1 = Bed and breakfast.</summary>
        BedAndBreakfast = 1,

        /// <summary>2 = Half board.</summary>
        HalfBoard = 2,

        /// <summary>3 = Full board.</summary>
        FullBoard = 3
    }
}
