namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// The verdict a control issues on one archive — the same three-way answer the administration itself
/// returns, and the one the customer is handed when asked for their documents.
///
/// <para>
/// This is the vocabulary of the outcomes the user-declaration flow produces: what the control
/// found is always one of these, and the page must be able to say which in plain words. It is not a
/// finer-grained engine status and does not replace <see cref="FiscalArchiveIntegrity"/>, which is
/// the check the administration actually runs during a control.
/// </para>
/// </summary>
public enum FiscalVerdict
{
    /// <summary>The administration's validator reached a verdict and the archive verified.</summary>
    Valid = 0,

    /// <summary>No verdict could be reached. Not a finding against the archive, never shown as one.</summary>
    NotVerifiable = 1,

    /// <summary>The administration's validator reached a verdict and the archive did not verify.</summary>
    Invalid = 2,
}
