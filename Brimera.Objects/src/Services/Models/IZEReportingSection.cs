namespace Brimera.Objects.Services.Models
{
    /// <summary>
    /// Marker contract for the composable sections of a statistic
    /// output file (Header, FiscalRow, CollectionRow, DepositRow, RefundRow,
    /// TransferRow, commercial meter rows).
    /// </summary>
    public interface IZEReportingSection
    {
        /// <summary>
        /// Lets the output builder tell whether a section has any rows.
        /// </summary>
        bool HasData { get; }
    }
}
